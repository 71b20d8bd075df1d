using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The generic error popup: shows ErrorMessage, which the caller sets before opening it.
/// </summary>
public class PopupGenericErrorBehaviour : MonoBehaviour
{
    public static string ErrorMessage = string.Empty;

    [SerializeField]
    private Text _messageText;

    private void OnEnable()
    {
        _messageText.text = ErrorMessage;
    }
}
