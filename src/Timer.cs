using UnityEngine;

/// <summary>
/// On the level's root ("LevelContainer"): counts the race time while started and not paused, and
/// does the race's per-frame work: it runs the second step of a queued two-step command (the frame
/// after its loading popup was shown) and checks the player against the level's bounds.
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

        if (!GameManager.Initialized)
            return;

        if (GameManager.CommandQueue.Count > 0)
            GameManager.ExecuteCommand(GameManager.CommandQueue.Peek());

        if (!GameManager.GamePaused)
            GameManager.CheckBikeAgainstBounds();
    }
}
