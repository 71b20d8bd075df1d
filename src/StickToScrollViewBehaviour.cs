/*
 * Keeps a UI element moving with a scroll view's content while some achievement is done and none
 * is claimed, and hides it once the content scrolls past a threshold either way.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StickToScrollViewBehaviour : MonoBehaviour
{
    private float _state = 0;

    public LoopVerticalScrollRect ScrollView;

    public float DisableAtScrollOffset = 40f;

    private Vector2 _offset;
    private Vector2 _scrollOffset;
    private int _growDirection = 1;

    void Awake()
    {
        AchievementRecord[] records = AchievementLineupManager.data.GetAchievements();
        // The element never shows if any achievement is claimed or none is done.
        if (records.Any(a => a.Claimed == true) ||
            !records.Any(a => a.Done == true))
        {
            gameObject.SetActive(false);
            return;
        }
        _offset = GetComponent<RectTransform>().anchoredPosition;
    }

    void Update()
    {
        Vector2 scrollOffset = ScrollView.content.anchoredPosition;
        if(Math.Abs(scrollOffset.y) > DisableAtScrollOffset)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The element moves by the content's offset from its starting position; for example,
            // start (10, 5) plus content offset (0, -25) gives (10, -20).
            GetComponent<RectTransform>().anchoredPosition = scrollOffset + _offset;
        }
    }
}
