/*
 * Turns the garage camera rig by dragging, with inertia after release. Pointer events record
 * whether a pointer is down and the latest drag delta. Update turns the Y pivot around world up
 * for horizontal movement and the X pivot around its own right axis for vertical movement. It runs
 * only after SetEnabled(true), which the sibling BikeDisplayGarageCameraBehaviour controls, and
 * kills that component's tween on any frame it turns the rig.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GarageCameraBehaviour :MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public Transform cameraY;
    public Transform cameraX;
    public Vector2 delta;
    [Range(0f, 1f)]
    public float sensitivity = 0.3f;
    /// <summary>
    /// Degrees to turn this frame: x is pitch, y is yaw.
    /// </summary>
    Vector2 slide;
    float checkX;
    /// <summary>
    /// Pitch must stay in [0, 90); Unity reports localEulerAngles in 0..360, so tilting below 0
    /// reads near 360 and is refused.
    /// </summary>
    float upperThreshold = 90;
    float lowerThreshold = 0f;
    [Range(0f, 1f)]
    public float inertiaReduction = 0.99f;
    [SerializeField]
    Vector2 inertiaCutoffThreshold = Vector2.one;
    bool isDragging;
    bool dragged;
    private BikeDisplayGarageCameraBehaviour bikeDisplayGarageCameraBehaviour;
    private void Awake()
    {
        // Both components must sit on the same GameObject, or Update fails when it stops the
        // tween.
        bikeDisplayGarageCameraBehaviour = GetComponent<BikeDisplayGarageCameraBehaviour>();
    }
    private bool _isEnabled = false;
    public void SetEnabled(bool value)
    {
        _isEnabled = value;
    }

    void Update()
    {
        if (!_isEnabled) { return; }
        // A held pointer that has not moved since the last frame gets no OnDrag, so it turns nothing.
        if (isDragging && !dragged) delta = Vector2.zero;
        dragged = false;
        if (isDragging || delta != Vector2.zero)
        {
            bikeDisplayGarageCameraBehaviour.StopAnimation();
            // Example: delta (10, 0) with sensitivity 0.3 turns the rig 3 degrees of yaw; vertical
            // drag is inverted for pitch.
            slide.y = delta.x * sensitivity;
            slide.x = -(delta.y * sensitivity);
            cameraY.Rotate(Vector3.up, slide.y, Space.World);
            checkX = cameraX.localEulerAngles.x + slide.x;

            // A step that would leave the range is dropped whole, not clamped: at 89 a +2 step
            // stays at 89.
            if (checkX >= lowerThreshold && checkX < upperThreshold)
                cameraX.Rotate(Vector3.right, slide.x, Space.Self);


            if(!isDragging)
            {
                // Decay runs once per frame. With 0.99 a delta of 20 takes about 298 frames to
                // drop below a cutoff of 1.
                delta *= inertiaReduction;
                // Inertia stops only when both axes fall under their cutoffs.
                if (Mathf.Abs(delta.x) < inertiaCutoffThreshold.x && Mathf.Abs(delta.y) < inertiaCutoffThreshold.y)
                {
                    delta = Vector2.zero;
                }
            }
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        isDragging = false;
    }

    public void OnPointerDown(PointerEventData data)
    {
        isDragging = true;
    }

    public void OnDrag(PointerEventData data)
    {
        // Each drag event overwrites the delta; moves are not summed within a frame.
        delta = data.delta;
        dragged = true;
    }
}
