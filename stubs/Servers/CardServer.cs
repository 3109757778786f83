// Stand-in for the card web service. GET /api/v1/holocrons lists the card definitions it holds.
// With a bearer token: POST /api/v1/cards/discover turns each requested holocron (a rarity and the
// collections allowed) into one of its cards of that rarity, the one that token's user owns
// fewest of; POST /api/v1/cards/open opens cards that user owns and has not opened.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Servers
{
    public sealed class CardServer : LocalServer
    {
        private const string Root = "/api/v1";

        private readonly List<Card> _cards;
        private readonly Dictionary<string, Dictionary<int, Owned>> _owners = new Dictionary<string, Dictionary<int, Owned>>();

        public CardServer(IEnumerable<Card> cards)
        {
            _cards = cards.ToList();
        }

        /// <summary>How many of the card the token's user owns and has opened.</summary>
        public int[] Holdings(string token, int cardId)
        {
            lock (_owners)
            {
                Owned owned;
                var holdings = Holdings(token);
                return holdings.TryGetValue(cardId, out owned) ? new[] { owned.Count, owned.Opened } : new[] { 0, 0 };
            }
        }

        protected override Response Handle(Request request)
        {
            if (request.Method == "GET" && request.Path == Root + "/holocrons")
            {
                return new Response(200, Definitions());
            }

            if (request.Method != "POST" || (request.Path != Root + "/cards/discover" && request.Path != Root + "/cards/open"))
            {
                return new Response(404, "{\"error\":\"not found\"}");
            }

            string authorization;
            if (!request.Headers.TryGetValue("Authorization", out authorization) || !authorization.StartsWith("Bearer ") || authorization.Length <= 7)
            {
                return new Response(401, "{\"error\":\"not signed in\"}");
            }

            try
            {
                using (var body = JsonDocument.Parse(request.Body))
                {
                    lock (_owners)
                    {
                        var holdings = Holdings(authorization.Substring(7));
                        return request.Path.EndsWith("/discover") ? Discover(body.RootElement, holdings) : Open(body.RootElement, holdings);
                    }
                }
            }
            catch (JsonException)
            {
                return new Response(400, "{\"error\":\"not JSON\"}");
            }
            catch (KeyNotFoundException)
            {
                return new Response(400, "{\"error\":\"missing field\"}");
            }
        }

        private Response Discover(JsonElement body, Dictionary<int, Owned> holdings)
        {
            var found = new List<int>();
            foreach (var holocron in body.GetProperty("Holocrons").EnumerateArray())
            {
                var rarity = int.Parse(holocron.GetProperty("Rarity").GetString());
                var collections = holocron.GetProperty("Collections").EnumerateArray().Select(c => int.Parse(c.GetString())).ToList();
                var card = _cards
                    .Where(c => c.Rarity == rarity && collections.Contains(c.Collection))
                    .OrderBy(c => holdings.ContainsKey(c.Id) ? holdings[c.Id].Count : 0)
                    .ThenBy(c => c.Id)
                    .FirstOrDefault();
                if (card == null)
                {
                    return new Response(422, "{\"error\":\"no card of rarity " + rarity + "\"}");
                }

                if (!holdings.ContainsKey(card.Id))
                {
                    holdings[card.Id] = new Owned();
                }

                holdings[card.Id].Count++;
                found.Add(card.Id);
            }

            return new Response(200, "{\"Cards\":[" + string.Join(",", found.Select(id => "{\"HolocronID\":\"" + id + "\",\"Opened\":false}")) + "]}");
        }

        private static Response Open(JsonElement body, Dictionary<int, Owned> holdings)
        {
            var ids = body.GetProperty("Cards").EnumerateArray().Select(c => int.Parse(c.GetProperty("HolocronID").GetString())).ToList();
            Owned owned;
            if (ids.Any(id => !holdings.TryGetValue(id, out owned) || owned.Opened >= owned.Count))
            {
                return new Response(409, "{\"error\":\"no unopened holocron of that card\"}");
            }

            foreach (var id in ids)
            {
                holdings[id].Opened++;
            }

            return new Response(200, "{\"status\":\"ok\"}");
        }

        private string Definitions()
        {
            var text = new StringBuilder("{\"Holocrons\":[");
            for (var i = 0; i < _cards.Count; i++)
            {
                var card = _cards[i];
                text.Append(i == 0 ? string.Empty : ",")
                    .AppendFormat("{{\"ID\":\"{0}\",\"Collection\":\"{1}\",\"Rarity\":\"{2}\",\"CategoryId\":\"{3}\",\"ThumbnailPath\":\"{4}\",\"ImagePath\":\"{5}\"}}",
                        card.Id, card.Collection, card.Rarity, card.Category, card.ThumbnailPath, card.ImagePath);
            }

            return text.Append("]}").ToString();
        }

        private Dictionary<int, Owned> Holdings(string token)
        {
            Dictionary<int, Owned> holdings;
            if (!_owners.TryGetValue(token, out holdings))
            {
                holdings = _owners[token] = new Dictionary<int, Owned>();
            }

            return holdings;
        }

        public sealed class Card
        {
            public int Id { get; set; }

            public int Collection { get; set; }

            public int Rarity { get; set; }

            public int Category { get; set; }

            public string ThumbnailPath { get; set; }

            public string ImagePath { get; set; }
        }

        private sealed class Owned
        {
            public int Count;
            public int Opened;
        }
    }
}
