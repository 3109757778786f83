namespace Sytavan
{
    /// <summary>
    /// Anything that sends sistrs to its native object and returns the native result code (a
    /// negative value is a failure).
    /// </summary>
    public interface ISistrSender
    {
        int SendSistr(string str);

        int SendSistr(string str, out string outString);
    }
}
