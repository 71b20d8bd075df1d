// A plain stand-in for the DOTween tween library: the Transform shortcuts and tween settings.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Every shortcut here moves linearly from the start value read on the tween's first step to
    /// its end value. DOTween itself applies its default OutQuad ease unless SetEase changes it.
    /// </summary>
    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 start = target.localScale;
                return x => target.localScale = Vector3.Lerp(start, endValue, x);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 start = target.localPosition;
                return x => target.localPosition = Vector3.Lerp(start, endValue, x);
            });
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float start = target.localPosition.z;
                return x =>
                {
                    Vector3 p = target.localPosition;
                    p.z = Mathf.Lerp(start, endValue, x);
                    target.localPosition = p;
                };
            });
        }

        /// <summary>Turns the world rotation to the given Euler angles by the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Quaternion start = target.rotation;
                Quaternion end = Quaternion.Euler(endValue);
                return x => target.rotation = Slerp(start, end, x);
            });
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
                wa = MathF.Sin((1 - t) * angle) / sin;
                wb = MathF.Sin(t * angle) / sin;
            }
            var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float len = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
        }
    }
}
