/*
 * Builds one captioned row of SelectionBarBehaviour toggles for a single VisualRowType. SetUp
 * stores the type, clears the container and writes the caption; SetUpRecord passes the bike's
 * CustomizationManager to existing bars; Draw creates one bar per enum index from 1 up;
 * CheckSelected turns on the bar matching the bike's applied value. Bars report their index back
 * through HandleChange, which forwards it to CharacterDesignSetterBehaviour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VisualCustomizeRowBehaviour : MonoBehaviour
{
	[SerializeField]
	Transform _container;
	[SerializeField]
	ToggleGroup _toggleGroup;
	[SerializeField]
	GameObject _selectionBar;
	[SerializeField]
	Text _custType;

	CharacterDesignSetterBehaviour _designSetter;

	VisualRowType _type;

	BikeRecord _bike;
	/// <summary>
	/// Index last applied or read for this row.
	/// </summary>
	int _selectedType;

	public void SetUpVisualHandlers(CharacterDesignSetterBehaviour designSetter)
	{
		_designSetter = designSetter;
	}

	public void SetUp(VisualRowType type)
	{
		_type = type;

		Clear();
		SetText();
	}

	public void SetUpRecord(BikeRecord bike)
	{
		_bike = bike;
		ResetBars();
	}

	/// <summary>
	/// Rebinds bars already in the container to the current bike.
	/// </summary>
	void ResetBars()
	{
		SelectionBarBehaviour[] bars = _container.GetComponentsInChildren<SelectionBarBehaviour>();

		foreach(SelectionBarBehaviour bar in bars)
		{
			bar.SetBike(_bike.StyleManager);
		}
	}

	public void Draw()
	{
		DrawBars();
	}

	/// <summary>
	/// Reads the applied value for this row from the bike and sets each bar's toggle to match; the
	/// bar whose toggle turns on calls HandleChange.
	/// </summary>
	public void CheckSelected()
	{
		SelectionBarBehaviour[] bars = _container.GetComponentsInChildren<SelectionBarBehaviour>();

		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				_selectedType = (int) _bike.StyleManager.GetCurrentDecal(true).Type;
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				_selectedType = (int) _bike.StyleManager.GetDecalColor(true);
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				_selectedType = (int) _bike.StyleManager.GetBikeColor();
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				_selectedType = (int) _bike.StyleManager.GetRimColor();
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				_selectedType = (int) _bike.StyleManager.GetCurrentRimType();
				break;
			}
		}

		if(bars.Length == 0)
		{
			return;
		}

		foreach(SelectionBarBehaviour bar in bars)
		{
			bar.IsSelected(_selectedType);
		}
	}

	/// <summary>
	/// Maps the row type to its caption; a type not listed gets an empty caption.
	/// </summary>
	void SetText()
	{
		string text = string.Empty;
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				text = "Decal";
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				text = "Decal Color";
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				text = "Body Color";
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				text = "Rim Color";
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				text = "Rim Type";
				break;
			}
		}
		_custType.text = text;
	}

	private void Clear()
	{
		foreach(Transform child in _container)
		{
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Bars run from index 1 to count-1, so the enum's first value has no bar: with 6 colors there
	/// are 5 bars, numbered 1 to 5.
	/// </summary>
	private void DrawBars()
	{
		int count = 0;
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				count = Enum.GetValues(typeof(BikeDecalType)).Length;
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				count = Enum.GetValues(typeof(CustomizableColorType)).Length;
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				count = Enum.GetValues(typeof(CustomizableColorType)).Length;
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				count = Enum.GetValues(typeof(CustomizableColorType)).Length;
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				count = Enum.GetValues(typeof(RimStyleType)).Length;
				break;
			}
		}

		for(int i = 1; i < count; i++)
		{
			GameObject bar = Instantiate(_selectionBar);

			bar.layer = LayerMask.NameToLayer("UI");
			bar.transform.SetParent(_container);
			bar.transform.localScale = Vector3.one;
			bar.GetComponent<RectTransform>().localPosition = Vector3.zero;

			SelectionBarBehaviour barBehaviour = bar.GetComponent<SelectionBarBehaviour>();

			// Instances lacking the bar component are left unwired.
			if(barBehaviour == null)
			{
				continue;
			}

			// Each bar gets the bike, its icon, the listener and the toggle group, which keeps at
			// most one toggle in the row on.
			barBehaviour.SetBike(_bike.StyleManager);
			barBehaviour.SetImage(i, _type);
			barBehaviour.SetListener(HandleChange);
			barBehaviour.SetGroup(_toggleGroup);
		}
	}

	/// <summary>
	/// Stores the chosen index and passes it to the design setter as the row's enum value.
	/// </summary>
	void HandleChange(int type)
	{
		_selectedType = type;

		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				if(_type != 0)
				{
					return;
				}
				_designSetter.SetDecal( (BikeDecalType) type);
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				_designSetter.SetDecalColor( (CustomizableColorType)type);
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				_designSetter.SetBodyColor((CustomizableColorType)type);
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				_designSetter.SetRimColor((CustomizableColorType)type);
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				_designSetter.SetRim((RimStyleType)type);
				break;
			}
		}
	}
}
