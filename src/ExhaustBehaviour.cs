using UnityEngine;

/// <summary>
/// The bike's exhaust smoke: on while riding, emission stopped on a crash (the smoke already out
/// fades), off and cleared when paused or reset.
/// </summary>
public class ExhaustBehaviour : MonoBehaviour
{
    private ParticleSystem _particles;

    void Awake()
    {
        _particles = GetComponentInChildren<ParticleSystem>();
    }

    public void TurnOn()
    {
        _particles.Play();
    }

    public void TurnOff()
    {
        _particles.Stop();
        _particles.Clear();
    }

    public void StopEmission()
    {
        _particles.Stop();
    }

    public void Reset()
    {
        TurnOff();
    }
}
