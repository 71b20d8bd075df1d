using System.Collections.Generic;

/// <summary>
/// What a bike brings to a race, from its row of Bikes/bikes: extra multiplayer restarts and the
/// boosts (DataManager.Boosts keys) that start active.
/// </summary>
public class BikeFeatures
{
    private readonly int _extraRestarts;
    private readonly List<string> _powerUps;

    public BikeFeatures(int extraRestarts, List<string> powerUps)
    {
        _extraRestarts = extraRestarts;
        _powerUps = powerUps;
    }

    public int GetExtraRestarts()
    {
        return _extraRestarts;
    }

    public List<string> GetPowerUpsList()
    {
        return new List<string>(_powerUps);
    }
}
