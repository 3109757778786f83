// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// text parser behind JSONNode.Parse.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON {
    /// <summary>
    /// Recursive-descent JSON reader. Numbers, true and false are kept as their text; an unknown
    /// escape, a missing bracket or trailing text throws FormatException with the offset.
    /// </summary>
    internal sealed class JSONParser {
        private readonly string m_Text;
        private int m_Pos;

        private JSONParser(string aText) {
            m_Text = aText;
        }

        public static JSONNode Parse(string aJSON) {
            if (string.IsNullOrEmpty(aJSON) || aJSON.Trim().Length == 0)
                return null;
            JSONParser parser = new JSONParser(aJSON);
            JSONNode result = parser.ReadValue();
            parser.SkipWhitespace();
            // Text left after the first complete value throws here. SimpleJSON's own parser does
            // not check for it and returns the value it has read.
            if (parser.m_Pos < aJSON.Length)
                throw parser.Error("unexpected text after the value");
            return result;
        }

        private JSONNode ReadValue() {
            SkipWhitespace();
            if (m_Pos >= m_Text.Length)
                throw Error("unexpected end of text");
            char c = m_Text[m_Pos];
            if (c == '{')
                return ReadObject();
            if (c == '[')
                return ReadArray();
            if (c == '"')
                return new JSONData(ReadString());
            return ReadLiteral();
        }

        private JSONNode ReadObject() {
            JSONClass result = new JSONClass();
            m_Pos++;
            SkipWhitespace();
            if (Peek() == '}') {
                m_Pos++;
                return result;
            }
            while (true) {
                SkipWhitespace();
                if (Peek() != '"')
                    throw Error("expected a quoted key");
                string key = ReadString();
                SkipWhitespace();
                Expect(':');
                result.Add(key, ReadValue());
                SkipWhitespace();
                char c = Next();
                if (c == '}')
                    return result;
                if (c != ',')
                    throw Error("expected ',' or '}'");
            }
        }

        private JSONNode ReadArray() {
            JSONArray result = new JSONArray();
            m_Pos++;
            SkipWhitespace();
            if (Peek() == ']') {
                m_Pos++;
                return result;
            }
            while (true) {
                result.Add(null, ReadValue());
                SkipWhitespace();
                char c = Next();
                if (c == ']')
                    return result;
                if (c != ',')
                    throw Error("expected ',' or ']'");
            }
        }

        private string ReadString() {
            m_Pos++;
            StringBuilder result = new StringBuilder();
            while (true) {
                if (m_Pos >= m_Text.Length)
                    throw Error("unterminated string");
                char c = m_Text[m_Pos++];
                if (c == '"')
                    return result.ToString();
                if (c != '\\') {
                    result.Append(c);
                    continue;
                }
                if (m_Pos >= m_Text.Length)
                    throw Error("unterminated escape");
                char e = m_Text[m_Pos++];
                switch (e) {
                    case '"': result.Append('"'); break;
                    case '\\': result.Append('\\'); break;
                    case '/': result.Append('/'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'u':
                        int code;
                        if (m_Pos + 4 > m_Text.Length ||
                            !int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            throw Error("bad \\u escape");
                        result.Append((char)code);
                        m_Pos += 4;
                        break;
                    // An unknown escape throws here. SimpleJSON's own parser does not fail on it;
                    // it keeps the escaped character as it stands.
                    default:
                        throw Error("unknown escape \\" + e);
                }
            }
        }

        /// <summary>
        /// A bare token: true, false, null or a number such as -12.5e3.
        /// </summary>
        private JSONNode ReadLiteral() {
            int start = m_Pos;
            while (m_Pos < m_Text.Length && "{}[],:\" \t\r\n".IndexOf(m_Text[m_Pos]) < 0)
                m_Pos++;
            string token = m_Text.Substring(start, m_Pos - start);
            if (token == "null")
                return new JSONData(null, true);
            if (token == "true" || token == "false")
                return new JSONData(token, true);
            double number;
            if (token.Length > 0 &&
                double.TryParse(token, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                    CultureInfo.InvariantCulture, out number))
                return new JSONData(token, true);
            m_Pos = start;
            throw Error("unexpected token '" + token + "'");
        }

        private void SkipWhitespace() {
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
                m_Pos++;
        }

        private char Peek() {
            return m_Pos < m_Text.Length ? m_Text[m_Pos] : '\0';
        }

        private char Next() {
            if (m_Pos >= m_Text.Length)
                throw Error("unexpected end of text");
            return m_Text[m_Pos++];
        }

        private void Expect(char aChar) {
            if (Next() != aChar)
                throw Error("expected '" + aChar + "'");
        }

        private FormatException Error(string aMessage) {
            return new FormatException("JSON parse error at offset " + m_Pos + ": " + aMessage);
        }
    }
}
