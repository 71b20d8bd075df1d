/*
 * Builds and manages one row of SelectionBarBehaviour toggles for a single VisualRowType.
 * VisualPanelBehaviour drives it in order: AssignPanel, SetUp (stores the type, clears old
 * children), SetUpRecord (bike), SetUpVisualHandlers, Draw (creates the bars), then CheckSelected
 * (turns on the bar matching the bike). When a bar turns on, its index comes back through
 * HandleChange and goes to the CharacterDesignSetterBehaviour as the row's enum value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VisualCustGridBehaviour : MonoBehaviour
{

	[SerializeField]
	Transform _container;
	[SerializeField]
	ToggleGroup _toggleGroup;
	[SerializeField]
	GameObject _selectionBar;

	VisualPanelBehaviour _visualPanel;
	CharacterDesignSetterBehaviour _designSetter;

	GridLayoutGroup grid;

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
	}
	public void SetUpRecord(BikeRecord bike)
	{
		_bike = bike;
		ResetBars();
	}

	/// <summary>
	/// Pushes the current bike's CustomizationManager into bars already in the container, for rows
	/// reused by ReSetup.
	/// </summary>
	void ResetBars()
	{
		SelectionBarBehaviour[] bars = _container.GetComponentsInChildren<SelectionBarBehaviour>();
		
		foreach(SelectionBarBehaviour bar in bars)
		{
			bar.SetBike(_bike.StyleManager);
		}
	}

	public void AssignPanel(VisualPanelBehaviour visual)
	{
		_visualPanel = visual;
	}

	public void Draw()
	{
		DrawBars();
	}

	/// <summary>
	/// Reads the bike's applied value for this row and sets each bar's toggle to match; the bar
	/// that turns on notifies HandleChange through its listener.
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
	/// Destroy removes the children at the end of the frame, not at once.
	/// </summary>
	private void Clear()
	{
		foreach(Transform child in _container)
		{
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// The bar count follows the row's enum length and the loop starts at 1, so index 0 never gets
	/// a bar: an enum of 4 values gives bars 1, 2 and 3.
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

			// Instances without the bar component stay in the container but are not wired up.
			if(barBehaviour == null)
			{
				continue;
			}

			barBehaviour.AssignPanel(_visualPanel);
			barBehaviour.SetBike(_bike.StyleManager);
			barBehaviour.SetImage(i, _type);
			barBehaviour.SetListener(HandleChange);
			barBehaviour.SetGroup(_toggleGroup);
		}
	}

	/// <summary>
	/// Forwards the chosen index to the design setter, cast to the enum for this row.
	/// </summary>
	void HandleChange(int type)
	{
		_selectedType = type;

		switch(_type)
		{
			case VisualRowType.DECAL:
			{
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
