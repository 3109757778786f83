// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// base of every node, with the indexers, conversions, writers and the Parse entry point.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON {
    /// <summary>
    /// Base of every JSON node. The base answers like an empty node: indexers give lazy creators,
    /// Count is 0, writes are ignored and the writers give an empty string.
    /// </summary>
    public class JSONNode {
        public virtual JSONNode this[int aIndex] {
            get { return new JSONLazyCreator(this); }
            set { }
        }
        public virtual JSONNode this[string aKey] {
            get { return new JSONLazyCreator(this, aKey); }
            set { }
        }

        /// <summary>
        /// The node's text. Containers have none and answer an empty string; a missing node and a
        /// JSON null answer null.
        /// </summary>
        public virtual string Value {
            get { return ""; }
            set { }
        }
        public virtual int Count {
            get { return 0; }
        }
        public virtual IEnumerable<JSONNode> Children {
            get { yield break; }
        }

        public virtual void Add(string aKey, JSONNode aItem) {
        }
        public virtual JSONNode Remove(int aIndex) {
            return null;
        }
        public virtual JSONNode Remove(JSONNode aNode) {
            return aNode;
        }

        /// <summary>
        /// This node as an object, or null when it is not one.
        /// </summary>
        public JSONClass AsObject {
            get { return this as JSONClass; }
        }

        /// <summary>
        /// Reads the child under `aKey` as an integer. A missing child, or text that is not a whole
        /// number (for example "12.5" or "abc"), gives false and 0.
        /// </summary>
        public bool TryGetInt(string aKey, out int aValue) {
            string text = this[aKey].Value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out aValue);
        }

        public override string ToString() {
            return "";
        }
        public virtual string ToString(string aPrefix) {
            return "";
        }
        public virtual string ToJSON(int prefix) {
            return "";
        }
        public virtual void Serialize(System.IO.BinaryWriter aWriter) {
        }

        /// <summary>
        /// Parses JSON text. Objects become JSONClass, arrays JSONArray, strings, numbers, true,
        /// false and null become JSONData. Blank text gives null; malformed text throws
        /// FormatException.
        /// </summary>
        public static JSONNode Parse(string aJSON) {
            return JSONParser.Parse(aJSON);
        }

        public static implicit operator JSONNode(string s) {
            return new JSONData(s);
        }
        public static implicit operator string(JSONNode d) {
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        /// <summary>
        /// A lazy creator (a child that does not exist) compares equal to null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b) {
            if (ReferenceEquals(b, null))
                return ReferenceEquals(a, null) || a is JSONLazyCreator;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) {
            return !(a == b);
        }
        public override bool Equals(object obj) {
            return ReferenceEquals(this, obj);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Quotes and escapes text for JSON output, e.g. a"b becomes "a\"b".
        /// </summary>
        internal static string Quote(string aText) {
            StringBuilder result = new StringBuilder(aText.Length + 2);
            result.Append('"');
            foreach (char c in aText) {
                switch (c) {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            result.Append(c);
                        break;
                }
            }
            result.Append('"');
            return result.ToString();
        }
    }
}
