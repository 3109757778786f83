// Stand-in for the IFTTT ingress of the account service: a POST to .../ingress/<event> with a
// bearer token and a JSON body holding "created_at" records that event for that token. Without a
// token the answer is 401; without a readable created_at it is 400.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace Servers
{
    /// <summary>
    /// Non-POSTs and paths with no event name after the ingress prefix get 404, and bodies that are
    /// not JSON get 400. Each accepted request appends the rest of the path, created_at read as
    /// UTC, and the token after "Bearer " to a locked list, which Events copies.
    /// </summary>
    public sealed class IftttServer : LocalServer
    {
        private const string IngressPath = "/api/v1/ingress/";

        private readonly List<Event> _events = new List<Event>();

        /// <summary>The events received so far, in order.</summary>
        public IList<Event> Events
        {
            get { lock (_events) { return _events.ToList(); } }
        }

        protected override Response Handle(Request request)
        {
            if (request.Method != "POST" || !request.Path.StartsWith(IngressPath) || request.Path.Length == IngressPath.Length)
            {
                return new Response(404, "{\"error\":\"not found\"}");
            }

            string authorization;
            if (!request.Headers.TryGetValue("Authorization", out authorization) || !authorization.StartsWith("Bearer ") || authorization.Length <= 7)
            {
                return new Response(401, "{\"error\":\"not signed in\"}");
            }

            DateTime createdAt;
            try
            {
                using (var body = JsonDocument.Parse(request.Body))
                {
                    JsonElement created;
                    if (!body.RootElement.TryGetProperty("created_at", out created) || !DateTime.TryParseExact(created.GetString(),
                        "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out createdAt))
                    {
                        return new Response(400, "{\"error\":\"created_at missing\"}");
                    }
                }
            }
            catch (JsonException)
            {
                return new Response(400, "{\"error\":\"not JSON\"}");
            }

            lock (_events)
            {
                _events.Add(new Event
                {
                    Name = request.Path.Substring(IngressPath.Length),
                    CreatedAt = createdAt,
                    Token = authorization.Substring(7)
                });
            }

            return new Response(200, "{\"status\":\"ok\"}");
        }

        public sealed class Event
        {
            public string Name { get; set; }

            public DateTime CreatedAt { get; set; }

            public string Token { get; set; }
        }
    }
}
