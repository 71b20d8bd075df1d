/// <summary>
/// One boost of DataManager.Boosts: bought count and its state in the current race.
/// </summary>
public class BoostRecord
{
    public bool Active;
    public bool Selected;
    public int Number;
    public bool Discovered;
}
