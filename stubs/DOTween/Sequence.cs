// A plain stand-in for the DOTween tween library: tweens played one after another or together.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
        private float _lastStart;

        internal Sequence()
        {
            DOTweenRunner.Add(this);
        }

        /// <summary>Starts the tween when everything added so far has ended.</summary>
        public Sequence Append(Tween tween)
        {
            return Insert(Duration, tween);
        }

        /// <summary>Starts the tween together with the one added last.</summary>
        public Sequence Join(Tween tween)
        {
            return Insert(_lastStart, tween);
        }

        private Sequence Insert(float start, Tween tween)
        {
            tween.owner = this;
            _lastStart = start;
            _items.Add(new KeyValuePair<float, Tween>(start, tween));
            if (start + tween.Duration > Duration) Duration = start + tween.Duration;
            return this;
        }

        internal override void Goto(float time)
        {
            foreach (var item in _items)
            {
                if (time >= item.Key) item.Value.Run(time - item.Key);
            }
        }
    }
}
