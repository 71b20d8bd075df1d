/*
 * Drives the child "particles" system from a wind zone's rotation and height. The Z rotation,
 * stored as 360 minus the Euler angle, becomes the particle start rotation in radians. The Y scale
 * times 2.13 becomes the lifetime. Load and OnValidate fill both values, and Save records them
 * from the transform.
 */
using UnityEngine;
using jalnemex.SimpleJSON;

public class PSWindView : MonoBehaviour, ISaveable
{

    public float rotationZ = 0;
    public float scaleY = 0;

    ParticleSystem ps;

    void Init()
    {
        ps = transform.Find("particles").GetComponent<ParticleSystem>();
        UpdateChildren();
    }

    void Start()
    {
        // Relies on ps having been found already by Load through Init, or by OnValidate.
        UpdateChildren();
    }

    #region ISaveable implementation

    public void Load(JSONNode node)
    {
        rotationZ = node["rotationZ"].AsFloat;
        scaleY = node["scaleY"].AsFloat;

        Init();
    }

    public JSONClass Save()
    {
        JSONClass tableData = new JSONClass();

        // Inverts the angle: a Z rotation of 90 degrees is saved as 270.
        tableData ["rotationZ"].AsFloat = 360 - transform.localRotation.eulerAngles.z;
        tableData ["scaleY"].AsFloat = transform.localScale.y;
        return tableData;
    }

    #endregion

    void UpdateChildren()
    {
        // MainModule's setters write straight into the particle system, so the local copy needs no
        // write-back.
        ParticleSystem.MainModule psMain = ps.main;
        // For 270 degrees this gives about 4.71 radians.
        psMain.startRotationMultiplier = rotationZ * Mathf.Deg2Rad;
        // A scaleY of 2 gives a lifetime multiplier of 4.26.
        psMain.startLifetimeMultiplier = scaleY * 2.13f;
    }

    void OnValidate()
    {
        if (ps == null)
        {
            ps = transform.Find("particles").GetComponent<ParticleSystem>();
        }
        if (ps != null)
        {
            // Recomputed from the transform, as in Save, so the preview matches what will be
            // saved.
            rotationZ = 360 - transform.localRotation.eulerAngles.z;
            scaleY = transform.localScale.y;
            UpdateChildren();
        }
    }

}
