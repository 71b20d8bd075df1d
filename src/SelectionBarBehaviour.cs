/*
 * Drives one selectable item in a customization row: a toggle showing an icon for a decal, rim
 * style or color index, with a price or selected badge and a set/buy button panel. The owning row
 * calls SetBike, AssignPanel, SetImage, SetListener and SetGroup after instantiating it. Turning
 * the toggle on compares the price and the bike's applied value to show or hide the button, and
 * reports the index to the row's listener. Set and buy apply the index to the CustomizationManager
 * and register this bar in the VisualPanelBehaviour slot arrays, which refresh the badges of the
 * old and new choices.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectionBarBehaviour : MonoBehaviour
{
	[SerializeField]
	Image _selectionImage;
	[SerializeField]
	ColorPickerHandlerBehaviour _colorPicker;
	/// <summary>
	/// Row callback invoked with _selectedType when the toggle turns on; Unsubscribe clears it.
	/// </summary>
	Action<int> _changeType;
	[SerializeField]
	Toggle _btn;
	[SerializeField]
	CustomizationButtonPannelBehaviour _btnPanel;

	[SerializeField]
	Text _priceText;
	[SerializeField]
	Image _coin;
	[SerializeField]
	Transform _panelImage;
	[SerializeField]
	Color[] _textColors;
	[SerializeField]
	Image _selectedImage;

	VisualPanelBehaviour _visualPanel;
	CustomizationManager _customizationManager;
	VisualRowType _type;

	[UnityEngine.HideInInspector]
	public int _selectedType;

	/// <summary>
	/// Ensures the panel registration in Start happens at most once.
	/// </summary>
	bool _assignOnce = true;
	
	void Awake()
	{
		// Awake runs as soon as the row instantiates the prefab, before SetBike and SetImage;
		// HandleBtnPress(false) below only hides the button panel, which needs none of those
		// references.
		_btn.onValueChanged.AddListener(HandleBtnPress);
		_btnPanel.Subscribe(SetBtnAction, BuyBtnAction);
		Utils.Active(_btnPanel.gameObject, false);
		HandleBtnPress(false);
	}

	void Start()
	{
		// If the toggle is already on when Start runs, after the row has set the type, record this
		// bar as the panel's last selection in the slot for its row type: 1 decal, 2 decal color,
		// 3 body color, 4 rim color, 5 rim type, the same slots SelectedBar uses.
		if(_btn.isOn && _assignOnce)
		{
			_assignOnce = false;
			switch(_type)
			{
				case VisualRowType.DECAL:
					_visualPanel.lastSelectedBar[1] = this;
					break;
				case VisualRowType.DECALCOLOR:
					_visualPanel.lastSelectedBar[2] = this;
					break;
				case VisualRowType.BODYCOLOR:
					_visualPanel.lastSelectedBar[3] = this;
					break;
				case VisualRowType.RIMCOLOR:
					_visualPanel.lastSelectedBar[4] = this;
					break;
				case VisualRowType.RIMTYPE:
					_visualPanel.lastSelectedBar[5] = this;
					break;
			}
		}
		// Sets the badge for every bar, whether or not its toggle is on.
		CompareState();
	}

	private enum ItemState
	{
		FOR_SALE = 1,
		BOUGHT,
		SELECTED
	}

	public void SetBike(CustomizationManager custom)
	{
		_customizationManager = custom;
	}

	public void AssignPanel(VisualPanelBehaviour visual)
	{
		_visualPanel = visual;
	}

	public void SetGroup(ToggleGroup group)
	{
		_btn.group = group;
	}

	public void IsSelected(int type)
	{
		// Setting isOn raises onValueChanged when the value changes, so the matching bar runs
		// HandleBtnPress(true) and notifies the row listener.
		_btn.isOn = type == _selectedType;
	}

	/// <summary>
	/// Stores the index and row type, then picks the icon: decal and rim icons come from their
	/// records and are skipped when null, while every color row uses the color picker's sprite for
	/// the index.
	/// </summary>
	public void SetImage(int index, VisualRowType type)
	{
		_selectedType = index;
		_type = type;
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				Sprite image = _customizationManager.GetDecal( (BikeDecalType)index).Icon;
				if(image != null)
				{
					SetImage(image);
				}
				break;
			}

			case VisualRowType.RIMTYPE:
			{
				RimStyleRecord record = BikeData.Instance.RimManager.GetRimRecord( (RimStyleType) index);
				if(record != null)
				{
					SetImage(record.Icon);
				}
				break;
			}

			default:
			{
				SetImage(_colorPicker.GetColorSprite(index));
				break;
			}
		}
	}
	void SetImage(Sprite image)
	{
		_selectionImage.sprite = image;
	}

	/// <summary>
	/// Copies sprite and tint from another Image and disables the Image two levels up the
	/// hierarchy.
	/// </summary>
	void SetImage(Image image)
	{
		_selectionImage.sprite = image.sprite;
		_selectionImage.color = image.color;
		_selectionImage.transform.parent.parent.GetComponent<Image>().enabled = false;
	}

	public void SetListener(Action<int> listener)
	{
		_changeType = listener;
	}

	public void Unsubscribe()
	{
		_changeType = null;
	}

	/// <summary>
	/// On selection refreshes the set/buy button and notifies the row; on deselection hides the
	/// button panel.
	/// </summary>
	void HandleBtnPress(bool selected)
	{
		if(selected)
		{
			SetButtonState();
			if(_changeType != null)
			{
				_changeType(_selectedType);
			}
		}
		else
		{
			ShowButton(false);
		}
	}

	/// <summary>
	/// CoinPurchase returning false leaves everything unchanged. On success, decal, rim type and
	/// body color record the purchase before applying; decal color and rim color only apply, since
	/// GetPrice gives them 0. SetButtonState then hides the button, as the applied value now equals
	/// this bar's index.
	/// </summary>
	void BuyBtnAction()
	{
		int price = GetPrice();
		if(!PurchaseManager.CoinPurchase(price))
		{
			return;
		}
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				BikeData.Instance.DecalManager.BuyDecal( (BikeDecalType)_selectedType);
				_customizationManager.SetCurrentDecal( (BikeDecalType)_selectedType);
				SelectedBar(1);
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				_customizationManager.SetDecalColor( (CustomizableColorType)_selectedType);
				SelectedBar(2);
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				_customizationManager.GetBikeStyleRecord().BuyColor( (CustomizableColorType)_selectedType);
				_customizationManager.SetBikeColor( (CustomizableColorType)_selectedType);
				SelectedBar(3);
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				_customizationManager.SetRimColor( (CustomizableColorType)_selectedType);
				SelectedBar(4);
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				BikeData.Instance.RimManager.BuyRimType( (RimStyleType)_selectedType);
				_customizationManager.SetCurrentRim( (RimStyleType)_selectedType);
				SelectedBar(5);
				break;
			}
		}
		SetButtonState();
	}

	/// <summary>
	/// Applies an already owned item without charging, using the same slot numbers as Start.
	/// </summary>
	void SetBtnAction()
	{
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				_customizationManager.SetCurrentDecal( (BikeDecalType)_selectedType);
				SelectedBar(1);
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				_customizationManager.SetDecalColor( (CustomizableColorType)_selectedType);
				SelectedBar(2);
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				_customizationManager.SetBikeColor( (CustomizableColorType)_selectedType);
				SelectedBar(3);
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				_customizationManager.SetRimColor( (CustomizableColorType)_selectedType);
				SelectedBar(4);
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				_customizationManager.SetCurrentRim( (RimStyleType)_selectedType);
				SelectedBar(5);
				break;
			}
		}
		SetButtonState();
	}

	/// <summary>
	/// Marks this bar current in the panel slot; the panel then refreshes the badges of this bar
	/// and the previous one if their indices differ.
	/// </summary>
	void SelectedBar(int type)
	{
		_visualPanel.currentSelectedBar[type]  = this;
		_visualPanel.CheckSeletedBar(type);
	}

	/// <summary>
	/// Price is 0 for decal color and rim color rows, and for the bike style's default decal and
	/// default rim whatever their listed price.
	/// </summary>
	int GetPrice()
	{
		int price = 0;
		switch(_type)
		{
			case VisualRowType.DECAL:
			{
				price = BikeData.Instance.DecalManager.GetDecalPrice( (BikeDecalType)_selectedType);
				if(_selectedType == (int)_customizationManager.GetBikeStyleRecord().DefaultDecalType)
				{
					price = 0;
				}
				break;
			}
			case VisualRowType.DECALCOLOR:
			{
				break;
			}
			case VisualRowType.BODYCOLOR:
			{
				price = _customizationManager.GetBikeStyleRecord().GetColorPrice( (CustomizableColorType)_selectedType);
				break;
			}
			case VisualRowType.RIMCOLOR:
			{
				break;
			}
			case VisualRowType.RIMTYPE:
			{
				price = BikeData.Instance.RimManager.GetRimPrice( (RimStyleType)_selectedType);
				if(_selectedType == (int)_customizationManager.GetBikeStyleRecord().DefaultRimType)
				{
					price = 0;
				}
				break;
			}
		}
		return price;
	}

	/// <summary>
	/// Reads the value now applied to the bike for this row; -1 for a row type not listed.
	/// </summary>
	int GetCurrentType()
	{
		switch(_type)
		{
			case VisualRowType.DECAL:
				return (int)_customizationManager.GetCurrentDecal(true).Type;
			case VisualRowType.DECALCOLOR:
				return (int)_customizationManager.GetDecalColor(true);
			case VisualRowType.BODYCOLOR:
				return (int)_customizationManager.GetBikeColor();
			case VisualRowType.RIMCOLOR:
				return (int)_customizationManager.GetRimColor();
			case VisualRowType.RIMTYPE:
				return (int)_customizationManager.GetCurrentRimType();
			
		}
		return -1;
	}

	/// <summary>
	/// The button panel shows only when this bar differs from the applied value: bar 3 on a bike
	/// whose body color is 3 hides it, bar 4 shows it with the body color price.
	/// </summary>
	void SetButtonState()
	{
		int price = GetPrice();
		int currentType = GetCurrentType();
		
		_btnPanel.SetButton(price);	
		
		ShowButton(_selectedType != currentType);
	}

	/// <summary>
	/// Any nonzero price shows the price; a free item shows the selected mark if its toggle is on,
	/// else no badge.
	/// </summary>
	public void CompareState()
	{
		int price = GetPrice();
		if(price != 0)
		{
			CheckPrice(ItemState.FOR_SALE);
		}
		else if(_btn.isOn)
		{
			CheckPrice(ItemState.SELECTED);
		}
		else
		{
			CheckPrice(ItemState.BOUGHT);
		}
	}

	/// <summary>
	/// Each state switches the price text, selected image and coin icon, and tweens the panel image
	/// to full or zero scale over 0.2 seconds with DOTween.
	/// </summary>
	void CheckPrice(ItemState item)
	{
		int price = GetPrice();
		switch(item)
		{
			case ItemState.FOR_SALE:
			{
				Utils.Active(_priceText.gameObject, true);
				Utils.Active(_selectedImage.gameObject, false);

				_priceText.text = price.ToString();
				_priceText.color = _textColors[0];

				_panelImage.DOScale(Vector2.one, 0.2f);
				_coin.enabled = true;
				break;
			}
			case ItemState.BOUGHT:
			{
				Utils.Active(_priceText.gameObject, false);
				Utils.Active(_selectedImage.gameObject, false);

				_panelImage.DOScale(Vector2.zero, 0.2f);
				_priceText.text = string.Empty;
				_coin.enabled = false;
				break;
			}
			case ItemState.SELECTED:
			{
				Utils.Active(_priceText.gameObject, false);
				Utils.Active(_selectedImage.gameObject, true);
				_panelImage.DOScale(Vector2.zero, 0.2f);
				_coin.enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Activates or deactivates the button panel and tweens its scale to 1 or 0 over 0.2 seconds;
	/// when hiding, the panel is deactivated before the shrink tween starts.
	/// </summary>
	void ShowButton(bool show)
	{
		Vector2 targetScale = Vector2.zero;
		if(show)
		{
			targetScale = Vector2.one;
		}
		Utils.Active(_btnPanel.gameObject, show);
		_btnPanel.transform.DOScale(targetScale, 0.2f);
	}
	
}
