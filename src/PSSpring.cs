/*
 * Passes a configurable force to the SpringBehaviour on the "Spring" child. Load and OnEnable copy
 * the force through Init. Save writes the same value back, and OnValidate keeps the child in step
 * while the value is edited in the inspector.
 */
using UnityEngine;
using jalnemex.SimpleJSON;

public class PSSpring : MonoBehaviour, ISaveable
{
    SpringBehaviour sb;
    public float force = 100f;

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        sb = transform.Find("Spring").GetComponent<SpringBehaviour>();
        UpdateChildren();
    }

    #region ISaveable implementation

    public void Load(JSONNode node)
    {
        force = node["force"].AsFloat;
        // Reapplies the loaded force immediately, so it also takes effect on an already enabled
        // object.
        Init();
    }

    public JSONClass Save()
    {
        JSONClass tableData = new JSONClass();
        tableData["force"].AsFloat = force;
        return tableData;
    }

    #endregion

    void UpdateChildren()
    {
        sb.force = force;
    }

    void OnValidate()
    {
        // The child may not have been looked up yet when OnValidate runs, so it is fetched here on
        // demand.
        if (sb == null)
        {
            sb = transform.Find("Spring").GetComponent<SpringBehaviour>();
        }
        if (sb != null)
        {
            UpdateChildren();
        }
    }

}
