/*
 * Hides its GameObject on Awake, so the flag starts hidden.
 */
using UnityEngine;

public class GarageCharFlagBehaviour : MonoBehaviour
{
    [SerializeField] private SpriteRenderer bgSpriteRenderer;
    [SerializeField] private TextMesh nameTextMesh;

    public void Awake()
    {
        gameObject.SetActive(false);
    }

}
