/*
 * Shows the bike chosen in the garage when this panel is enabled and destroys it when the panel is
 * disabled. LoadBike instantiates the bike style's garage prefab, puts all of it on the "Garage"
 * layer, parents it here, scales it and places it on the platform. SetUpDesign then hands the
 * bike, its record and the camera rig to the design setter. SetUpDesign must run after LoadBike,
 * because it returns early while no bike exists.
 */
using UnityEngine;

public class BikeDisplayPanelBehaviour : MonoBehaviour
{
    [SerializeField]
    private Transform _platform;
    [SerializeField]
    private CharacterDesignSetterBehaviour _designSetter;
    [SerializeField]
    private BikeDisplayGarageCameraBehaviour _cameraBehaviour;

    private GameObject _bike;

    private BikeRecord _bikeRecord;

    /// <summary>
    /// Local units that the bike is left sunk below its computed resting height.
    /// </summary>
    private const float TIRE_DIVE = 5f;

    private void OnEnable()
    {
        _bikeRecord = BikeData.Instance.GetSelectedAtGarage();
        LoadBike();
        SetUpDesign();
    }

    private void OnDisable()
    {
        DestroyLoadedBike();
    }

    void SetUpDesign()
    {
        // Skips setup when no bike is selected or the prefab produced nothing.
        if (_bikeRecord == null || _bike == null) return;

        _designSetter.SetUp(_bike, _bikeRecord);
        _designSetter.SetCamera(_cameraBehaviour);
        _designSetter.SetCurrentSwapperTextures();
    }

    private void LoadBike()
    {
        if (_bikeRecord == null) return; 
        _bike = Instantiate(_bikeRecord.StyleManager.GetBikeStyleRecord().GaragePrefab);

        if (_bike == null) return;
        // The prefab is expected to carry a RectTransform; its rotation is reset before the bounds
        // are measured.
        _bike.GetComponent<RectTransform>().rotation = Quaternion.identity;
        SetLayer(_bike, "Garage");

        Bounds b = Utils.CalculateBounds(_bike.transform);
        _bike.transform.SetParent(this.transform);

        BikeImagePositioning bikePositioning = _bikeRecord.StyleManager.GetBikeStyleRecord().CustomisationPos;
        _bike.transform.localScale = Vector3.one * bikePositioning.UnlockedScale;
        // Bounds are measured again after parenting and scaling, so the height reflects the final
        // size.
        b = Utils.CalculateBounds(_bike.transform);

        Vector3 position = new Vector3(_platform.localPosition.x + bikePositioning.UnlockedOffset.x, _platform.localPosition.y + bikePositioning.UnlockedOffset.y, _platform.localPosition.z + bikePositioning.UnlockedOffset.z);

        {
            // h runs from the bounds centre to their bottom in this panel's local space, half the
            // bike's height.
            float h = transform.InverseTransformPoint(b.center).y - transform.InverseTransformPoint(b.min).y;
            // Example: platform y 0, offset y 10, h 40 gives y = 10 - (40 - 5) = -25.
            position.y = position.y - (h - TIRE_DIVE);
            _bike.transform.localPosition = position;
        }
    }
    private void DestroyLoadedBike()
    {
        // The field is cleared before Destroy, which removes the object at the end of the frame.
        GameObject toDestroy = _bike;
        _bike = null;
        Destroy(toDestroy);
    }

    static void SetLayer(GameObject target, string layerName = "UI")
    {
        int newLayer = LayerMask.NameToLayer(layerName);
        target.layer = newLayer;
        // The true argument includes inactive children, and the root's own transform is in the
        // array as well.
        Transform[] children = target.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            child.gameObject.layer = newLayer;
        }
    }
}
