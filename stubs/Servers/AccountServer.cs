// Stand-in for the account service's sign-in endpoint: a GET is answered with a fresh token and
// the name of the user signed in with the service, or with 401 while nobody is signed in.
using System.Threading;

namespace Servers
{
    public sealed class AccountServer : LocalServer
    {
        private int _tokensIssued;

        /// <summary>The user signed in with the service; null while nobody is.</summary>
        public string Username { get; set; }

        protected override Response Handle(Request request)
        {
            if (request.Method != "GET")
            {
                return new Response(405, "{\"error\":\"method not allowed\"}");
            }

            var username = Username;
            if (string.IsNullOrEmpty(username))
            {
                return new Response(401, "{\"error\":\"not signed in\"}");
            }

            var token = "token-" + Interlocked.Increment(ref _tokensIssued);
            return new Response(200, "{\"token\":\"" + token + "\",\"username\":\"" + username + "\"}");
        }
    }
}
