/*
 * Holds a fixed ring of instantiated particle-system objects and hands them out one after another.
 * Switching to the next object stops and clears only the new one, so the previous emitter keeps
 * any particles it has already emitted. Callers move the emitter through the public currentObject,
 * and currentParticles always refers to that object's ParticleSystem.
 */
using UnityEngine;

public class ParticlePool
{
    GameObject[] objectPool;
    int currentIndex;
    public GameObject currentObject;
    public ParticleSystem currentParticles;

    /// <summary>
    /// Size must be at least 1, because the constructor reads objectPool[0]. Every copy gets the
    /// same local position, rotation and unit scale, and starts stopped and empty.
    /// </summary>
    public ParticlePool(GameObject prefab, Transform parent, Vector3 position, int size = 10)
    {
        objectPool = new GameObject[size];

        for (int i = 0; i < size; i++)
        {
            GameObject newObject = GameObject.Instantiate(prefab);
            newObject.transform.SetParent(parent);
            newObject.transform.localPosition = position;
            newObject.transform.localRotation = Quaternion.Euler(290, 180, 180);
            newObject.transform.localScale = Vector3.one;

            objectPool[i] = newObject;

            ParticleSystem particleSystem = newObject.GetComponent<ParticleSystem>();
            particleSystem.Stop();
            particleSystem.Clear();
        }

        currentIndex = 0;
        currentObject = objectPool[currentIndex];
        currentParticles = currentObject.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Wraps the index back to 0 after the last slot (9 goes to 0 with size 10) and restarts the
    /// new emitter from empty.
    /// </summary>
    public void SetCurrentToNext()
    {
        currentIndex++;
        if (currentIndex >= objectPool.Length)
        {
            currentIndex = 0;
        }

        currentObject = objectPool[currentIndex];
        currentParticles = currentObject.GetComponent<ParticleSystem>();

        currentParticles.Stop();
        currentParticles.Clear();
        currentParticles.Play();
    }

    /// <summary>
    /// Stops, clears and returns every pooled object to its parent's origin without changing
    /// currentIndex or currentObject. Afterwards currentParticles refers to the last non-null
    /// object in the array rather than to the current one.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject obj in objectPool)
        {
            if (obj != null)
            {
                currentParticles = obj.GetComponent<ParticleSystem>();
                currentParticles.Stop();
                currentParticles.Clear();
                currentParticles.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void SetCurrentToNext(TrackParticleSettings particleSettings, bool isFrontWheel = false, bool stopAndClearParticles = true)
    {
        var disabled = particleSettings.Disabled;
        var colorFrontStart = particleSettings.ColorFrontStart;
        var colorFrontEnd = particleSettings.ColorFrontEnd;
        var colorRearStart = particleSettings.ColorRearStart;
        var colorRearEnd = particleSettings.ColorRearEnd;
        // Because rand is at least 0.25, the start colour is always at least a quarter of the way
        // from the start colour to the end colour; a rand of 0.5 gives the midpoint.
        float rand = UnityEngine.Random.Range(0.25f, 1f);
        var colorStart = Color.Lerp(colorRearStart, colorRearEnd, rand);
        if (isFrontWheel)
        {
            colorStart = Color.Lerp(colorFrontStart, colorFrontEnd, rand);
        }
        var sizeStart = particleSettings.SizeStart;
        var sizeEnd = particleSettings.SizeEnd;
        var sizeMultiplier = UnityEngine.Random.Range(sizeStart, sizeEnd);
        var speedStart = particleSettings.SpeedStart;
        var speedEnd = particleSettings.SpeedEnd;
        var speedMultiplier = UnityEngine.Random.Range(speedStart, speedEnd);

        var emissionRate = particleSettings.EmissionRate;
        var lifetimeMultiplier = particleSettings.Lifetime;
        var sizeOverLifetimeDisabled = particleSettings.SizeOverLifetimeDisabled;

        // The position is read before the index moves, so the new emitter takes over where the old
        // one was last placed.
        Vector3 pos = currentObject.transform.localPosition;

        currentIndex++;
        if (currentIndex >= objectPool.Length)
        {
            currentIndex = 0;
        }

        currentObject = objectPool[currentIndex];
        currentParticles = currentObject.GetComponent<ParticleSystem>();

        var main = currentParticles.main;
        currentObject.transform.localPosition = pos;
        main.startColor = colorStart;
        main.startSizeMultiplier = sizeMultiplier;
        main.startSpeedMultiplier = speedMultiplier;

        var emission = currentParticles.emission;
        // The emission rate is per distance, so the emitter produces particles only while its
        // object moves.
        emission.rateOverDistance = emissionRate;

        main.startLifetimeMultiplier = lifetimeMultiplier;
        var sizeOverLifetime = currentParticles.sizeOverLifetime;
        sizeOverLifetime.enabled = !sizeOverLifetimeDisabled;

        if (stopAndClearParticles)
        {
            currentParticles.Stop();
            currentParticles.Clear();
        }

        // A zone marked Disabled leaves the new emitter stopped; with stopAndClearParticles true
        // it is also empty.
        if (!disabled)
        {
            currentParticles.Play();
        }
    }
}
