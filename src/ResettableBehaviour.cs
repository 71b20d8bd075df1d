using UnityEngine;

/// <summary>
/// A level object that a restart puts back as it was when it woke, the way SwingBehaviour does:
/// Awake records the local pose and active state of it and every child, and which renderers and
/// colliders are shown; Reset restores them and stops every body below it.
/// </summary>
public class ResettableBehaviour : MonoBehaviour
{
    private struct Part
    {
        public Transform Transform;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Scale;
        public bool Active;
    }

    private Part[] _parts;
    private Renderer[] _renderers;
    private bool[] _rendererShown;
    private Collider2D[] _colliders;
    private bool[] _colliderShown;

    public void Awake()
    {
        var transforms = GetComponentsInChildren<Transform>(true);
        _parts = new Part[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            var t = transforms[i];
            _parts[i] = new Part { Transform = t, Position = t.localPosition, Rotation = t.localRotation, Scale = t.localScale, Active = t.gameObject.activeSelf };
        }

        _renderers = GetComponentsInChildren<Renderer>(true);
        _rendererShown = new bool[_renderers.Length];
        for (int i = 0; i < _renderers.Length; i++)
            _rendererShown[i] = _renderers[i].enabled;

        _colliders = GetComponentsInChildren<Collider2D>(true);
        _colliderShown = new bool[_colliders.Length];
        for (int i = 0; i < _colliders.Length; i++)
            _colliderShown[i] = _colliders[i].enabled;
    }

    public void Reset()
    {
        // Parts destroyed since Awake are gone for good and are skipped.
        foreach (var part in _parts)
        {
            if (part.Transform == null)
                continue;
            part.Transform.localPosition = part.Position;
            part.Transform.localRotation = part.Rotation;
            part.Transform.localScale = part.Scale;
            part.Transform.gameObject.SetActive(part.Active);
        }

        for (int i = 0; i < _renderers.Length; i++)
            if (_renderers[i] != null)
                _renderers[i].enabled = _rendererShown[i];

        for (int i = 0; i < _colliders.Length; i++)
            if (_colliders[i] != null)
                _colliders[i].enabled = _colliderShown[i];

        foreach (var body in GetComponentsInChildren<Rigidbody2D>(true))
        {
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
        }
    }
}
