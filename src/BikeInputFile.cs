using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ghost: plays a recorded ride (BikeInputDevice's recording) back into its bike, one frame of
/// inputs and rotation per frame, from the first frame again after Reset.
/// </summary>
public class BikeInputFile : MonoBehaviour
{
    public int totalFrameCount;
    public List<float> accelerometerX = new List<float>();
    public List<bool> touchRight = new List<bool>();
    public List<bool> touchLeft = new List<bool>();
    public List<float> bikeRotation = new List<float>();

    private BikeControl _control;
    private int _frame;

    void Awake()
    {
        _control = GetComponent<BikeControl>();
    }

    void Update()
    {
        if (_frame >= totalFrameCount)
            return;

        _control.InputAccelerometerX = accelerometerX[_frame];
        _control.InputTouchRight = touchRight[_frame];
        _control.InputTouchLeft = touchLeft[_frame];
        transform.rotation = Quaternion.Euler(0f, 0f, bikeRotation[_frame]);
        _frame++;
    }

    public void Reset()
    {
        _frame = 0;
    }
}
