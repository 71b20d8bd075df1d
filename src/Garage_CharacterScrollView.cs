/*
 * Runs the horizontal garage carousel. It builds one Garage_Character item for each bike in
 * BikeData, keeps the selected index, toggle and arrow buttons in step, and tweens the content so
 * the selected item sits centred. Selection comes from item clicks, the arrow buttons or BikeData
 * change events, and each one goes through CenterOnSelectedItemSmooth. After every rebuild, the
 * next LateUpdate snaps to the stored selection with no animation, once layout has had a frame to
 * settle.
 */
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;

public class Garage_CharacterScrollView : MonoBehaviour
{
	[SerializeField] private Transform _container;
	[SerializeField] private RectTransform _contentRectTransform;
	[SerializeField] private RectTransform _scrollRectTransform;
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private ScrollViewController _scrollViewController;
    [SerializeField] private Button _leftButton;
    [SerializeField] private Button _rightButton;

    private List<Toggle> _characterToogles;
    private List<Garage_CharacterBehaviour> _characterBehaviours;
    private Toggle _activeStyleToggle;
    private int _selectedIndex = -1;

	private DG.Tweening.Tweener _tweener;
	private float _halfScrollRectX;

    private void Awake()
    {
        _leftButton.onClick.AddListener(PressedLeft);
        _rightButton.onClick.AddListener(PressedRight);
    }

    //set up styles, and center the last selected style at the center
    private void OnEnable()
	{
		// The half width is measured on each enable and used by SnapTo to find the centre.
		_halfScrollRectX = _scrollRectTransform.sizeDelta.x * 0.5f;
        BikeData.Instance.AddListener(OnBikeChange);
        SetUp();
	}

    private void OnDisable()
    {
        BikeData.Instance.RemoveListener(OnBikeChange);
        if (_tweener == null)
        {
            return;
        }
        _tweener.Kill(false);
        _tweener = null;
    }


    /// <summary>
    /// Handles bike changes from our texture wheel view, called only on events, not to be used for state setting
    /// </summary>
    private void OnBikeChange()
    {

        if (_selectedGarage != BikeData.Instance.GetSelectedType())
        {
            SetUp();
        }

        _selectedIndex = BikeData.Instance.GetBikeArray().Select(r => r.Id).ToList().IndexOf(BikeData.Instance.GetSelectedAtGarage().Id);
        CenterOnSelectedItemSmooth(_selectedIndex);
        BikeData.Instance.SetSelectedToAvailable();
    }

    private BikeType _selectedGarage = BikeType.None;

    private void LateUpdate()
	{
        if (_didFirstLateUpdate)
        {
            return;
        }

        _didFirstLateUpdate = true;
        CenterOnSelectedItemSmooth(BikeData.Instance.GetSelectedAtGarageByPos(), 0);
    }

    /// <summary>
    /// Starts true so LateUpdate does nothing until SetUp has built the items.
    /// </summary>
    private bool _didFirstLateUpdate = true;

