/*
 * Shows the bike's 3D garage prefab in the carousel. It scales the prefab and offsets its holder
 * by the scroll distance.
 */
using UnityEngine;

public class GarageVehicle3D : MonoBehaviour, IGarageVehicle {
    private GameObject _visualObject;

    private const float _picBottomPosKoef = 270;
	private BikeStyleRecord _styleRecord;

    public bool Is3D()
    {
        return true;
    }

    public void SetUp(BikeRecord bike)
    {
        _styleRecord = bike.StyleManager.GetBikeStyleRecord();
        _visualObject = Instantiate(bike.StyleManager.GetBikeStyleRecord().GaragePrefab);
        _visualObject.transform.SetParent(transform);
        _visualObject.transform.localPosition = bike.StyleManager.GetBikeStyleRecord().GaragePos.LockedOffset;
    }

    /// <summary>
    /// The absolute value sets the size, but SetPosition gets the signed value, so bikes on the
    /// left and right are mirrored horizontally.
    /// </summary>
    public void SetScale(float value)
    {
		var unlockedScale = _styleRecord.GaragePos.UnlockedScale;
        float finalScale = unlockedScale - Mathf.Abs(value) * unlockedScale;
        _visualObject.transform.localScale = Vector3.one * finalScale;
        SetPosition(value);
    }

    /// <summary>
    /// For example, an UnlockedOffset of (100, 20) with value -0.5 gives x = -50 and y = 20 + 270 ×
    /// 0.5 = 155.
    /// </summary>
    private void SetPosition(float value)
    {

        var offsetY = _styleRecord.GaragePos.UnlockedOffset.y;
        float pos = offsetY + _picBottomPosKoef * Mathf.Abs(value);
		var offsetX = _styleRecord.GaragePos.UnlockedOffset.x * value;
		transform.GetComponent<RectTransform>().anchoredPosition =  new Vector2(offsetX, pos);
    }

    /// <summary>
    /// The 3D variant has no purchase flag, so nothing happens here.
    /// </summary>
    public void JustBought()
    {
    }
}
