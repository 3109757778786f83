// Stand-in for the e-mail marketing service the sign-up posts to: form POSTs that carry the
// service's auth token. A "track" post (id, email, data) adds or updates the user; a "tag" post
// (id, add) adds a tag to a user the service already has (404 for an unknown user).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Servers
{
    public sealed class EmailListServer : LocalServer
    {
        private readonly string _authToken;
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();

        public EmailListServer(string authToken)
        {
            _authToken = authToken;
        }

        /// <summary>The user with the id, or null.</summary>
        public User Find(string id)
        {
            lock (_users)
            {
                User user;
                return _users.TryGetValue(id, out user) ? user : null;
            }
        }

        protected override Response Handle(Request request)
        {
            if (request.Method != "POST")
            {
                return new Response(405, "{\"error\":\"method not allowed\"}");
            }

            var form = ParseForm(request.Body);
            string token, id;
            if (!form.TryGetValue("auth_token", out token) || token != _authToken)
            {
                return new Response(401, "{\"error\":\"bad auth token\"}");
            }

            if (!form.TryGetValue("id", out id) || id.Length == 0)
            {
                return new Response(400, "{\"error\":\"no id\"}");
            }

            lock (_users)
            {
                string email, tag;
                if (form.TryGetValue("email", out email))
                {
                    User user;
                    if (!_users.TryGetValue(id, out user))
                    {
                        user = _users[id] = new User();
                    }

                    user.Email = email;
                    string data;
                    user.Data = form.TryGetValue("data", out data) ? data : null;
                    return new Response(200, "{\"status\":200,\"message\":\"Success.\"}");
                }

                if (form.TryGetValue("add", out tag))
                {
                    User user;
                    if (!_users.TryGetValue(id, out user))
                    {
                        return new Response(404, "{\"error\":\"unknown user\"}");
                    }

                    user.Tags.Add(tag);
                    return new Response(200, "{\"status\":200,\"message\":\"Success.\"}");
                }
            }

            return new Response(400, "{\"error\":\"neither email nor tag\"}");
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            return (body ?? string.Empty)
                .Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(parts => Decode(parts[0]), parts => parts.Length > 1 ? Decode(parts[1]) : string.Empty);
        }

        private static string Decode(string value)
        {
            return WebUtility.UrlDecode(value);
        }

        public sealed class User
        {
            public User()
            {
                Tags = new List<string>();
            }

            public string Email { get; set; }

            public string Data { get; set; }

            public List<string> Tags { get; private set; }
        }
    }
}
