/*
 * Animates a camera rig made of three nested transforms (a Y pivot, an X pivot and a Z zoom child)
 * to a stored pose using one DOTween sequence at a time. Each new move kills the sequence still
 * running, so the transforms never have two tweens pulling them. A move to a non-default pose
 * switches off the drag-orbit component while it plays, and on completion leaves that component on
 * only for a default pose. The test helpers copy the current pose into two spare transforms and a
 * zoom value, so it can be replayed or logged.
 */
using DG.Tweening;
using UnityEngine;

public class BikeDisplayGarageCameraBehaviour : MonoBehaviour
{
    [Range(0f, 2f)]
    public float animationSpeed = 0.3f;

    [SerializeField]
    private Transform _testStateCameraTransformX;

    [SerializeField]
    private Transform _testStateCameraTransformY;

    [SerializeField]
    private Transform _bikeCameraY;
    [SerializeField]
    private Transform _bikeCameraX;
    [SerializeField]
    private Transform _bikeCameraZ;
    [SerializeField]
    private GarageCameraBehaviour _garageCameraBehaviour;

    /// <summary>
    /// The only running tween; SetCameraPosition and StopAnimation kill it before anything else
    /// drives the rig.
    /// </summary>
    private Sequence _sequence;
    /// <summary>
    /// Zero until SetCurrPosForTest stores the zoom child's local z.
    /// </summary>
    private float _testZoom;

    public void TestCameraAnim()
    {
        Utils.Log("TEstttt anim", Utils.LogType.DEBUG);
        // The three-argument overload turns the pivots and zooms but moves no positions, so the
        // captured test positions are not replayed.
        SetCameraPosition(_testStateCameraTransformX.rotation.eulerAngles, _testStateCameraTransformY.rotation.eulerAngles, _testZoom);
    }
    /// <summary>
    /// Logs the rig's current positions, world rotations and zoom, the same five values a CameraPos
    /// carries.
    /// </summary>
    public void ShowInfoToSave()
    {
        Utils.Log("Save this if needed ----", Utils.LogType.DEBUG);
        Utils.Log("X = " + _bikeCameraX.localPosition, Utils.LogType.DEBUG);
        Utils.Log("Y = " + _bikeCameraY.localPosition, Utils.LogType.DEBUG);
        Utils.Log("Rotation X = " + _bikeCameraX.rotation.eulerAngles, Utils.LogType.DEBUG);
        Utils.Log("Rotation Y = " + _bikeCameraY.rotation.eulerAngles, Utils.LogType.DEBUG);
        Utils.Log("Zoom = " + _bikeCameraZ.localPosition.z, Utils.LogType.DEBUG);
        Utils.Log("---", Utils.LogType.DEBUG);
    }

    public void SetCurrPosForTest()
    {
        _testStateCameraTransformX.localPosition = _bikeCameraX.localPosition;
        _testStateCameraTransformX.localRotation = _bikeCameraX.localRotation;
        _testStateCameraTransformY.localPosition = _bikeCameraY.localPosition;
        _testStateCameraTransformY.localRotation = _bikeCameraY.localRotation;
        _testZoom = _bikeCameraZ.localPosition.z;
    }

    public void SetCameraPosition(CameraPos cameraPos, bool isDefault)
    {
        if (_sequence != null)
        {
            // Kill stops the tweens where they are and does not run their OnComplete, so the next
            // sequence starts from the mid-tween pose.
            _sequence.Kill();
        }

        _sequence = DOTween.Sequence();

        // Drag input is switched off so the user cannot fight the tween; a default move leaves the
        // enabled state alone until it completes.
        if (!isDefault)
        {
            _garageCameraBehaviour.SetEnabled(false);
        }


        // Append then Join makes all five tweens start together and each last animationSpeed
        // seconds, so with 0.3 the whole move ends after 0.3 s.
        _sequence.Append(_bikeCameraY.DOLocalMove(cameraPos.PosY, animationSpeed));
        _sequence.Join(_bikeCameraX.DOLocalMove(cameraPos.PosX, animationSpeed));

        _sequence.Join(_bikeCameraY.DORotate(cameraPos.PosYRotation, animationSpeed));
        _sequence.Join(_bikeCameraX.DORotate(cameraPos.PosXRotation, animationSpeed));

        _sequence.Join(_bikeCameraZ.DOLocalMoveZ(cameraPos.Zoom, animationSpeed));

        _sequence.OnComplete
            (() =>
            {
                // The callback runs after the tween, so the reference is checked again before use.
                if(_garageCameraBehaviour != null)
                {
                    _garageCameraBehaviour.SetEnabled(isDefault);
                }
            }
            );

    }
    /// <summary>
    /// Rotates the two pivots and sets zoom only; it has no completion callback, so the drag
    /// component's enabled state is not touched.
    /// </summary>
    public void SetCameraPosition(Vector3 X, Vector3 Y, float zoom)
    {
        if (_sequence != null)
        {
            _sequence.Kill();
        }

        _sequence = DOTween.Sequence();
        _sequence.Append(_bikeCameraY.DORotate(Y, animationSpeed));
        _sequence.Join(_bikeCameraX.DORotate(X, animationSpeed));
        _sequence.Join(_bikeCameraZ.DOLocalMoveZ(zoom, animationSpeed));
    }
    private void HandleAnimationFinished()
    {
    }

    private void HandleAnimationStarted()
    {
    }

    /// <summary>
    /// GarageCameraBehaviour calls this each frame it turns the rig, so touch input cancels a
    /// running move.
    /// </summary>
    public void StopAnimation()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
        }
    }

    private void OnDisable()
    {
        StopAnimation();
        HandleAnimationFinished();
    }
}
