using UnityEngine;

/// <summary>
/// The rider's animation (on the bike's "Visuals"): Reset puts the rider's Animator back to its
/// default state.
/// </summary>
public class RiderAnimationControl : MonoBehaviour
{
    private Animator _animator;

    public void Init()
    {
        _animator = GetComponentInChildren<Animator>();
    }

    public void Reset()
    {
        if (_animator != null)
            _animator.Rebind();
    }
}
