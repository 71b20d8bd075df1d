/*
 * Places one bike in the garage scroll. Each frame it measures how far its rect centre is from the
 * scroll centre, in half-widths, and passes that value to its Garage_Character2D.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class Garage_CharacterBehaviour : MonoBehaviour {
    [SerializeField] private LayoutElement _layoutElement;
    public RectTransform ScrollRectTransform;
    [SerializeField] private Garage_Character2D _garageCharacter2D;
    public UIClickIndexDelegate ClickIndexDelegate;

    [SerializeField] private float _distanceToCenterX;

    [SerializeField] private Vector3 _itemCenterPositionInScroll;

    public int CharPos;


    private BikeRecord _bike;

    public void SetUp(BikeRecord bikeRecord, int indexFromCenter)
    {
        _bike = bikeRecord;
        Actualize(indexFromCenter);
    }

    /// <summary>
    /// Items more than one place to the right keep no starting image until Update runs. Indices
    /// left of centre clamp to 0.01, and index 1 gives 0.73.
    /// </summary>
    private void Actualize(int indexFromCenter)
    {
        _garageCharacter2D.Init(_bike);
        _garageCharacter2D.gameObject.SetActive(true);

        //set character position in scroll view
        ClickIndexDelegate.index = CharPos;

        //set character's image
        if (indexFromCenter > 1)
        {
            return;
        }
        _distanceToCenterX = System.Math.Max(0.01f, indexFromCenter * 0.73f);

        _garageCharacter2D.SetImage(Mathf.Abs(_distanceToCenterX));
    }

    public void SetLayout(float width, float height)
    {
        _layoutElement.minHeight = height;
    }

    private void Awake()
    {
        _layoutElement = transform.GetComponent<LayoutElement>();
    }

    /// <summary>
    /// The value is 0 at the scroll rect's pivot and ±1 half a width away. Anything with a
    /// magnitude below 0.01, including small negative values, becomes 0.01.
    /// </summary>
    private void Update()
    {
        _distanceToCenterX = CenterOnItem(transform.GetComponent<RectTransform>()) / (ScrollRectTransform.rect.width / 2);

        if (Mathf.Abs(_distanceToCenterX) < 0.01f)
        {
            _distanceToCenterX = 0.01f;
        }

        _garageCharacter2D.SetImage(_distanceToCenterX);
    }

    private float CenterOnItem(RectTransform target)
    {
        _itemCenterPositionInScroll = GetWorldPointInWidget(ScrollRectTransform, GetWidgetWorldPoint(target));
        return _itemCenterPositionInScroll.x;
    }

    /// <summary>
    /// Shifts from the pivot to the rect centre. For example, pivot (0,1) and size (200,100) give
    /// an offset of (100,-50).
    /// </summary>
    private Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has to be included
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f);
        var localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }

    private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }
}
