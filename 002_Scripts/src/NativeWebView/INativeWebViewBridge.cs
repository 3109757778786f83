/*
 * Declares three ways to open a web view: by path and file name, by URL, or as a fragment.
 */
namespace NativeWebView
{
    public interface INativeWebViewBridge
    {
        void LaunchWebView(string path, string fileName);
        void LaunchWebViewWithURL(string url, string path, string filename);
        void LaunchWebViewFragment(string path, string fileName, string url = null);
    }
}
