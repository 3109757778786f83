// Stand-in for the I2 Localization plug-in's own copy of SimpleJSON (namespace I2.Loc.SimpleJSON).
// The app only parses text and reads string members, so this copy wraps the SimpleJSON library's
// parser instead of holding a second one.
namespace I2.Loc.SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Parses JSON text; blank text gives null and malformed text throws FormatException.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            var node = global::SimpleJSON.JSONNode.Parse(aJSON);
            return ReferenceEquals(node, null) ? null : new JSONNode(node);
        }
    }

    /// <summary>
    /// A parsed node. A missing child reads as null text.
    /// </summary>
    public class JSONNode
    {
        private readonly global::SimpleJSON.JSONNode _node;

        internal JSONNode(global::SimpleJSON.JSONNode node)
        {
            _node = node;
        }

        public JSONNode this[string aKey]
        {
            get { return new JSONNode(_node[aKey]); }
        }

        public override string ToString()
        {
            return _node.ToString();
        }

        public static implicit operator string(JSONNode d)
        {
            return ReferenceEquals(d, null) ? null : d._node.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, null) || a._node == null;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
