/*
 * Prints to the console the pointer delta of drag events, marked "---", and the Vector2 passed to
 * OnValueChanged, marked "+++".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollViewBehaviour : MonoBehaviour
{
    private ScrollRect scrollRect;

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(BaseEventData ped)
    {
        print("---" + ((PointerEventData)ped).delta);
    }

    public void OnValueChanged(Vector2 vec2)
    {
        print("+++" + vec2);
    }
}
