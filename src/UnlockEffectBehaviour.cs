using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a bike's unlock (this object, for a while) and clears the bike's just-unlocked mark.
/// </summary>
public class UnlockEffectBehaviour : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;

    public void Unlock(BikeRecord bike)
    {
        bike.ClearJustUnlocked();
        gameObject.SetActive(true);
        SoundManager.Play("StyleUnlock");
        StopAllCoroutines();
        StartCoroutine(HideLater());
    }

    private IEnumerator HideLater()
    {
        yield return new WaitForSeconds(_duration);
        gameObject.SetActive(false);
    }
}
