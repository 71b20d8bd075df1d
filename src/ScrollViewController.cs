using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises scrollDelegate with true when the user starts dragging the scroll view, false when the
/// drag ends.
/// </summary>
public class ScrollViewController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Action<bool> scrollDelegate;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollDelegate != null)
        {
            scrollDelegate(true);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollDelegate != null)
        {
            scrollDelegate(false);
        }
    }
}
