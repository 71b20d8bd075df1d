/*
 * Keeps the attached toggle's checked state in line with GameManager.DevelopmentMode by checking
 * it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevToggleBehaviour : MonoBehaviour {

  private Toggle toggle;

  private void Awake() {
    this.toggle = GetComponent<Toggle>();
  }

  private void Update() {
    if (GameManager.DevelopmentMode != toggle.isOn) {
      toggle.isOn = GameManager.DevelopmentMode;
    }
  }
}
