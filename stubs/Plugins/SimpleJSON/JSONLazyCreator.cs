// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// placeholder returned for a child that does not exist yet.
namespace SimpleJSON {
    /// <summary>
    /// Stands for a missing child. It reads as null (Value null, equal to null, Count 0). Writing
    /// into it creates the child for real: a keyed write makes a JSONClass, an indexed write a
    /// JSONArray, and that node is added to the parent under the remembered key (or appended when
    /// there is none). A lazy creator nested in another creates its parent the same way.
    /// </summary>
    public class JSONLazyCreator : JSONNode {
        private JSONNode m_Node;
        private string m_Key;
        private JSONNode m_Created;

        public JSONLazyCreator(JSONNode aNode) {
            m_Node = aNode;
        }
        public JSONLazyCreator(JSONNode aNode, string aKey) {
            m_Node = aNode;
            m_Key = aKey;
        }

        private JSONNode Create(JSONNode aNewNode) {
            if (ReferenceEquals(m_Created, null)) {
                m_Created = aNewNode;
                m_Node.Add(m_Key, m_Created);
            }
            return m_Created;
        }

        public override JSONNode this[int aIndex] {
            get {
                if (!ReferenceEquals(m_Created, null))
                    return m_Created[aIndex];
                return new JSONLazyCreator(this);
            }
            set { Create(new JSONArray())[aIndex] = value; }
        }
        public override JSONNode this[string aKey] {
            get {
                if (!ReferenceEquals(m_Created, null))
                    return m_Created[aKey];
                return new JSONLazyCreator(this, aKey);
            }
            set { Create(new JSONClass())[aKey] = value; }
        }

        public override string Value {
            get { return null; }
            set { }
        }
        public override void Add(string aKey, JSONNode aItem) {
            // A keyless add appends, so it makes an array; a keyed add makes an object.
            JSONNode created = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
            Create(created).Add(aKey, aItem);
        }
    }
}
