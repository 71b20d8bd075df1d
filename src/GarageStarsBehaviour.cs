/*
 * Shows the player's star total from DataManager.Stars, refreshing it on Awake and again each time
 * the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageStarsBehaviour : MonoBehaviour {
    private Transform _starBasePanel;
    private Transform _starPanel;
    private Text _starCount;

    void Init() {

    }

    void Awake()
    {
        _starBasePanel = transform.Find("StarsBasePanel");
        _starPanel = _starBasePanel.Find("StarsPanel");
        _starCount = _starPanel.Find("StarsCount").GetComponent<Text>();

        SetStars();
      
    }

    private void OnEnable()
    {
        SetStars();
    }
    /// <summary>
    /// Repeats the child lookup when the text reference is missing, then writes the current star
    /// count.
    /// </summary>
    private void SetStars()
    {
        if (_starCount == null)
        {
            Awake();
        }

        _starCount.text = DataManager.Stars.ToString();

    }
}
