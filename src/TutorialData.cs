/*
 * Holds tutorial progress in static state: a step number and an optional forced pointer, stored as
 * JSON in Tutorial.moto under the tutorial cache path. The getters load the file on first use, and
 * the setters save only when a value changes. CurrentPointer returns the forced pointer if one is
 * set, or else the pointer for the current step. AdvanceTutorial moves to the next step only when
 * the selected level is the one the current step expects.
 */
using System;
using System.IO;
using UnityEngine;

public class TutorialData
{
	/// <summary>
	/// Value meaning that no pointer is forced.
	/// </summary>
	public const int DontForce = -1337;

	/// <summary>
	/// Stays false until a Load parses a non-empty file, so until then every getter access tries
	/// Load again.
	/// </summary>
	private static bool _loaded;

	private static int _currentTutorial = 1;

	private static int _forcePointer = DontForce;

	private static bool _stateInited;

	public static int CurrentTutorial
	{
		get
		{
			if (!_loaded)
			{
				Load();
			}
			return _currentTutorial;
		}
		set
		{
			bool changed = _currentTutorial != value;
			_currentTutorial = value;
			if (changed)
			{
				Save();
			}
		}
	}

	public static int CurrentPointer
	{
		get
		{
			if (!_loaded)
			{
				Load();
			}
			// Example: at step 3 the pointer is -9001 while the first gift box is Available, and 9
			// otherwise; steps not listed give -1.
			return (_forcePointer != DontForce) ? _forcePointer : PointerFromStep(CurrentTutorial);
		}
	}

	public static int ForcedPointer
	{
		get
		{
			return _forcePointer;
		}
		set
		{
			bool changed = _forcePointer != value;
			_forcePointer = value;
			if (changed)
			{
				Save();
			}
		}
	}

	private static readonly GiftBoxStateComponent StateComponent = new GiftBoxStateComponent();

	private static GiftState GetFirstGiftBoxState()
	{
		if (!_stateInited)
		{
			// The result of Init is kept, so a failed Init is tried again on the next call.
			_stateInited = StateComponent.Init("1");
		}
		return StateComponent.State;
	}

	private static bool CanAdvance(int step)
	{
		// Each listed step needs the selected level to have the given name, for example step 12
		// needs "14a". Other steps advance only up to 22, so step 23 and beyond never advance.
		switch (step)
		{
		case 1:
			return LevelData.Instance.SelectedRecord.Name == "1";
		case 2:
			return LevelData.Instance.SelectedRecord.Name == "2";
		case 3:
			return LevelData.Instance.SelectedRecord.Name == "3";
		case 4:
			return LevelData.Instance.SelectedRecord.Name == "4";
		case 6:
			return LevelData.Instance.SelectedRecord.Name == "7";
		case 8:
			return LevelData.Instance.SelectedRecord.Name == "8";
		case 10:
			return LevelData.Instance.SelectedRecord.Name == "12";
		case 12:
			return LevelData.Instance.SelectedRecord.Name == "14a";
		case 14:
			return LevelData.Instance.SelectedRecord.Name == "18";
		case 15:
			return LevelData.Instance.SelectedRecord.Name == "20";
		case 17:
			return LevelData.Instance.SelectedRecord.Name == "27";
		case 19:
			return LevelData.Instance.SelectedRecord.Name == "38";
		case 21:
			return LevelData.Instance.SelectedRecord.Name == "42";
		default:
			return step <= 22;
		}
	}

	private static int NextStep(int current)
	{
		// Step 6 goes straight to 8, so step 7 is never reached.
		if (current == 6)
		{
			return 8;
		}
		return current + 1;
	}

	private static int PointerFromStep(int step)
	{
		switch (step)
		{
		case 1:
			return 7;
		case 2:
			return 8;
		case 3:
			if (GetFirstGiftBoxState() != GiftState.Available)
			{
				return 9;
			}
			return -9001;
		case 5:
			return 301;
		case 8:
			return -10;
		case 9:
			return 344;
		case 11:
			return -20;
		case 12:
			return -2;
		case 13:
			return 302;
		case 15:
			return -2;
		case 16:
			return 333;
		case 18:
			return 303;
		case 20:
			return 304;
		case 22:
			return 63;
		default:
			return -1;
		}
	}

	public static void AdvanceTutorial()
	{
		// With no selected level, progress does not change.
		if (LevelData.Instance.SelectedRecord != null && CanAdvance(CurrentTutorial))
		{
			// This assigns the field directly, so the setter's save-on-change is bypassed; the
			// Save below writes both values.
			_currentTutorial = NextStep(CurrentTutorial);
			ForcedPointer = DontForce;
			Save();
		}
	}

	public static void ClearCache()
	{
		if (Directory.Exists(DataManager.TutorialCacheFilePath))
		{
			Utils.Log("Deleting Tutorial cache folder", Utils.LogType.DEBUG);
			Directory.Delete(DataManager.TutorialCacheFilePath, true);
		}
	}

	public static void Load()
	{
		try
		{
			if (!Directory.Exists(DataManager.TutorialCacheFilePath))
			{
				Utils.Log("File Doesn't exist, create Tutorial-Cache folder", Utils.LogType.DEBUG);
				Directory.CreateDirectory(DataManager.TutorialCacheFilePath);
				// On first run the folder is created and nothing is read, so the defaults stay:
				// step 1 and no forced pointer.
				return;
			}
			if (!File.Exists(DataManager.TutorialCacheFilePath + "Tutorial.moto"))
			{
				File.WriteAllText(DataManager.TutorialCacheFilePath + "Tutorial.moto", string.Empty);
				// Debug builds log and return here; other builds read the new empty file and
				// return at the length check.
				if (Debug.isDebugBuild)
				{
					Utils.LogError("Nav Tutorial.moto faila, nelasām!");
					return;
				}
			}
			string text = File.ReadAllText(DataManager.TutorialCacheFilePath + "Tutorial.moto");
			if (text.Length == 0)
			{
				return;
			}
			jalnemex.SimpleJSON.JSONNode jSONNode = jalnemex.SimpleJSON.JSON.Parse(text);
			// These setters may call Save, whose CurrentTutorial getter enters Load again while
			// _loaded is still false. That stops once the values match the file and no further
			// change triggers a save.
			CurrentTutorial = jSONNode["CurrentTutorial"].AsInt;
			// The stored CurrentPointer key holds the forced pointer, not the computed one.
			ForcedPointer = jSONNode["CurrentPointer"].AsInt;
			_loaded = true;
		}
		catch (Exception exception)
		{
			// On any error the values already held stay in place.
			Debug.LogException(exception);
		}
	}

	private static void Save()
	{
		try
		{
			if (!Directory.Exists(DataManager.TutorialCacheFilePath))
			{
				Utils.Log("File Doesn't exist, create Tutorial-Cache folder", Utils.LogType.DEBUG);
				Directory.CreateDirectory(DataManager.TutorialCacheFilePath);
				// When the folder is missing, Save creates it and writes nothing; a later Save
				// writes the file.
				return;
			}
			jalnemex.SimpleJSON.JSONClass jSONClass = new jalnemex.SimpleJSON.JSONClass();
			// Reading CurrentTutorial here can start a Load if the file has not been loaded yet.
			jSONClass["CurrentTutorial"].AsInt = CurrentTutorial;
			jSONClass["CurrentPointer"].AsInt = ForcedPointer;
			string contents = jSONClass.ToString();
			File.WriteAllText(DataManager.TutorialCacheFilePath + "Tutorial.moto", contents);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
	}
}
