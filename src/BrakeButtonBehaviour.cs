/*
 * Switches to the single-player or multiplayer game screen when pressed, depending on the selected
 * lineup entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BrakeButtonBehaviour : MonoBehaviour,IPointerDownHandler {

	private bool switchToGame = false;

	public void OnPointerDown(PointerEventData eventData){
		// Only sets a flag, and Update performs the screen switch on its next frame.
		switchToGame = true;
	}

	void Update() {
		if (switchToGame == true) {
			switchToGame = false;
			if (LevelLineupManager.GetSelected().IsMultiplayer() == true) {
				UIManager.SwitchScreen(GameScreenType.MultiplayerGame);
			} else {
				UIManager.SwitchScreen(GameScreenType.Game);
			}
		}
	}
}
