// A plain stand-in for the DOTween tween library: a tween of one value from its start to its end.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;

        /// <summary>begin reads the start value when the tween starts and gives the setter for a 0..1 progress.</summary>
        internal Tweener(float duration, Func<Action<float>> begin)
        {
            Duration = duration;
            _begin = begin;
            DOTweenRunner.Add(this);
        }

        internal override void Goto(float time)
        {
            if (_apply == null) _apply = _begin();
            _apply(Duration > 0 ? Mathf.Clamp01(time / Duration) : 1f);
        }
    }
}
