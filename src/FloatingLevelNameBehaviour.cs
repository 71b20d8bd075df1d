/*
 * Shows the selected level's name on this object's TextMesh when it wakes. Bonus and multiplayer
 * levels get only the translated name; other levels get the first underscore-separated part of the
 * display name, a space, then the translated name.
 */
using UnityEngine;

public class FloatingLevelNameBehaviour : MonoBehaviour
{
	private TextMesh _levelName;

	private void Awake()
	{
		_levelName = base.transform.GetComponent<TextMesh>();
		// SetUp runs only when this object has a TextMesh and a level is selected; otherwise the
		// text stays as authored.
		if (_levelName != null && LevelLineupManager.GetSelected() != null)
		{
			SetUp();
		}
	}

	private void SetUp()
	{
		ILevelRecord selected = LevelLineupManager.GetSelected();
		string[] displayNameParts = selected.GetDisplayName().Split('_');
		if (LevelLineupManager.GetSelected().IsBonus())
		{
			_levelName.text = Lang.Get("LevelName:" + selected.GetName());
			_levelName.text = Lang.Get("LevelName:" + selected.GetName());
		}
		else if (LevelLineupManager.GetSelected().IsMultiplayer())
		{
			_levelName.text = Lang.Get("LevelName:" + selected.GetName());
			_levelName.text = Lang.Get("LevelName:" + selected.GetName());
		}
		else
		{
			// Example: a display name of "3_Canyon" gives "3 " followed by the text Lang returns
			// for "LevelName:" plus GetName().
			_levelName.text = displayNameParts[0] + " " + Lang.Get("LevelName:" + selected.GetName());
			_levelName.text = displayNameParts[0] + " " + Lang.Get("LevelName:" + selected.GetName());
		}
	}
}
