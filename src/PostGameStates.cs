/// <summary>
/// Three states: idle, or waiting for a reveal or for text.
/// </summary>
public enum PostGameStates
{
    Idle,
    WaitForReveal,
    WaitForText
}
