using UnityEngine;

/// <summary>
/// The screens: children of the scene's "UI" object, each named after its GameScreenType.
/// SwitchScreen shows one screen and hides the other screens; popups ("Popup*") are left to
/// ToggleScreen. Without a UI root nothing happens.
/// </summary>
public static class UIManager
{
    /// <summary>
    /// No screen in the code takes data; it is accepted for the callers that pass it.
    /// </summary>
    public static void SwitchScreen(GameScreenType type, object data = null)
    {
        var root = GameObject.Find("UI");
        if (root == null)
            return;

        foreach (Transform screen in root.transform)
        {
            if (screen.name == type.ToString())
                screen.gameObject.Active(true);
            else if (!screen.name.StartsWith("Popup"))
                screen.gameObject.Active(false);
        }
    }

    /// <summary>
    /// Shows or hides the screen; without a value it flips.
    /// </summary>
    public static void ToggleScreen(GameScreenType type, bool? on = null)
    {
        var screen = GetScreen(type);
        if (screen != null)
            screen.gameObject.Active(on ?? !screen.gameObject.activeSelf);
    }

    /// <summary>
    /// Builds the shown screens again from the current data: each is hidden and shown once more.
    /// </summary>
    public static void Reinit()
    {
        var root = GameObject.Find("UI");
        if (root == null)
            return;

        foreach (Transform screen in root.transform)
        {
            if (!screen.gameObject.activeSelf)
                continue;
            screen.gameObject.SetActive(false);
            screen.gameObject.SetActive(true);
        }
    }

    public static Transform GetScreen(GameScreenType type)
    {
        var root = GameObject.Find("UI");
        return root != null ? root.transform.Find(type.ToString()) : null;
    }
}
