/// <summary>
/// Saved as its int by GiftBoxStateComponent; Available (0) is the default.
/// </summary>
public enum GiftState
{
    Available,
    Opened
}
