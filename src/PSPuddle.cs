/*
 * Restores a puddle's saved size by scaling its "Puddle" child rather than the root. OnEnable and
 * Load look up the child, and the root is reset to unit scale. Start then multiplies the child's
 * own scale by the stored factors. Load must run before Start for the loaded factors to be
 * applied.
 */
using UnityEngine;
using jalnemex.SimpleJSON;

public class PSPuddle : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Found by Init, so it is set by OnEnable or Load before Start uses it.
    /// </summary>
    Transform bp;
    float scaleX = 1;
    float scaleY = 1;

    void OnEnable()
    {
        Init();
        if (transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
    }

    void Init()
    {
        bp = transform.Find("Puddle");
    }

    void Start() {
        if (transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
        // Multiplies rather than replaces: a child scale of (2, 1) with scaleX 1.5 becomes (3, 1).
        bp.localScale = new Vector3(scaleX * bp.localScale.x, scaleY * bp.localScale.y, bp.localScale.z);
    }

    #region ISaveable implementation

    public void Load(JSONNode node)
    {
        scaleX = node["scaleX"].AsFloat;
        scaleY = node["scaleY"].AsFloat;

        Init();
    }

    public JSONClass Save()
    {
        JSONClass tableData = new JSONClass();

        // The root is normally at unit scale by now, so scaleX 1.5 is saved as 1.5.
        tableData ["scaleX"].AsFloat = transform.localScale.x * scaleX;
        tableData ["scaleY"].AsFloat = transform.localScale.y * scaleY;

        return tableData;
    }

    #endregion
}
