/// <summary>
/// Kinds of race: regular, bonus, multiplayer and a multiplayer test.
/// </summary>
public enum RaceType
{
    Regular,
    Bonus,
    Multiplayer,
    Multiplayer_Test
}
