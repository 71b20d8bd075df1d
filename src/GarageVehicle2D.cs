/*
 * Draws a bike as a 2D image in the garage carousel, shrinking, lowering and darkening it as it
 * moves away from the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageVehicle2D : MonoBehaviour, IGarageVehicle
{

    [SerializeField] private Image _character;
    [SerializeField] private Image _flag;
    [SerializeField] private Text _flagText;
    private bool _affectFlag;

    private BikeRecord _bike;
    private BikeStyleRecord _styleRecord;
    private float _picBottomPosKoef = 50;

    public bool Is3D()
    {
        return false;
    }

    /// <summary>
    /// An icon that is missing leaves the previous sprite in place.
    /// </summary>
    public void SetUp(BikeRecord bike)
    {
        _bike = bike;
        _styleRecord = bike.StyleManager.GetBikeStyleRecord();
        var icon = _styleRecord.Icon;

        if (icon != null)
        {
            _character.sprite = icon;
        }
    }

    /// <summary>
    /// The scale is the locked or unlocked base scale times (1 - |value|). For example, a base of 1
    /// with value -0.25 gives 0.75, and the picture drops by 50 × 0.25 = 12.5 units.
    /// </summary>
    public void SetScale(float value)
    {
        float scroll = Mathf.Abs(value);
        float finalScale =
            _bike.IsLocked() ?
            _styleRecord.ImagePos.LockedScale :
            _styleRecord.ImagePos.UnlockedScale;

        finalScale -= scroll * finalScale;

        transform.localScale = new Vector3(finalScale, finalScale, 0);
        SetPosition(scroll);
        SetColor(scroll);
    }

    private void SetPosition(float value)
    {
        var offsetY = _bike.IsLocked() ? _styleRecord.ImagePos.LockedOffset.y : _styleRecord.ImagePos.UnlockedOffset.y;
        float pos = offsetY + _picBottomPosKoef * value;
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, pos);
        SetFlagPos();
    }

    private void SetFlagPos()
    {
        _flag.rectTransform.anchoredPosition = _styleRecord.FlagPos;

    }

    public void JustBought()
    {
        _flag.gameObject.SetActive(true);
        _affectFlag = true;
    }

    /// <summary>
    /// At value 0 the colour is white, and it darkens channel by channel. For example, 0.5 gives r
    /// ≈ 0.46, g ≈ 0.55 and b = 0.75.
    /// </summary>
    private void SetColor(float value)
    {
        Color color = new Color {r = 1 - value * 7 / 6.5f, g = 1 - value * 2 / 2.230f, b = 1 - value * 1 * 0.5f, a = 1};

        _character.color = color;

        // The flag is tinted only after JustBought has been called.
        if (_affectFlag)
        {
            _flag.color = color;
            _flagText.color = color;
        }
    }
}
