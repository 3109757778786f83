// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// object node, an ordered set of named children.
using System.Collections.Generic;
using System.Globalization;

namespace SimpleJSON {
    /// <summary>
    /// Named children kept in insertion order. Writing an existing key replaces its value in
    /// place; a new key is appended. Children can also be read by position, e.g. [0] is the first
    /// key written.
    /// </summary>
    public class JSONClass : JSONNode {
        private List<string> m_Keys = new List<string>();
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public JSONClass() {
        }

        public override JSONNode this[string aKey] {
            get {
                JSONNode result;
                if (aKey != null && m_Dict.TryGetValue(aKey, out result))
                    return result;
                return new JSONLazyCreator(this, aKey);
            }
            set { Add(aKey, value); }
        }
        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_Keys.Count)
                    return new JSONLazyCreator(this);
                return m_Dict[m_Keys[aIndex]];
            }
            set {
                // Out-of-range writes append under a generated key.
                if (aIndex < 0 || aIndex >= m_Keys.Count)
                    Add(null, value);
                else
                    m_Dict[m_Keys[aIndex]] = value;
            }
        }
        public override int Count {
            get { return m_Keys.Count; }
        }

        /// <summary>
        /// A null key is replaced by the first unused number, starting from the current count.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem) {
            if (aKey == null) {
                int n = m_Keys.Count;
                while (m_Dict.ContainsKey(n.ToString(CultureInfo.InvariantCulture)))
                    n++;
                aKey = n.ToString(CultureInfo.InvariantCulture);
            }
            if (!m_Dict.ContainsKey(aKey))
                m_Keys.Add(aKey);
            m_Dict[aKey] = aItem;
        }
        public override JSONNode Remove(int aIndex) {
            if (aIndex < 0 || aIndex >= m_Keys.Count)
                return null;
            string key = m_Keys[aIndex];
            JSONNode tmp = m_Dict[key];
            m_Keys.RemoveAt(aIndex);
            m_Dict.Remove(key);
            return tmp;
        }
        public override JSONNode Remove(JSONNode aNode) {
            for (int i = 0; i < m_Keys.Count; i++) {
                if (ReferenceEquals(m_Dict[m_Keys[i]], aNode)) {
                    Remove(i);
                    break;
                }
            }
            return aNode;
        }

        public override IEnumerable<JSONNode> Children {
            get {
                foreach (string key in m_Keys)
                    yield return m_Dict[key];
            }
        }

        public override string ToString() {
            string tmp = "{ ";
            foreach (string key in m_Keys) {
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += Quote(key) + ":" + ChildText(m_Dict[key]);
            }
            tmp += " }";
            return tmp;
        }
        public override string ToString(string aPrefix) {
            string tmp = "{ ";
            foreach (string key in m_Keys) {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                JSONNode child = m_Dict[key];
                tmp += Quote(key) + " : " + (ReferenceEquals(child, null) ? "null" : child.ToString(aPrefix + "   "));
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }
        public override string ToJSON(int prefix) {
            string s = "".PadLeft((prefix + 1) * 2);
            string result = "{ ";
            foreach (string key in m_Keys) {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + s;
                JSONNode child = m_Dict[key];
                result += Quote(key) + ": " + (ReferenceEquals(child, null) ? "null" : child.ToJSON(prefix + 1));
            }
            result += "\n" + s + "}";
            return result;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter) {
            // Layout is the tag byte, the child count, then each key followed by its node.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Keys.Count);
            foreach (string key in m_Keys) {
                aWriter.Write(key);
                JSONNode child = m_Dict[key];
                if (ReferenceEquals(child, null))
                    new JSONData(null).Serialize(aWriter);
                else
                    child.Serialize(aWriter);
            }
        }

        private static string ChildText(JSONNode aChild) {
            return ReferenceEquals(aChild, null) ? "null" : aChild.ToString();
        }
    }
}
