/// <summary>
/// Holds a level's progress record: best stars, time and coins, plus collection flags.
/// </summary>
public class LevelCollected : System.ICloneable
{
	public bool Shared;
	public bool Tried;
	public int BestStars;
	public float BestTime;
	public int BestCoins;
	public bool DiamondEggCollected;
	public bool BoostIceCrateCollected;
	public bool BoostMagnetCrateCollected;
	public bool BoostInvincibilityCrateCollected;
	public bool CoinCrateCollected;
	public bool IsNewRecord;

	public LevelCollected() { }

	public object Clone()
	{
		// All fields are value types, so this shallow copy shares nothing with the original.
		return MemberwiseClone();
	}
}
