/// <summary>
/// The UI screens: each is a child of the UI root named after its value. Popup* screens are
/// overlays that only ToggleScreen shows or hides.
/// </summary>
public enum GameScreenType
{
    PreGame,
    Game,
    MultiplayerGame,
    Garage,
    SpecialLevels,
    PopupLoading,
    PopupLongLevel,
    PopupPromo,
    PopupRateUs,
    PopupGenericError
}
