using UnityEngine;

/// <summary>
/// On the level's root ("LevelContainer"): counts the race time while started and not paused, and
/// checks the player against the level's bounds and a special run's fuel every frame of a race.
/// </summary>
public class Timer : MonoBehaviour
{
    public float TimeElapsed { get; private set; }

    private bool _running;
    private bool _paused;

    public void TimerStart()
    {
        TimeElapsed = 0f;
        _running = true;
    }

    public void TimerStop()
    {
        _running = false;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Unpause()
    {
        _paused = false;
    }

    void Update()
    {
        if (_running && !_paused)
            TimeElapsed += Time.deltaTime;

        if (GameManager.Initialized && !GameManager.GamePaused)
        {
            GameManager.CheckBikeAgainstBounds();
            GameManager.CheckFuel();
        }
    }
}
