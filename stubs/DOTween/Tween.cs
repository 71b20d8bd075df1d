// A plain stand-in for the DOTween tween library: what every tween shares.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float elapsed;
        internal bool killed;
        internal bool completed;
        internal Sequence owner;
        internal Action onComplete;

        public float Duration { get; protected set; }

        /// <summary>Moves the tween to a time since its start (0..Duration).</summary>
        internal abstract void Goto(float time);

        /// <summary>Moves to the time, and completes once at the end (OnComplete called once).</summary>
        internal void Run(float time)
        {
            if (killed || completed) return;
            Goto(Mathf.Min(time, Duration));
            if (time < Duration) return;
            completed = true;
            if (onComplete != null) onComplete();
        }

        /// <summary>Stops the tween where it is, or first at its end when complete is true.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Run(Duration);
            killed = true;
        }

        public bool IsPlaying()
        {
            return !killed && !completed;
        }
    }
}
