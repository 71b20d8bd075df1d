/*
 * Advances the attached particle system by hand each frame. It switches to unscaled time when
 * Time.timeScale drops below 0.01, so snow keeps moving.
 */
using UnityEngine;

public class SnowFallingBehaviour : MonoBehaviour
{
    private ParticleSystem particlSystem;

    void Awake()
    {
        particlSystem = transform.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (Time.timeScale < 0.01f)
        {
            particlSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
        else
        {
            particlSystem.Simulate(Time.deltaTime, true, false);
        }
    }
}
