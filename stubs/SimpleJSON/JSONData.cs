// A stand-in for the SimpleJSON library, written from its callers: a string, number, bool or null value.
using System.Text;

namespace jalnemex.SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string _value;
        private JSONKind _kind;

        public JSONData(string value) : this(value, JSONKind.String) { }

        internal JSONData(string value, JSONKind kind)
        {
            SetData(value, kind);
        }

        public override string Value { get { return _value ?? ""; } }

        internal override void SetData(string text, JSONKind kind)
        {
            _value = text;
            _kind = text == null ? JSONKind.Null : kind;
        }

        internal override bool IsNull { get { return _kind == JSONKind.Null; } }

        /// <summary>
        /// Numbers and bools are written bare here. The older SimpleJSON's JSONData writes every
        /// value as a quoted string.
        /// </summary>
        internal override void Write(StringBuilder sb)
        {
            if (_kind == JSONKind.Null) sb.Append("null");
            else if (_kind != JSONKind.String) sb.Append(_value);
            else WriteString(sb, _value);
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
