using UnityEngine;

/// <summary>
/// GameManager's part for special (distance) levels: the score is how far the player got from the
/// start, taken once a run ends in a crash or at the finish, which also counts as finished. A run
/// starts with a full tank of fuel that burns down with the race time and ends the run once empty
/// (GameManager.CheckFuel); ResetFuel fills it again.
/// </summary>
public class GameManagerForSpec : IGameManager
{
    private const float TankSeconds = 30f;

    private Vector3 _start;
    private bool _scored;
    private float _filledAt;

    /// <summary>
    /// Seconds of riding left in the tank.
    /// </summary>
    public float Fuel => Mathf.Max(0f, TankSeconds - (GameManager.TimeElapsed - _filledAt));

    public void Init()
    {
        _filledAt = 0f;
    }

    public void InitPlayer()
    {
        _start = GameObject.FindWithTag("StartZone").transform.position;
        GameManagerForReg.InitPlayerDirt();
    }

    public void StartGame()
    {
        GameManagerForReg.FreezeBikes(false);
    }

    public void StopGame()
    {
        GameManagerForReg.FreezeBikes(true);

        if (GameManager.PlayerState != null && GameManager.PlayerState.dead)
            Score();
    }

    public void ResetGame()
    {
        // The race time starts again from 0.
        _scored = false;
        _filledAt = 0f;
    }

    public void AwardPlayer()
    {
        Score();
        LevelSpecialData.Instance.GetSelected().Finished();
    }

    public void ResetFuel()
    {
        _filledAt = GameManager.TimeElapsed;
    }

    private void Score()
    {
        if (_scored || GameManager.Player == null)
            return;
        _scored = true;

        var record = LevelSpecialData.Instance.GetSelected();
        var position = GameManager.Player.transform.position;
        record.SetDistance(Mathf.Max(0f, position.x - _start.x));
        record.SetPosition(position);
    }
}
