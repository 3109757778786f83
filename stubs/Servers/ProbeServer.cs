// Stand-in for the public web site the app fetches to find out whether it is online: a GET of
// any page answers 200 with a small page; other methods get 405.
namespace Servers
{
    public sealed class ProbeServer : LocalServer
    {
        protected override Response Handle(Request request)
        {
            if (request.Method != "GET")
            {
                return new Response(405, "method not allowed", "text/plain");
            }

            return new Response(200, "<html><body>online</body></html>", "text/html");
        }
    }
}
