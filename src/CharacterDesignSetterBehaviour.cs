/*
 * Previews a bike's customisation in the 3D garage by holding the chosen body, rim and decal
 * colours and the rim and decal records, then repainting every MaterialSwapperBehaviour under the
 * bike from those fields. SetUp must run first, because it stores the bike and collects the
 * swappers and exhaust particles that every other method loops over. Each public setter changes
 * one field, moves the garage camera to that part's position and then repaints the whole bike. Rim
 * changes also swap the rim meshes, and exhaust particles are stopped on every repaint and started
 * only by SetParticle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterDesignSetterBehaviour : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Pending selection. SetMaterial reads all five fields on every repaint, so a setter only has
    /// to change its own field.
    /// </summary>
    private CustomizableColorType _bodyColor;
    private CustomizableColorType _decalColor;
    private CustomizableColorType _rimColor;
    private RimStyleRecord _rim;
    private BikeDecalRecord _decal;

    GameObject _bike;
    private BikeRecord _bikeRecord;
    /// <summary>
    /// Filled by SetUp, including inactive children. It is null until SetUp runs, so every repaint
    /// and rim load needs SetUp first.
    /// </summary>
    private MaterialSwapperBehaviour[] _swappers;
    private BikeDisplayGarageCameraBehaviour _cameraBehaviour;
    private ExhaustParticleContainerBehaviour[] _particles;
    private string _selectedParticle;

    /// <summary>
    /// Last position sent to the camera. OnClick uses it to return to Default only when the camera
    /// is zoomed on a part.
    /// </summary>
    private CameraPosType _lastPos;

    private enum CameraPosType
    {
        Default,
        Body,
        Rim,
        Decal,
        Particle
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnClick();
    }

    private void OnClick()
    {
        Utils.Log("pressed screen", Utils.LogType.DEBUG);

        if (_lastPos != CameraPosType.Default)
        {
            SetCameraToDefault();
        }
    }

    /// <summary>
    /// Must be called before any setter. Particle containers are collected only from active
    /// children, unlike the swappers.
    /// </summary>
    public void SetUp(GameObject item, BikeRecord bikeRecord)
    {
        _bike = item;
        _bikeRecord = bikeRecord;

        _swappers = _bike.GetComponentsInChildren<MaterialSwapperBehaviour>(true);
        _particles = _bike.GetComponentsInChildren<ExhaustParticleContainerBehaviour>();
    }

    /// <summary>
    /// Loads the bike's currently saved style from its StyleManager.
    /// </summary>
    public void ResetAll()
    {
        _bodyColor = _bikeRecord.StyleManager.GetBikeColor();
        _rimColor = _bikeRecord.StyleManager.GetBikeStyleRecord().RimColor;
        _decal = _bikeRecord.StyleManager.GetCurrentDecal();
        _decalColor = _bikeRecord.StyleManager.GetDecalColor();
        _rim = _bikeRecord.StyleManager.GetCurrentRim();
    }

    /// <summary>
    /// Takes body and rim colours from the style's defaults and uses the false-argument getters for
    /// the decal, decal colour and rim. It does not repaint by itself: SetDefaultSwapperTextures
    /// does that.
    /// </summary>
    public void ResetToDefault()
    {
        var style = _bikeRecord.StyleManager.GetBikeStyleRecord();

        _bodyColor = style.DefaultBikeColor;
        _rimColor = style.DefaultRimColor;

        Utils.Log("rim color is " + _rimColor, Utils.LogType.DEBUG);

        _decal = _bikeRecord.StyleManager.GetCurrentDecal(false);
        _decalColor = _bikeRecord.StyleManager.GetDecalColor(false);
        _rim = _bikeRecord.StyleManager.GetCurrentRim(false);
    }

    public void SetCamera(BikeDisplayGarageCameraBehaviour cameraBehaviour)
    {
        _cameraBehaviour = cameraBehaviour;
    }

    public void SetCameraToDefault()
    {
        if (_cameraBehaviour != null)
        {
            SetCamera(CameraPosType.Default);
        }
    }

    /// <summary>
    /// Order matters: the fields are filled first, because LoadRimsForGarage reads _rim and
    /// SetMaterial reads every field.
    /// </summary>
    public void SetCurrentSwapperTextures()
    {
        ResetAll();
        LoadRimsForGarage();
        SetCamera(CameraPosType.Default);
        SetMaterial();
    }

    public void SetDefaultSwapperTextures()
    {
        ResetToDefault();
        LoadRimsForGarage();
        SetCamera(CameraPosType.Default);
        SetMaterial();
    }

    public void SetBodyColor(CustomizableColorType colorType)
    {
        _bodyColor = colorType;
        SetCamera(CameraPosType.Body);
        SetMaterial();
    }

    public void SetDecal(BikeDecalType decal)
    {
        _decal = _bikeRecord.StyleManager.GetDecal(decal);
        SetCamera(CameraPosType.Decal);
        SetMaterial();
    }

    /// <summary>
    /// The rim record comes from the global RimManager, not the bike's StyleManager, and the mesh
    /// swap runs before the repaint.
    /// </summary>
    public void SetRim(RimStyleType rim)
    {
        _rim = BikeData.Instance.RimManager.GetRimRecord(rim);
        LoadRimsForGarage();
        SetCamera(CameraPosType.Rim);
        SetMaterial();
    }

    public void SetDecalColor(CustomizableColorType colorType)
    {
        _decalColor = colorType;
        SetCamera(CameraPosType.Decal);
        SetMaterial();
    }

    public void SetRimColor(CustomizableColorType colorType)
    {
        _rimColor = colorType;
        SetCamera(CameraPosType.Rim);
        SetMaterial();
    }

    /// <summary>
    /// Rebuilds the texture of every swapper from the current fields, so calling it twice with the
    /// same state gives the same result.
    /// </summary>
    private void SetMaterial()
    {
        ShowParticles(false);

        foreach (var swapper in _swappers)
        {
            // Decal swappers fall through the switch and keep the body colour as their colour
            // type.
            CustomizableColorType colorType = _bodyColor;
            switch (swapper.customizableType)
            {
                case CustomizableType.Bike:
                    colorType = _bodyColor;
                    break;
                case CustomizableType.Rims:
                    colorType = _rimColor;
                    break;
                case CustomizableType.Decal:
                    //no color yet
                    break;
            }

            var style = _bikeRecord.StyleManager.GetBikeStyleRecord();

            Texture colorTexture = style.GetColorTexture(swapper.customizableType);

            // When a decal is chosen, the body texture is replaced by the decal merged into the
            // base, in the body and decal colours.
            if (swapper.customizableType == CustomizableType.Bike && _decal != null)
            {
                colorTexture = CarTextureMerger.DrawDecalIntoBase(style, _decal, colorType, _decalColor);
            }

            if (swapper.customizableType == CustomizableType.Bike)
            {
                var specularTexture = style.GetCurrentBodySpecularColorTexture();
                swapper.SetSpecularTexture(specularTexture);
            }

            // When a rim record exists, its own colour and specular textures replace the style's
            // rim texture.
            if (swapper.customizableType == CustomizableType.Rims && _rim != null)
            {
                colorTexture = _rim.GetColorTexture(_rimColor);
                Texture specularTexture = _rim.GetSpecularTexture(_rimColor);
                swapper.SetSpecularTexture(specularTexture);
            }

            swapper.SetTexture(colorTexture, colorType, true);
        }
    }

    /// <summary>
    /// Requires _rim to be set, because its prefab is read without a null check.
    /// </summary>
    private void LoadRimsForGarage()
    {

        ShowParticles(false);

        var rimPrefab = _rim.Prefab;
        GameObject lod0Obj = null;

        // The loop does not stop at a match, so the last child whose lower-cased name contains
        // "lod0" wins.
        foreach (Transform t in rimPrefab.transform)
        {
            if (t.name.ToLower().Contains("lod0"))
            {
                lod0Obj = t.gameObject;
            }
        }

        List<Transform> rimSwappers = new List<Transform>();
        foreach (var swapper in _swappers)
        {
            if (swapper.customizableType == CustomizableType.Rims)
            {
                rimSwappers.Add(swapper.transform);
            }
        }

        // When no LOD0 child exists, the rim swappers keep their current meshes.
        if (lod0Obj != null)
        {
            Mesh prefabMesh = lod0Obj.GetComponent<MeshFilter>().sharedMesh;

            foreach (var t in rimSwappers)
            {
                MeshFilter swapperMeshFilter = t.GetComponent<MeshFilter>();
                swapperMeshFilter.mesh = prefabMesh;
            }
        }

    }

    /// <summary>
    /// Configures every exhaust with the chosen particle and then starts them all. The next repaint
    /// or rim load stops them again.
    /// </summary>
    public void SetParticle(string particle)
    {
        _selectedParticle = particle;
        SetCamera(CameraPosType.Particle);

        foreach (var exhaust in _particles)
        {
            exhaust.SetUp(_selectedParticle);
        }

        ShowParticles(true);
    }

    private void ShowParticles(bool show)
    {
        foreach (var exhaust in _particles)
        {
            exhaust.Accelerate(show);
        }
    }

    /// <summary>
    /// Does nothing when no camera has been given. Any type the switch does not list keeps the
    /// default position.
    /// </summary>
    private void SetCamera(CameraPosType type)
    {
        if (_cameraBehaviour == null)
        {
            return;
        }

        var style = _bikeRecord.StyleManager.GetBikeStyleRecord();

        var pos = style.DefaultCameraPos;
        Utils.Log("will show camera pos " + type, Utils.LogType.DEBUG);

        switch (type)
        {
            case CameraPosType.Default:
                pos = style.DefaultCameraPos;
                break;

            case CameraPosType.Body:
                pos = style.BodyCameraPos;
                break;
            case CameraPosType.Rim:
                pos = style.RimCameraPos;
                break;
            case CameraPosType.Decal:
                pos = style.DecalCameraPos;
                break;

            case CameraPosType.Particle:
                pos = style.ParticleCameraPos;
                break;
        }

        // Recorded before moving, so OnClick sees the new position. The second argument is true
        // only for Default.
        _lastPos = type;
        _cameraBehaviour.SetCameraPosition(pos, type == CameraPosType.Default);
    }
}