    /// <summary>
    /// Replaces the scroll delegate instead of adding to it, so repeated SetUp calls keep a single
    /// SetIsScrolling handler.
    /// </summary>
    private void SetUp()
    {
        _selectedGarage = BikeData.Instance.GetSelectedType();
        _scrollViewController.scrollDelegate = null;
        _scrollViewController.scrollDelegate += SetIsScrolling;

        _characterToogles = new List<Toggle>();
        _characterBehaviours = new List<Garage_CharacterBehaviour>(BikeData.Instance.GetLength());

        // Unity defers Destroy to the end of the frame, so the old items still exist while the new
        // ones are added.
        foreach (Transform child in _container)
        {
            Destroy(child.gameObject);
        }

        var styleItemPrefab = Resources.Load(@"Prefabs/UI/Garage_Character") as GameObject;

        var toggleGroup = _container.GetComponent<ToggleGroup>();

        int i = 0;
        foreach (var bike in BikeData.Instance.GetBikeArray())
        {
            var styleItemGameObject = Instantiate(styleItemPrefab);

            styleItemGameObject.name = "Garage_Character" + i;
            styleItemGameObject.layer = LayerMask.NameToLayer("UI");
            styleItemGameObject.transform.SetParent(_container);
            styleItemGameObject.transform.localScale = Vector3.one;
            styleItemGameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, -240, 0); //hardcoded for now as it is not needed atm

            // Add style button behaviour
            var behaviour = styleItemGameObject.GetComponent<Garage_CharacterBehaviour>();
            behaviour.ScrollRectTransform = _scrollRectTransform;
            behaviour.CharPos = i;
            // The offset uses the index stored from the last centring, which is -1 before any item
            // has been centred.
            behaviour.SetUp(bike, i - _selectedIndex);
            behaviour.SetLayout(0, _scrollRectTransform.rect.height);
            behaviour.ClickIndexDelegate.indexDelegate = PressedItem;
            _characterBehaviours.Add(behaviour);


            // Add toggle compononent
            var toggle = styleItemGameObject.GetComponent<Toggle>();
            toggle.isOn = false;
            toggle.group = toggleGroup;
            _characterToogles.Add(toggle);

            i++;
        }
        _didFirstLateUpdate = false;
    }

    /// <summary>
    /// A drag that starts during a centring tween stops the tween, so the two do not fight over the
    /// content position.
    /// </summary>
    private void SetIsScrolling(bool isScrolling)
    {
        if (!isScrolling)
        {
            return;
        }

        if (_tweener != null && _tweener.IsPlaying())
        {
            _tweener.Kill();
        }
    }


    private void PressedItem(int index)
    {
        CenterOnSelectedItemSmooth(index);
        BikeData.Instance.SetSelectedAtGarageByPos(index);
        BikeData.Instance.SetSelectedToAvailable();
    }

	/// <summary>
	/// Stores the index first, because SetUpSideButtons reads _selectedIndex.
	/// </summary>
	private void CenterOnSelectedItemSmooth(int index, float duration = .5f)
	{
        _selectedIndex = index;
        SetToggleByIndex(index);
        SetUpSideButtons();
        CheckIfJustUnlocked(index);
	    SnapTo(_characterBehaviours[index].gameObject.GetComponent<RectTransform>(), duration);
    }

	/// <summary>
	/// Works in the scroll rect's local space. For example, a half width of 400, content at -100
	/// and target at 300 give 400 - 100 - 300 = 0 as the new anchored x.
	/// </summary>
	private void SnapTo(Transform target, float duration)
	{
		var currentAnchoredX = _contentRectTransform.anchoredPosition.x;
		var contentPosFromCamera = _scrollRect.transform.InverseTransformPoint(_contentRectTransform.position);
		var targetPosFromCamera = _scrollRect.transform.InverseTransformPoint(target.position);
		var targetAnchoredX = (Vector2.right * _halfScrollRectX + (Vector2)contentPosFromCamera - (Vector2)targetPosFromCamera).x;

		if (_tweener != null && _tweener.IsPlaying())
		{
            _tweener.Kill();
		}

		// Near-zero durations jump straight to the target, as the first LateUpdate does with
		// duration 0.
		if (duration < 0.005f)
		{
			SetCurrentValue(targetAnchoredX);
		}
		else
		{
            _tweener = DG.Tweening.DOTween.To(SetCurrentValue, currentAnchoredX, targetAnchoredX, duration);
		}
	}

	/// <summary>
	/// Sets only x. The content's anchored y is always written as 0.
	/// </summary>
	private void SetCurrentValue(float x)
	{
		_contentRectTransform.anchoredPosition = Vector2.right * x;
	}

	/// <summary>
	/// Returns false without changes while the carousel object is inactive or the index is past the
	/// toggle list.
	/// </summary>
	private bool SetToggleByIndex(int index)
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}

		if (index >= _characterToogles.Count)
		{
			return false;
		}

        if (_activeStyleToggle != null)
        {
            _activeStyleToggle.isOn = false;
        }

        _activeStyleToggle = _characterToogles[index];
		_activeStyleToggle.isOn = true;

		return true;
    }


    private void CheckIfJustUnlocked(int index)
    {
        var bike = BikeData.Instance.GetBikeByPos(index);

        CheckIfJustUnlockedByBike(bike);

    }

    /// <summary>
    /// The unlock effect runs only for a bike marked as just unlocked while the Garage screen
    /// exists.
    /// </summary>
    private void CheckIfJustUnlockedByBike(BikeRecord bike)
    {
        Utils.Log("bike is just unlocked = " + bike.IsJustUnlocked(), Utils.LogType.DEBUG);

        if (!bike.IsJustUnlocked())
        {
            return;
        }

        var garage = UIManager.GetScreen(GameScreenType.Garage);

        if (garage == null)
        {
            return;
        }

        var unlockEf = garage.Find("BuyBike").GetComponent<UnlockEffectBehaviour>();
        if (unlockEf != null)
        {
            unlockEf.Unlock(bike);
        }
    }

    private void PressedLeft()
    {
        if (_selectedIndex <= 0)
        {
            return;
        }

        PressedItem(_selectedIndex - 1);
    }

    private void PressedRight()
    {
        if (_selectedIndex >= BikeData.Instance.GetLength())
        {
            return;
        }

        PressedItem(_selectedIndex + 1);
    }

    /// <summary>
    /// The left arrow shows past the first item, and the right arrow shows before the last.
    /// </summary>
    private void SetUpSideButtons()
    {

        var len = BikeData.Instance.GetLength();
        Utils.Active(_leftButton.gameObject, _selectedIndex > 0);
        Utils.Active(_rightButton.gameObject, _selectedIndex < len - 1);
    }
}
