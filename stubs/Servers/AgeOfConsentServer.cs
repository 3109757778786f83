// Stand-in for the age-of-consent service the app asks at start-up: a GET is answered with the age
// of consent it holds, as {"AgeGate": n}; while it is down every request gets 503.
namespace Servers
{
    public sealed class AgeOfConsentServer : LocalServer
    {
        public AgeOfConsentServer()
        {
            AgeOfConsent = 13;
        }

        /// <summary>The age from which a user may consent on their own.</summary>
        public int AgeOfConsent { get; set; }

        /// <summary>While true the service answers nothing but 503.</summary>
        public bool IsDown { get; set; }

        protected override Response Handle(Request request)
        {
            if (IsDown)
            {
                return new Response(503, "{\"error\":\"service unavailable\"}");
            }

            if (request.Method != "GET")
            {
                return new Response(405, "{\"error\":\"method not allowed\"}");
            }

            return new Response(200, "{\"AgeGate\":" + AgeOfConsent + "}");
        }
    }
}
