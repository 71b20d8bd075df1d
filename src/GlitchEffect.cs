using UnityEngine;

/// <summary>
/// The crash glitch on the main camera, switched with enabled; drawing it is the engine's work.
/// </summary>
public class GlitchEffect : MonoBehaviour
{
}
