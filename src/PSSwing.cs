/*
 * Saves and restores the physics layer of a swing's platform collider. Load reads an optional
 * "layer" value and pushes it onto the collider. Save writes this object's own layer, not the
 * collider's. OnValidate reapplies the field while editing.
 */
using UnityEngine;
using jalnemex.SimpleJSON;

public class PSSwing : MonoBehaviour, ISaveable
{

    int layer;

    [SerializeField]
    Collider2D platformCollider;
    SwingBehaviour swingBehaviour;

    #region ISaveable implementation

    public void Load(JSONNode node)
    {
        // When the key is absent, layer keeps its current value (0 by default), and that value is
        // still applied below.
        if (node["layer"] != null)
        {
            layer = node["layer"].AsInt;
        }
        UpdateChildren();
    }

    public JSONClass Save()
    {
        JSONClass tableData = new JSONClass();
        // Stores the root object's layer, which Load later applies to the collider.
        tableData["layer"].AsInt = gameObject.layer;
        return tableData;
    }

    #endregion

    void UpdateChildren()
    {
        platformCollider.gameObject.layer = layer;
    }

    void OnValidate()
    {
        if (swingBehaviour == null)
        {
            swingBehaviour = GetComponentInChildren<SwingBehaviour>();
        }
        if (platformCollider != null)
        {
            UpdateChildren();
        }
    }

}
