/*
 * Shows one special level's leaderboard with previous and next buttons. SetSelectedLevel displays
 * the level name, shows each arrow only when its neighbour is set, and selects the level's board
 * by name. An arrow press does not change the level itself. It hands the neighbour to the
 * listener, and does nothing when no listener or neighbour is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpecialLeaderboardMainBehaviour : MonoBehaviour
{
    [SerializeField]
    private SpecialLeaderbordsBehaviour _leaderbords;

    [SerializeField]
    private Text _levelText;

    [SerializeField]
    private Button _prevBtn;

    [SerializeField]
    private Button _nextBtn;

    private LevelsSpecialRecord _level;

    private LevelsSpecialRecord _nextLevel;
    private LevelsSpecialRecord _prevLevel;

    private Action<LevelsSpecialRecord> _differentLevelBtnPress;

    void Awake()
    {
        _prevBtn.onClick.AddListener(PrevBtnPress);
        _nextBtn.onClick.AddListener(NextBtnPress);
    }

    public void SetSelectedLevel(LevelsSpecialRecord level)
    {
        _level = level;
        _levelText.text = _level.GetDisplayName();

        SetUpBtns();
        _leaderbords.Select(_level.GetName());
    }

    public void SetUpListener(Action<LevelsSpecialRecord> listener)
    {
        _differentLevelBtnPress = listener;
    }

    public void RemoveListener()
    {
        _differentLevelBtnPress = null;
    }

    /// <summary>
    /// Set the neighbours before SetSelectedLevel, because arrow visibility is computed only there.
    /// </summary>
    public void SetNextButton(LevelsSpecialRecord level)
    {
        _nextLevel = level;
    }

    public void SetPreviousButton(LevelsSpecialRecord level)
    {
        _prevLevel = level;
    }

    void SetUpBtns()
    {
        Utils.Active(_nextBtn.gameObject, _nextLevel != null);
        Utils.Active(_prevBtn.gameObject, _prevLevel != null);
    }

    void PrevBtnPress()
    {
        if (_differentLevelBtnPress == null) return;
        if (_prevLevel == null) return;
        _differentLevelBtnPress.Invoke(_prevLevel);
    }

    void NextBtnPress()
    {
        if (_differentLevelBtnPress == null) return;
        if (_nextLevel == null) return;
        _differentLevelBtnPress.Invoke(_nextLevel);
    }
}
