/*
 * SetUp replaces any held instance, so at most one particle object sits under this object at a
 * time. Accelerate then starts or stops every particle system inside it.
 */
using UnityEngine;

/// <summary>
/// Holds a bike's exhaust particle (a prefab loaded by path) and plays it while accelerating.
/// </summary>
public class ExhaustParticleContainerBehaviour : MonoBehaviour
{
    private GameObject _particle;

    public void SetUp(string particle)
    {
        if (_particle != null)
        {
            Destroy(_particle);
        }
        GameObject prefab = Resources.Load<GameObject>(particle);
        // A path with no prefab leaves no particle, and Accelerate then does nothing.
        _particle = prefab != null ? Instantiate(prefab) : null;
        if (_particle != null)
        {
            // With false, the prefab's local position, rotation and scale apply relative to this
            // object.
            _particle.transform.SetParent(transform, false);
        }
    }

    public void Accelerate(bool accelerate)
    {
        if (_particle == null)
        {
            return;
        }
        foreach (ParticleSystem system in _particle.GetComponentsInChildren<ParticleSystem>())
        {
            if (accelerate)
            {
                system.Play();
            }
            else
            {
                system.Stop();
            }
        }
    }
}
