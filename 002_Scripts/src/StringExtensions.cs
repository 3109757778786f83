/// <summary>
/// Parses a string into enum T, logging and returning defaultValue whenever Enum.Parse throws, such
/// as for null or unknown names.
/// </summary>
public static class StringExtensions
{
    public static T ToEnum<T>(this string s, T defaultValue, bool ignoreCase = false)
    {
        T result;
        try
        {
            result = (T)System.Enum.Parse(typeof(T), s, ignoreCase);
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("StringExtensions + Exception parsing enum: " + ex.Message);
            result = defaultValue;
        }
        return result;
    }
}
