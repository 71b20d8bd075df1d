using UnityEngine;

/// <summary>
/// The persisted state of one gift box.
/// </summary>
public class GiftBoxStateComponent
{
    private string _key;
    private GiftState _state = GiftState.Available;

    public GiftState State
    {
        get { return _state; }
        set
        {
            _state = value;
            PlayerPrefs.SetInt(_key, (int)value);
        }
    }

    /// <summary>
    /// Reads the saved state of gift box id. False while none is saved: the box is then Available.
    /// </summary>
    public bool Init(string id)
    {
        _key = "GiftBox_" + id;
        _state = (GiftState)PlayerPrefs.GetInt(_key, (int)GiftState.Available);
        return PlayerPrefs.HasKey(_key);
    }
}
