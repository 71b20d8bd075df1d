// A plain stand-in for the DOTween tween library: the hidden object whose Update advances the tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal class DOTweenRunner : MonoBehaviour
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static DOTweenRunner _instance;

        internal static void Add(Tween tween)
        {
            if (_instance == null)
            {
                Tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenRunner>();
            }
            Tweens.Add(tween);
        }

        /// <summary>Advances each running tween by the frame's scaled time; a tween inside a sequence is left to it.</summary>
        private void Update()
        {
            foreach (Tween tween in Tweens.ToArray())
            {
                if (tween.owner != null || !tween.IsPlaying()) continue;
                tween.elapsed += Time.deltaTime;
                tween.Run(tween.elapsed);
            }
            Tweens.RemoveAll(t => t.owner != null || !t.IsPlaying());
        }

        private void OnDestroy()
        {
            if (_instance == this) _instance = null;
        }
    }
}
