/*
 * Forwards animation-end calls, with or without a state name, to C# event subscribers; each event
 * is raised only when it has subscribers.
 */
using System;
using UnityEngine;

public class AnimatorEventHandler : MonoBehaviour
{
    public event Action Finished;

    public void AnimationFinished()
    {
        if (Finished != null)
        {
            Finished();
        }
    }

    public event Action<string> FinishedWithStateName;

    public void AnimationWithStateFinished(string state)
    {
        if (FinishedWithStateName != null)
        {
            FinishedWithStateName(state);
        }
    }
}
