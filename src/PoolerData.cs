using UnityEngine;

/// <summary>
/// A placeholder in a ScrollViewChildsBehaviour list: names the pool its item comes from and the
/// param the item is set up with, and records whether an item is attached under it.
/// </summary>
public class PoolerData : MonoBehaviour
{
    public string poolName;
    public string param;

    private bool _hasObject;

    public bool HasObject()
    {
        return _hasObject;
    }

    public void AddedObject()
    {
        _hasObject = true;
    }

    public void RemoveObject()
    {
        _hasObject = false;
    }
}
