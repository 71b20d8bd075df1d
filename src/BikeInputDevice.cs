using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's input: while passInputToControl is set, touches on the right half of the screen
/// accelerate, on the left half brake, and the tilt leans the bike when the accelerometer control
/// is on. Every frame it runs records the inputs the bike got and its rotation, for the ghost.
/// </summary>
public class BikeInputDevice : MonoBehaviour
{
    public bool passInputToControl = true;

    private BikeControl _control;
    private readonly List<float> _accelerometerX = new List<float>();
    private readonly List<bool> _touchRight = new List<bool>();
    private readonly List<bool> _touchLeft = new List<bool>();
    private readonly List<float> _bikeRotation = new List<float>();

    void Awake()
    {
        _control = GetComponent<BikeControl>();
    }

    void Update()
    {
        if (passInputToControl)
        {
            bool right = false;
            bool left = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).position.x > Screen.width / 2f)
                    right = true;
                else
                    left = true;
            }
            _control.InputTouchRight = right;
            _control.InputTouchLeft = left;
            _control.InputAccelerometerX = SettingsManager.data.GetAccelerometer() ? Input.acceleration.x : 0f;
        }

        _accelerometerX.Add(_control.InputAccelerometerX);
        _touchRight.Add(_control.InputTouchRight);
        _touchLeft.Add(_control.InputTouchLeft);
        _bikeRotation.Add(transform.eulerAngles.z);
    }

    public void Reset()
    {
        _accelerometerX.Clear();
        _touchRight.Clear();
        _touchLeft.Clear();
        _bikeRotation.Clear();
    }

    /// <summary>
    /// The recording in BikeInputFile's fields.
    /// </summary>
    public string GetDataJSON()
    {
        return "{\"totalFrameCount\":" + _bikeRotation.Count
            + ",\"accelerometerX\":[" + string.Join(",", _accelerometerX.Select(x => x.ToString(CultureInfo.InvariantCulture))) + "]"
            + ",\"touchRight\":[" + string.Join(",", _touchRight.Select(b => b ? "true" : "false")) + "]"
            + ",\"touchLeft\":[" + string.Join(",", _touchLeft.Select(b => b ? "true" : "false")) + "]"
            + ",\"bikeRotation\":[" + string.Join(",", _bikeRotation.Select(r => r.ToString(CultureInfo.InvariantCulture))) + "]}";
    }
}
