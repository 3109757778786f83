/*
 * Declares one operation that opens a store page from the given url string.
 */
namespace RateMeDialog
{
    public interface IStoreLauncher
    {
        void LaunchStore(string url);
    }
}
