/*
 * Holds a JSON array as an ordered list of child nodes. Out-of-range reads return a lazy creator
 * tied to this array instead of throwing, and out-of-range or string-key writes append. Three text
 * renderers differ only in indenting, and Serialize writes a binary form that recurses into each
 * child.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

namespace SimpleJSON {
    public class JSONArray : JSONNode, IEnumerable {
        private List<JSONNode> m_List = new List<JSONNode>();
        public JSONArray() {
        }
        /// <summary>
        /// Writing to an index outside 0..Count-1 appends, so on a two-item array both this[-1] and
        /// this[9] put the new item at index 2.
        /// </summary>
        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }
        /// <summary>
        /// The key is ignored because arrays have no named members, so reading gives a lazy creator
        /// and writing appends.
        /// </summary>
        public override JSONNode this[string aKey] {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }
        public override int Count {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem) {
            m_List.Add(aItem);
        }
        public override JSONNode Remove(int aIndex) {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }
        public override JSONNode Remove(JSONNode aNode) {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Children {
            get {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator() {
            foreach (JSONNode N in m_List)
                yield return N;
        }


        public override string ToString() {
            string tmp = "[ ";
            foreach (JSONNode N in m_List) {
                // The opening "[ " is two characters long, so any longer string means an item is
                // already written and a separator is needed.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }
        public override string ToString(string aPrefix) {
            string tmp = "[ ";
            foreach (JSONNode N in m_List) {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }
        public override string ToJSON(int prefix) {
            // Items indent two spaces per level, so prefix 0 gives 2 spaces and prefix 1 gives 4;
            // the closing bracket uses the same indent as the items.
            string s = "".PadLeft((prefix + 1) * 2);
            string result = "[ ";
            foreach (JSONNode N in m_List) {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + s;
                result += N.ToJSON(prefix + 1);
            }
            result += "\n" + s + "]";
            return result;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter) {
            // The layout is the Array tag byte, then the item count as a 4-byte int, then each
            // child's serialized form in order.
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++) {
                m_List[i].Serialize(aWriter);
            }
        }
    }
}
