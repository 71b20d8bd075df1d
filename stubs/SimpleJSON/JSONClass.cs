// A stand-in for the SimpleJSON library, written from its callers: a JSON object, keys in insertion order.
using System.Collections.Generic;
using System.Text;

namespace jalnemex.SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, JSONNode> _items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return _items.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
            }
            set { Add(key, value); }
        }

        public override int Count { get { return _keys.Count; } }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (string key in _keys.ToArray()) yield return _items[key];
            }
        }

        /// <summary>
        /// A null key throws here. SimpleJSON's JSONClass.Add files a null or empty key under a
        /// fresh GUID instead.
        /// </summary>
        public override void Add(string key, JSONNode item)
        {
            if (!_items.ContainsKey(key)) _keys.Add(key);
            _items[key] = item ?? new JSONData(null);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < _keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JSONData.WriteString(sb, _keys[i]);
                sb.Append(':');
                _items[_keys[i]].Write(sb);
            }
            sb.Append('}');
        }
    }
}
