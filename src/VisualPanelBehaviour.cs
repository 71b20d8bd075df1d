/*
 * Builds the customization panel for a bike: a grid row per VisualRowType, with title rows before
 * some of them, under one container. Setup builds the rows the first time and afterwards only
 * rebinds them to the new bike. Bars report set or buy actions into currentSelectedBar, and
 * CheckSeletedBar compares that with lastSelectedBar to refresh the badges of the previous and the
 * new choice.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class VisualPanelBehaviour : MonoBehaviour
{
	[SerializeField]
	CharacterDesignSetterBehaviour _designSetter;

	[SerializeField]
	Transform _container;
	
	[SerializeField]
	GameObject _rowPrefab;
	[SerializeField]
	GameObject _rowTitlePrefab;

	/// <summary>
	/// Per-slot bar arrays, indexed by SelectionBarBehaviour as 1 decal, 2 decal color, 3 body
	/// color, 4 rim color, 5 rim type.
	/// </summary>
	[HideInInspector]
	public SelectionBarBehaviour[] lastSelectedBar;
	[HideInInspector]
	public SelectionBarBehaviour[] currentSelectedBar;
	
	private BikeRecord _bike;

	public void Setup(BikeRecord bike)
	{
		_bike = bike;
		// New arrays on every Setup, so selections tracked for a previous bike are dropped.
		currentSelectedBar = new SelectionBarBehaviour[6];
		lastSelectedBar = new SelectionBarBehaviour[6];
		
		VisualCustGridBehaviour[] rows = _container.GetComponentsInChildren<VisualCustGridBehaviour>();
		if(rows.Length == 0)
		{
			InitSetup();
		}
		else
		{
			ReSetup();
		}
	}

	/// <summary>
	/// Does nothing until both slots are filled. When the indices differ, both bars recompute their
	/// badge and the new bar becomes the last: last bar 2, current bar 4 in slot 1 refreshes both
	/// and stores bar 4.
	/// </summary>
	public void CheckSeletedBar(int type = 0)
	{
		if(currentSelectedBar[type] == null || lastSelectedBar[type] == null)
		{
			return;
		}
		if(currentSelectedBar[type]._selectedType != lastSelectedBar[type]._selectedType)
		{
			currentSelectedBar[type].CompareState();
			lastSelectedBar[type].CompareState();
			lastSelectedBar[type] = currentSelectedBar[type];
		}
	}

	void InitSetup()
	{
		foreach(VisualRowType type in Enum.GetValues(typeof(VisualRowType)))
		{
			// Only decal, rim type and body color rows get a title row, placed just before their
			// grid row.
			switch(type)
			{
				case VisualRowType.DECAL:
				case VisualRowType.RIMTYPE:
				case VisualRowType.BODYCOLOR:
				{
					GameObject title = Instantiate(_rowTitlePrefab);
					title.name = "rowTitle_" + type.ToString();
					title.layer = LayerMask.NameToLayer("UI");
					title.transform.SetParent(_container);
					title.transform.localPosition = new Vector3(0,0,-240);
					title.transform.localScale = Vector3.one;
					
					VisualCustTitleRow titleRow = title.GetComponent<VisualCustTitleRow>();

					if(titleRow != null)
					{
						titleRow.SetTitle(type);
					}
					break;
				}
			}

			GameObject row = Instantiate(_rowPrefab);
			row.name = "row_" + type.ToString();
			row.layer = LayerMask.NameToLayer("UI");
			row.transform.SetParent(_container);
			row.transform.localPosition = new Vector3(0,0,-240);
			row.transform.localScale = Vector3.one;
			
			VisualCustGridBehaviour rowBehaviour = row.GetComponent<VisualCustGridBehaviour>();
			rowBehaviour.AssignPanel(this);
			rowBehaviour.SetUp(type);
			rowBehaviour.SetUpRecord(_bike);
			
			// The design setter is reset before each row is wired and checked; CheckSelected then
			// turns toggles on, which reach the setter through HandleChange.
			_designSetter.ResetAll();
			rowBehaviour.SetUpVisualHandlers(_designSetter);
			rowBehaviour.Draw();
			rowBehaviour.CheckSelected();			
		}
		 _designSetter.SetCameraToDefault();
	}

	/// <summary>
	/// Keeps existing rows and bars, only rebinding them to the current bike and re-reading the
	/// applied values.
	/// </summary>
	void ReSetup()
	{
		VisualCustGridBehaviour[] children = _container.GetComponentsInChildren<VisualCustGridBehaviour>();

		foreach(VisualCustGridBehaviour child in children)
		{
			child.SetUpRecord(_bike);
			_designSetter.ResetAll();
			child.SetUpVisualHandlers(_designSetter);
			child.CheckSelected();
		}

		_designSetter.SetCameraToDefault();
	}

	/// <summary>
	/// Destroys every child, titles included, so a later Setup that finds no rows calls InitSetup.
	/// </summary>
	public void ClearAll()
	{
		foreach(Transform child in _container)
		{
			Destroy(child.gameObject);
		}
	}
	
}
