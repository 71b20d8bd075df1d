// A plain stand-in for the DOTween tween library: the entry point.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float from one value to another, handing each step to the setter.</summary>
        public static Tweener To(Action<float> setter, float from, float to, float duration)
        {
            return new Tweener(duration, () => x => setter(Mathf.Lerp(from, to, x)));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
