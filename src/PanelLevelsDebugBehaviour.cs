/*
 * Shows a debug list of levels as buttons cloned from a hidden prototype, and loads the level the
 * user picks. Awake finds the child objects, hooks up the close button and hides the prototype, so
 * it must run before OnEnable builds anything. Each time the panel is enabled after Startup has
 * initialized, the level dictionary is fetched again, and the buttons are rebuilt only if the
 * joined keys have changed. Each button stores its level name, and clicking it sends that name
 * back for lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelLevelsDebugBehaviour : MonoBehaviour {
  /// <summary>
  /// Layout panel for the level buttons.
  /// </summary>
  private Transform layoutPanel;

  /// <summary>
  /// Prototype button.
  /// </summary>
  private GameObject protoButton;

  /// <summary>
  /// Generated dictionary of levels.
  /// </summary>
  private Dictionary<string, LevelRecord> levels = new Dictionary<string, LevelRecord>();
  /// <summary>
  /// Hash for if list updated, redraw it.
  /// </summary>
  private string lastHash = string.Empty;

  private void Awake() {
    transform.Find("Scroll/Content/ButtonStory").GetComponent<UIButtonSimpleDelegate>().buttonDelegate = ClickOnTogglePanels;
    layoutPanel = transform.Find("Scroll/Content/Panel");
    protoButton = transform.Find("ProtoButton").gameObject;
    protoButton.SetActive(false);
  }

  private void OnEnable() {
    if (Startup.Initialized) {
      levels = LevelData.Instance.GetLevels();
      // Keys are joined in enumeration order, so keys "a" and "b" give "ab"; the same keys in the
      // same order skip the rebuild.
      var hash = string.Empty;
      foreach (var i in levels) {
        hash += i.Key;
      }
      if (hash != lastHash) {
        lastHash = hash;
        foreach (Transform child in layoutPanel) {
          GameObject.Destroy(child.gameObject);
        }
        foreach (var kp in levels) {
          GameObject instance = Object.Instantiate(protoButton);
          instance.transform.SetParent(layoutPanel);
          instance.SetActive(true);
          instance.name = "lvl-" + kp;
          // These are reset after reparenting so every clone lands in the layout at normal size.
          instance.transform.localScale = Vector3.one;
          instance.transform.localPosition = Vector3.zero;
          instance.transform.Find("Text").GetComponent<Text>().text = kp.Value.DisplayName;
          instance.GetComponent<UIClickKeyDelegate>().Clicked = ClickOnLevelButton;
          instance.GetComponent<UIClickKeyDelegate>().key = kp.Value.Name;
        }
      }
    }
  }

  public void ClickOnTogglePanels() {
    gameObject.SetActive(false);
  }

  public void ClickOnLevelButton(string key) {
    Utils.Log("panelLevelsBehaviour ClickOnLevelButton " + key);
    DebugBehaviour.Minimize();
    // A key that is not in the dictionary does nothing beyond the log and the minimize.
    var record = levels.ContainsKey(key) ? levels[key] : null;
    if (record != null) {
      LevelLineupManager.SetSelectedLevel(record);
      UIManager.SwitchScreen(GameScreenType.PreGame);

      LevelManager.LoadLevel(record);

      SoundManager.Play("Play");
    }
  }

}
