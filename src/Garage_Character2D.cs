/*
 * Holds one carousel slot's vehicle. It builds a 2D or 3D IGarageVehicle prefab under itself and
 * rebuilds it when the bike's style changes. SetImage is called with the slot's distance from the
 * centre: it hides the slot beyond ±1, creates the vehicle the first time it is shown and passes
 * the distance on to SetScale. Init must be called before a vehicle can be built, because each
 * build step returns early while _bike is null.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Garage_Character2D : MonoBehaviour {

    [SerializeField] private CharacterDesignSetterBehaviour _designSetter;
    [SerializeField] private GameObject _2D; //prefab 2D
    [SerializeField] private GameObject _3D; //prefab 3D

    private UnlockEffectBehaviour _unlockBehaviour;
    private BikeRecord _bike;
    private GameObject _visualObject;
    private IGarageVehicle _vehicle;

    /// <summary>
    /// Removes any earlier registration of StyleChanged before adding it again.
    /// </summary>
    public void Init(BikeRecord bike)
    {
        _bike = bike;
        _bike.StyleManager.Unsubscribe(StyleChanged);
        _bike.StyleManager.Subscribe(StyleChanged);
    }

    private void OnEnable()
    {
        BikeData.Instance.AddListener(SetFlag);

        if (_bike == null)
        {
            return;
        }
        _bike.StyleManager.Subscribe(StyleChanged);
    }

    private void OnDisable()
    {
        BikeData.Instance.RemoveListener(SetFlag);

        if (_bike == null)
        {
            return;
        }
        _bike.StyleManager.Unsubscribe(StyleChanged);
    }

    private void StyleChanged()
    {
        Set2D();
        SetFlag();
    }

    private void Set3D()
    {
        if (_bike == null)
        {
            return;
        }
        //if object is already 3d, just leave it
        if (_vehicle != null && _vehicle.Is3D())
        {
            return;
        }
        StartCoroutine(LoadPrefabAsync(_3D));
    }

    /// <summary>
    /// An existing 2D vehicle is set up again in place. Otherwise, including when the current
    /// vehicle is 3D, the 2D prefab replaces it.
    /// </summary>
    private void Set2D()
    {
        if (_bike == null)
        {
            return;
        }

        //if object is already 2d, just set it up again for the new style
        if (_vehicle != null && !_vehicle.Is3D())
        {
            _vehicle.SetUp(_bike);
            return;
        }

        LoadPrefab(_2D);
    }

    private void Clear()
    {
        if (_visualObject != null)
        {
            Destroy(_visualObject);
        }
    }

    /// <summary>
    /// All the work runs before the first yield, so it finishes inside StartCoroutine. The design
    /// setter is set up only for a 3D vehicle.
    /// </summary>
    private IEnumerator LoadPrefabAsync(GameObject prefab)
    {
        LoadPrefab(prefab);

        //set designer and texture if 3d
        if (_vehicle != null && _vehicle.Is3D())
        {
            _designSetter.SetUp(_visualObject, _bike);

            DrawTexture();
        }
        yield break;
    }

    /// <summary>
    /// A prefab without an IGarageVehicle leaves _vehicle null, so SetImage will try to rebuild it
    /// on every call.
    /// </summary>
    private void LoadPrefab(GameObject prefab)
    {

        Clear();
        _visualObject = Instantiate(prefab);
        _visualObject.transform.SetParent(transform);
        _visualObject.transform.localPosition = Vector3.zero;
        _visualObject.transform.localScale = transform.localScale;
        _vehicle = _visualObject.GetComponent<IGarageVehicle>();

        if (_vehicle == null)
        {
            return;
        }

        _vehicle.SetUp(_bike);
    }

    private void DrawTexture()
    {
        _designSetter.SetCurrentSwapperTextures();
    }

    /// <summary>
    /// sets flag in sync from on/off to scaling bike at the scroll menu
    /// </summary>
    /// <param name="value">1/scroll position from center</param>
    public void SetImage(float value)
    {
        if (Mathf.Abs(value) > 1)
        {
            if (gameObject.activeSelf) gameObject.SetActive(false);
            return;
        }
        if (!gameObject.activeSelf) gameObject.SetActive(true);

        // The vehicle is built lazily, the first time the slot comes within range.
        if (_vehicle == null)
        {
            StyleChanged();
        }

        if (_vehicle != null)
        {
            _vehicle.SetScale(value);
        }
    }

    //flag for the bike to attract new attention that it was bought
    private void SetFlag()
    {
        if (_bike.IsJustUnlocked() && _vehicle != null)
        {
            _vehicle.JustBought();
        }
    }


}
