// A stand-in for the SimpleJSON library, written from its callers: the node every JSON value is.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace jalnemex.SimpleJSON
{
    public abstract class JSONNode
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public virtual JSONNode this[string key] { get { return null; } set { } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        /// <summary>Adds under a key (an object) or at the end (an array, or a null key).</summary>
        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) { Add(null, item); }

        public IEnumerator<JSONNode> GetEnumerator() { return Childs.GetEnumerator(); }

        public double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0; }
        }
        public float AsFloat
        {
            get { return (float)AsDouble; }
            set { SetNumber(value.ToString("R", Inv), !float.IsNaN(value) && !float.IsInfinity(value)); }
        }
        public int AsInt
        {
            get { int v; return int.TryParse(Value, NumberStyles.Integer, Inv, out v) ? v : (int)AsDouble; }
            set { SetData(value.ToString(Inv), JSONKind.Number); }
        }
        public bool AsBool
        {
            // Here text other than true or false counts as true only as a nonzero number;
            // SimpleJSON takes any non-empty text as true.
            get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0; }
            set { SetData(value ? "true" : "false", JSONKind.Bool); }
        }
        public JSONArray AsArray { get { return this as JSONArray; } }

        private void SetNumber(string text, bool finite)
        {
            // JSON has no NaN or infinity: those are kept as strings, which AsDouble reads back.
            SetData(text, finite ? JSONKind.Number : JSONKind.String);
        }

        internal virtual void SetData(string text, JSONKind kind) { }
        internal virtual bool IsNull { get { return false; } }
        internal abstract void Write(StringBuilder sb);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        /// <summary>A missing key (and a JSON null) equals null.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            JSONNode nb = b as JSONNode;
            return (a is null || a.IsNull) && (b is null || (nb is not null && nb.IsNull));
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }

    internal enum JSONKind { String, Number, Bool, Null }

    /// <summary>
    /// What a missing key or index gives: equal to null until something is assigned through it,
    /// then it adds the new value to its parent and stands for it.
    /// </summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode _parent;
        private readonly string _key;
        private JSONNode _made;

        internal JSONLazyCreator(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        private JSONNode Make(JSONNode node)
        {
            if (_made == null)
            {
                _made = node;
                _parent.Add(_key, node);
            }
            return _made;
        }

        public override JSONNode this[string key]
        {
            get { return _made != null ? _made[key] : new JSONLazyCreator(this, key); }
            set { Make(new JSONClass())[key] = value; }
        }
        public override string Value { get { return _made != null ? _made.Value : ""; } }
        public override int Count { get { return _made != null ? _made.Count : 0; } }
        public override IEnumerable<JSONNode> Childs { get { return _made != null ? _made.Childs : base.Childs; } }

        public override void Add(string key, JSONNode item)
        {
            Make(new JSONClass()).Add(key, item);
        }

        internal override void SetData(string text, JSONKind kind)
        {
            if (_made != null) _made.SetData(text, kind);
            else Make(new JSONData(text, kind));
        }

        internal override bool IsNull { get { return _made == null || _made.IsNull; } }

        internal override void Write(StringBuilder sb)
        {
            if (_made != null) _made.Write(sb);
            else sb.Append("null");
        }
    }
}
