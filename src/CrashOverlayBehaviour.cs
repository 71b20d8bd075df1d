/*
 * Called by name from animation events, it forwards the integer to AnimationEventTriggered
 * subscribers, and does nothing when there are none.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class CrashOverlayBehaviour : MonoBehaviour 
{
    public event Action<int> AnimationEventTriggered;

    [UsedImplicitly]
    public void EnableGlitch(int fxStatuss)
    {
        AnimationEventTriggered?.Invoke(fxStatuss);
    }
}
