// Stand-in for part of the SimpleJSON library (the repo holds only JSON.cs and JSONArray.cs): the
// tag byte that starts each node in the binary form written by Serialize.
namespace SimpleJSON {
    /// <summary>
    /// First byte of a serialized node. Array and Class are followed by an item count; Value and
    /// Literal by the node's text.
    /// </summary>
    public enum JSONBinaryTag {
        Array = 1,
        Class = 2,
        Value = 3,
        Literal = 4
    }
}
