// A stand-in for the SimpleJSON library, written from its callers: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace jalnemex.SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override int Count { get { return _list.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return _list.ToArray(); } }

        public override void Add(string key, JSONNode item)
        {
            _list.Add(item ?? new JSONData(null));
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                _list[i].Write(sb);
            }
            sb.Append(']');
        }
    }
}
