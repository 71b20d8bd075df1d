/*
 * Drives one special-level entry. Init binds a level record and fills in its name, best distance
 * and price. The locked or unlocked panel follows the record's unlock state. Listeners are added
 * in Awake, so the serialized buttons must be assigned by then. Race selects the level and opens
 * the garage screen. Unlock spends coins. Leaderboard raises an event for the owner to handle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLevelButtonBehaviour : MonoBehaviour
{
	private LevelsSpecialRecord _level;
	[SerializeField]
	private Button _raceButton;
	[SerializeField]
	private Button _leaderboardButton;
	[SerializeField]
	private Button _unlockButton;
	[SerializeField]
	private Text _nameText;
	[SerializeField]
	private Text _bestText;
	[SerializeField]
	private GameObject _lockedPanel;
	[SerializeField]
	private GameObject _unlockedPanel;
	[SerializeField]
	private Text _priceText;

	public event System.Action<LevelsSpecialRecord> LeaderboardPress;

    private void Awake()
    {
	    _raceButton.onClick.AddListener(RaceBtnPress);
	    _unlockButton.onClick.AddListener(BuyBtnPress);
	    _leaderboardButton.onClick.AddListener(LeaderboardBtnPress);
    }

    public void Init(LevelsSpecialRecord level)
	{
	    _level = level;
        SetUp();
    }
	
	private void SetUp()
	{
		_nameText.text = _level.DisplayName;
		SetBestDistanceText();
        _priceText.text = _level.Price.ToString();
        ButtonSetUp();
	}
	
	private void SetBestDistanceText()
	{
	    float dist = _level.GetBestDistance();
	    // The format string is localised first and then filled with the rounded distance, so 123.6
	    // is shown as 124.
	    string distStr = string.Format(Lang.Get("{0}m"), Mathf.RoundToInt(dist).ToString());
		_bestText.text = string.Format("{0}: {1}", Lang.Get("Distance"), distStr);
	}
	
	private void ButtonSetUp()
	{
	    if (_level == null) { return; }
	    
	    SwitchForRace(_level.IsUnlocked());
	}
	
	private void SwitchForRace(bool value)
	{
	    Utils.Active(_lockedPanel, !value);
	    Utils.Active(_unlockedPanel, value);
	}
	
	private void RaceBtnPress()
	{
        LevelLineupManager.SetSelectedLevel(_level);
		UIManager.ToggleScreen(GameScreenType.SpecialLevels, false);
		UIManager.SwitchScreen(GameScreenType.Garage, null);

	}
	
	private void BuyBtnPress()
	{
	    // The level is unlocked, saved and the panels refreshed only if the coin purchase reports
	    // success. Otherwise nothing changes.
	    var success = PurchaseManager.CoinPurchase(_level.Price);
	    if (!success) { return; }
	    
        _level.Unlock();
        ButtonSetUp();
        SoundManager.Play("StyleUnlock");
	}

	private void LeaderboardBtnPress()
	{
		if (LeaderboardPress != null)
		{
			LeaderboardPress(_level);
		}
	}

}
