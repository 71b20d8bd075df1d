using UnityEngine;

/// <summary>
/// On the main camera: follows its target (or the middle of the target and a secondary target)
/// at an offset, keeping its own depth; Reset jumps straight there.
/// </summary>
public class BikeCamera : MonoBehaviour
{
    [SerializeField] private Vector2 offset = new Vector2(3f, 1f);
    [SerializeField] private float smoothing = 5f;

    private Transform _target;
    private Transform _secondaryTarget;

    public void SetTarget(GameObject target)
    {
        _target = target != null ? target.transform : null;
        _secondaryTarget = null;
    }

    public void SetSecondaryTarget(GameObject target)
    {
        _secondaryTarget = target != null ? target.transform : null;
    }

    public void Reset()
    {
        MoveTowardsTarget(1f);
    }

    void LateUpdate()
    {
        MoveTowardsTarget(Mathf.Clamp01(smoothing * Time.deltaTime));
    }

    private void MoveTowardsTarget(float amount)
    {
        if (_target == null)
            return;

        Vector2 focus = _target.position;
        if (_secondaryTarget != null)
            focus = (focus + (Vector2)_secondaryTarget.position) / 2f;

        var goal = focus + offset;
        var position = Vector2.Lerp(transform.position, goal, amount);
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
}
