// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// leaf node that holds one string, number, true, false or null.
namespace SimpleJSON {
    /// <summary>
    /// A leaf value kept as text. Strings are written quoted; numbers, true and false parsed from
    /// JSON are written bare, as read; null is written as null and reads back as a null Value.
    /// </summary>
    public class JSONData : JSONNode {
        private string m_Data;
        private bool m_Literal;

        public JSONData(string aData) {
            m_Data = aData;
        }
        internal JSONData(string aData, bool aLiteral) {
            m_Data = aData;
            m_Literal = aLiteral;
        }

        public override string Value {
            get { return m_Data; }
            set {
                m_Data = value;
                m_Literal = false;
            }
        }

        public override string ToString() {
            if (m_Data == null)
                return "null";
            return m_Literal ? m_Data : Quote(m_Data);
        }
        public override string ToString(string aPrefix) {
            return ToString();
        }
        public override string ToJSON(int prefix) {
            return ToString();
        }
        public override void Serialize(System.IO.BinaryWriter aWriter) {
            // Strings are tagged Value; bare numbers, booleans and null are tagged Literal and
            // written as their JSON text.
            if (m_Data != null && !m_Literal) {
                aWriter.Write((byte)JSONBinaryTag.Value);
                aWriter.Write(m_Data);
            } else {
                aWriter.Write((byte)JSONBinaryTag.Literal);
                aWriter.Write(ToString());
            }
        }
    }
}
