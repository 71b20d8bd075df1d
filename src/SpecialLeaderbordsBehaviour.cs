/*
 * Runs a special-leaderboard panel with a global toggle and a local toggle. Enabling the panel or
 * choosing a level switches it to the local board. When either toggle turns on, it clears the
 * list, stores the type and level on the shared SpecialLeaderboardList, and asks for that board.
 * In the callback it shows the rows and the player's rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLeaderbordsBehaviour : MonoBehaviour
{
	[SerializeField]
	private Text _yourPosition;

	[SerializeField]
	private Toggle _globalToggle;

	[SerializeField]
	private Toggle _localToggle;

	[SerializeField]
	private SpecialLeaderboardTabBehaviour _leaderboard;

	/// <summary>
	/// Empty means no level has been chosen, so both toggle handlers do nothing until Select sets
	/// one.
	/// </summary>
	private string _selectedLevel = string.Empty;

	private void Awake()
	{
		_globalToggle.onValueChanged.AddListener(ToggleGlobal);
		_localToggle.onValueChanged.AddListener(ToggleLocal);
	}

	private void OnEnable()
	{
		_localToggle.isOn = true;
		ToggleLocal(_localToggle.isOn);
	}

	public void Select(string level)
	{
		_selectedLevel = level;
		_localToggle.isOn = true;
		// This direct call makes the board load even when the toggle was already on, since
		// assigning an unchanged isOn raises no change event.
		ToggleLocal(_localToggle.isOn);
	}

	private void ToggleGlobal(bool value)
	{
		// The toggle being switched off also reports a change, and that event is ignored here.
		if (!value || !(_selectedLevel != string.Empty))
		{
			return;
		}
		_leaderboard.Clear();
		SpecialLeaderboardList.Instance.SelectedType = LeaderboardTypes.GLOBAL;
		SpecialLeaderboardList.Instance.SelectedLevel = _selectedLevel;
		SpecialLeaderboardList.Instance.GetLeaderboard(_selectedLevel, LeaderboardTypes.GLOBAL, delegate
		{
			_leaderboard.Show();
			SetMyInfo();
		});
	}

	private void ToggleLocal(bool value)
	{
		if (!value || !(_selectedLevel != string.Empty))
		{
			return;
		}
		_leaderboard.Clear();
		SpecialLeaderboardList.Instance.SelectedType = LeaderboardTypes.LOCAL;
		SpecialLeaderboardList.Instance.SelectedLevel = _selectedLevel;
		Utils.Log("|" + _selectedLevel + "| blehhhhhh", Utils.LogType.DEBUG);
		SpecialLeaderboardList.Instance.GetLeaderboard(_selectedLevel, LeaderboardTypes.LOCAL, delegate
		{
			_leaderboard.Show();
			SetMyInfo();
		});
	}

	private void SetMyInfo()
	{
		SpecialLeaderboardRecord me = SpecialLeaderboardList.Instance.GetMe();
		// When the list has no entry for the player, the rank text keeps its previous value.
		if (me != null)
		{
			_yourPosition.text = me.Rank.ToString();
		}
	}
}
