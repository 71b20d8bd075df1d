/*
 * Drives a log-in/log-out toggle button. The label shows the log-out text while
 * MultiplayerManager.HasFB is true and the log-in text otherwise. A click logs out or starts a
 * connect. The label is refreshed on enable and whenever the manager's HasFB callback fires, and
 * that subscription exists only between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookButtonBehaviour : MonoBehaviour
{
    private Button _button;
    private Text _text;

    private void Awake()
    {
        _button = transform.GetComponent<Button>();
        _text = transform.Find("Text").GetComponent<Text>();

        _button.onClick.AddListener(delegate {
            PressedFB();
        });
    }

    private void OnEnable()
    {
        SetButtonText(MultiplayerManager.HasFB);
        MultiplayerManager.callbackHasFBDelegate += OnHasFBChange;
    }

    private void OnDisable()
    {
        MultiplayerManager.callbackHasFBDelegate -= OnHasFBChange;
    }

    private void SetButtonText(bool hasFB)
    {
        if (hasFB)
            _text.text = Lang.Get("UI:Settings:LogOut");
        else
            _text.text = Lang.Get("UI:Settings:LogIn");
    }

    private void OnHasFBChange()
    {
        SetButtonText(MultiplayerManager.HasFB);
    }

    private void PressedFB()
    {
        if (MultiplayerManager.HasFB)
        {
            MultiplayerManager.FBLogOut();
            // The logout branch updates the label itself. The connect branch leaves the update to
            // OnHasFBChange.
            SetButtonText(MultiplayerManager.HasFB);
        }
        else
        {
            MultiplayerManager.FBConnect();
        }
    }
}
