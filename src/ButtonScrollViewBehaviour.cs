/*
 * Looks up four button containers under Content by path and sets their visibility at Awake from
 * level data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScrollViewBehaviour : MonoBehaviour {
	private LayoutElement wheelButtonLayoutElement;
	private LayoutElement shareButtonLayoutElement;
	private LayoutElement videoButtonLayoutElement;
	private LayoutElement inviteButtonLayoutElement;

	void Awake () {
		// Find returns null for a missing path, so the GetComponent call would then throw.
		wheelButtonLayoutElement = transform.Find ("Content/WheelButtonContainer").GetComponent<LayoutElement> ();
		shareButtonLayoutElement = transform.Find ("Content/ShareButtonContainer").GetComponent<LayoutElement>();
		videoButtonLayoutElement = transform.Find ("Content/VideoButtonContainer").GetComponent<LayoutElement> ();
        inviteButtonLayoutElement = transform.Find("Content/InviteButtonContainer").GetComponent<LayoutElement>();

        // The extra buttons are shown only when the levels header is shown.
        if (LevelData.Instance.ShowLevelsHeader()) {
            ShowExtraButtons(true);
        } else {
            ShowExtraButtons(false);
        }
	}

    void Update() {
    }

    /// <summary>
    /// The share container is always hidden whatever b is, and the other three follow b.
    /// </summary>
    public void ShowExtraButtons(bool b) {
		wheelButtonLayoutElement.gameObject.SetActive (b);
		shareButtonLayoutElement.gameObject.SetActive(false);
		videoButtonLayoutElement.gameObject.SetActive (b);
		inviteButtonLayoutElement.gameObject.SetActive(b);
	}
}
