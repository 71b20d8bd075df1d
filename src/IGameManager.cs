/// <summary>
/// What GameManager hands to the manager of the selected level's kind (regular or special).
/// </summary>
public interface IGameManager
{
    void Init();
    void InitPlayer();
    void StartGame();
    void StopGame();
    void ResetGame();
    void AwardPlayer();
}
