// A stand-in for the SimpleJSON library, written from its callers: the parser.
using System;
using System.Globalization;
using System.Text;

namespace jalnemex.SimpleJSON
{
    /// <summary>
    /// This parser is strict: malformed text throws a FormatException giving the position.
    /// SimpleJSON's own parser is lenient and accepts much of what this one rejects, such as
    /// unquoted values.
    /// </summary>
    public static class JSON
    {
        /// <summary>Parses JSON text; empty text gives null, malformed text throws a FormatException.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            int pos = 0;
            JSONNode node = ReadValue(text, ref pos);
            SkipSpace(text, ref pos);
            if (pos < text.Length) throw Error(text, pos);
            return node;
        }

        private static JSONNode ReadValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length) throw Error(s, pos);
            char c = s[pos];
            if (c == '{') return ReadObject(s, ref pos);
            if (c == '[') return ReadArray(s, ref pos);
            if (c == '"') return new JSONData(ReadString(s, ref pos));
            if (Literal(s, ref pos, "true")) return new JSONData("true", JSONKind.Bool);
            if (Literal(s, ref pos, "false")) return new JSONData("false", JSONKind.Bool);
            if (Literal(s, ref pos, "null")) return new JSONData(null);

            int start = pos;
            while (pos < s.Length && "+-.eE0123456789".IndexOf(s[pos]) >= 0) pos++;
            string number = s.Substring(start, pos - start);
            double unused;
            if (number.Length == 0 || !double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out unused))
                throw Error(s, start);
            return new JSONData(number, JSONKind.Number);
        }

        private static JSONClass ReadObject(string s, ref int pos)
        {
            var obj = new JSONClass();
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"') throw Error(s, pos);
                string key = ReadString(s, ref pos);
                SkipSpace(s, ref pos);
                Expect(s, ref pos, ':');
                obj.Add(key, ReadValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                Expect(s, ref pos, ',');
            }
        }

        private static JSONArray ReadArray(string s, ref int pos)
        {
            var arr = new JSONArray();
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == ']')
            {
                pos++;
                return arr;
            }
            while (true)
            {
                arr.Add(ReadValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                Expect(s, ref pos, ',');
            }
        }

        private static string ReadString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            pos++;
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= s.Length) break;
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            throw Error(s, pos);
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            throw Error(s, pos);
        }

        private static bool Literal(string s, ref int pos, string word)
        {
            if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0) return false;
            pos += word.Length;
            return true;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c) throw Error(s, pos);
            pos++;
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        private static FormatException Error(string s, int pos)
        {
            return new FormatException("JSON: unexpected " + (pos < s.Length ? "'" + s[pos] + "'" : "end") + " at " + pos);
        }
    }
}
