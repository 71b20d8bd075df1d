/*
 * Runs a one-shot layout pass on a ScrollRect during the first Update after forceRecalculate is
 * set. The pass repositions the content and turns scrolling off for short content with no
 * scrollbar. It also detaches or reattaches the scrollbar. With auto set, each enable requests a
 * new pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewMoveToTopBehaviour : MonoBehaviour
{
    private ScrollRect scrollView;
    private Scrollbar scrollbar;
    public bool auto = false;
    public bool forceRecalculate = true;

    void Awake()
    {
        scrollView = transform.GetComponent<ScrollRect>();
    }

    void Update()
    {
        if (forceRecalculate)
        {
            Vector2 pos = scrollView.content.anchoredPosition;
            pos.y = -scrollView.content.rect.height / 2;
            scrollView.content.anchoredPosition = pos;
            
            // This check runs before the detach below. A scrollbar detached in this pass therefore
            // leaves scrolling enabled until a later pass sees no scrollbar and short content.
            if(scrollView.verticalScrollbar == null && scrollView.content.rect.height < scrollView.GetComponent<RectTransform>().rect.height)
            {
                scrollView.enabled = false;
            }
            else
            {
                scrollView.enabled = true;
            }

            // For short content the scrollbar is detached, stored and pinned full. A later pass
            // with content at least as tall as the view reattaches it.
            if (scrollView.verticalScrollbar != null && scrollView.content.rect.height < scrollView.GetComponent<RectTransform>().rect.height)
            {
                scrollbar = scrollView.verticalScrollbar;
                scrollView.verticalScrollbar = null;
                scrollbar.value = scrollbar.size = 1;
            }
            else if (scrollView.verticalScrollbar == null && scrollbar != null && scrollView.content.rect.height >= scrollView.GetComponent<RectTransform>().rect.height)
            {
                scrollView.verticalScrollbar = scrollbar;
            }

                forceRecalculate = false;
        }
    }

    private void OnEnable()
    {
        if (auto)
            forceRecalculate = true;
    }
}
