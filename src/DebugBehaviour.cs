using UnityEngine;

/// <summary>
/// The debug overlay. Minimize hides it; nothing in the game shows it again.
/// </summary>
public class DebugBehaviour : MonoBehaviour
{
    private static DebugBehaviour _instance;

    void Awake()
    {
        _instance = this;
    }

    public static void Minimize()
    {
        if (_instance != null)
        {
            _instance.gameObject.SetActive(false);
        }
    }
}
