/// <summary>
/// Each value's name is the FinishLineBehaviour child holding that racer's animation.
/// </summary>
public enum FinishLineRacerType
{
    Player
}
