using UnityEngine;

/// <summary>
/// Drives the bike's body from its inputs: right touch accelerates, left touch brakes, the
/// accelerometer leans the bike. The start zone (PSStart) doubles the acceleration. A dead bike
/// takes no input until its reset.
/// </summary>
public class BikeControl : MonoBehaviour
{
    public float InputAccelerometerX;
    public bool InputTouchRight;
    public bool InputTouchLeft;
    public bool useAccelerationStart;

    [SerializeField] private float acceleration = 30f;
    [SerializeField] private float braking = 40f;
    [SerializeField] private float leanTorque = 10f;

    private Rigidbody2D _body;
    private BikeStateData _state;

    void Awake()
    {
        _body = GetComponent<Rigidbody2D>();
        _state = GetComponent<BikeStateData>();
    }

    void Update()
    {
        if (_body == null || (_state != null && _state.dead))
            return;

        Vector2 forward = transform.right;
        if (InputTouchRight)
            _body.AddForce(forward * acceleration * (useAccelerationStart ? 2f : 1f));
        if (InputTouchLeft)
            _body.AddForce(-_body.velocity.normalized * braking);
        _body.AddTorque(-InputAccelerometerX * leanTorque);
    }

    public void Reset()
    {
        InputAccelerometerX = 0f;
        InputTouchRight = false;
        InputTouchLeft = false;
        useAccelerationStart = false;
    }
}
