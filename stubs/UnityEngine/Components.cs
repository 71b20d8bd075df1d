// Part of the plain Unity stand-in: engine components that keep their state and do no rendering, physics or audio.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.LiveObjects())
                    if (go.tag == "MainCamera")
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }
    }

    // Bounds come from a one-unit local box carried through the transform.
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool _ownMaterial;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Bounds bounds => Engine.WorldBounds(transform, new Bounds(Vector3.zero, Vector3.one));
        public Material sharedMaterial { get => m_Material; set { m_Material = value; _ownMaterial = false; } }
        // Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_ownMaterial) { m_Material = m_Material != null ? new Material(m_Material) : new Material(); _ownMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; _ownMaterial = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        /// <summary>
        /// Unity's mesh getter gives the filter its own copy of the shared mesh on first read, but
        /// here both properties return the same mesh.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, whereas in Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Bounds m_LocalBounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Bounds localBounds { get => m_LocalBounds; set => m_LocalBounds = value; }
        public Bounds bounds => Engine.WorldBounds(transform, m_LocalBounds);
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] bool m_Simulated = true;
        /// <summary>
        /// The velocity is only stored and nothing moves the transform, whereas Unity's physics
        /// step moves the body by its velocity.
        /// </summary>
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        // No physics world: a force acts on a unit mass for one physics step.
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime * Mathf.Rad2Deg;
    }

    // What a collision message carries; the host fills it when it sends OnCollisionEnter2D and the like.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
    }

    public static class Physics2D
    {
        // No physics world: a ray finds no hit.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) => default;
        /// <summary>
        /// This does nothing, whereas in Unity it stops the two colliders from colliding.
        /// </summary>
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] float m_StartSize = 1f, m_StartSpeed = 5f, m_StartLifetime = 5f, m_StartRotation;
        [SerializeField] float m_RateOverDistance;
        [SerializeField] bool m_SizeOverLifetimeEnabled;
        bool _playing;

        public bool isPlaying => _playing;
        /// <summary>
        /// isPlaying stays true until Stop or Simulate, whereas Unity's turns false once a
        /// non-looping system has finished.
        /// </summary>
        public void Play(bool withChildren = true) { _playing = true; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop(bool withChildren = true) { _playing = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        public void Clear(bool withChildren = true) { }
        // Fast-forwards (no particles here) and leaves the system paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            _playing = false;
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart));
        }
        void ForChildren(Action<ParticleSystem> a)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public Color startColor { get => _ps.m_StartColor; set => _ps.m_StartColor = value; }
            public float startSizeMultiplier { get => _ps.m_StartSize; set => _ps.m_StartSize = value; }
            public float startSpeedMultiplier { get => _ps.m_StartSpeed; set => _ps.m_StartSpeed = value; }
            public float startLifetimeMultiplier { get => _ps.m_StartLifetime; set => _ps.m_StartLifetime = value; }
            public float startRotationMultiplier { get => _ps.m_StartRotation; set => _ps.m_StartRotation = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _ps;
            internal EmissionModule(ParticleSystem ps) { _ps = ps; }
            public float rateOverDistance { get => _ps.m_RateOverDistance; set => _ps.m_RateOverDistance = value; }
        }

        public struct SizeOverLifetimeModule
        {
            readonly ParticleSystem _ps;
            internal SizeOverLifetimeModule(ParticleSystem ps) { _ps = ps; }
            public bool enabled { get => _ps.m_SizeOverLifetimeEnabled; set => _ps.m_SizeOverLifetimeEnabled = value; }
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // No clips: every state lasts m_StateLength seconds and its normalizedTime counts lengths since
    // it started (Play, Rebind, or the object becoming active, which restarts the default state).
    public class Animator : Behaviour
    {
        [SerializeField] float m_StateLength = 1f;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        float _startScaled, _startUnscaled;

        public AnimatorUpdateMode updateMode { get => m_UpdateMode; set => m_UpdateMode = value; }

        /// <summary>
        /// stateName and layer are ignored, so every call restarts the one timed state, whereas
        /// Unity plays the named state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            float offset = (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * m_StateLength;
            _startScaled = Time.time - offset;
            _startUnscaled = Time.unscaledTime - offset;
        }

        public void Rebind() => Play(null);
        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // AnimatePhysics counts scaled time just like Normal, whereas Unity advances such an
            // animator in the physics step.
            float elapsed = m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime - _startUnscaled : Time.time - _startScaled;
            return new AnimatorStateInfo { normalizedTime = m_StateLength > 0f ? elapsed / m_StateLength : 0f };
        }
    }
}
