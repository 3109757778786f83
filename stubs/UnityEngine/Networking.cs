// Stand-in for the engine's WWW and WWWForm: real HTTP requests (and file reads for file paths),
// finished on a worker thread; a coroutine that yields the request resumes once it is done.
// EngineHost.MapUrl lets a test send a URL the code names to a server it runs on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", _fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
        }

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private volatile bool _isDone;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(EngineHost.ResolveUrl(url), postData, headers));
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _isDone; }
        }

        public string error
        {
            get { return _isDone ? _error : null; }
        }

        public byte[] bytes
        {
            get { return _isDone ? _bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public float progress
        {
            // Only 0 or 1 here, and bytesDownloaded stays 0 until the end. Unity's WWW reports
            // progress while the download runs.
            get { return _isDone ? 1f : 0f; }
        }

        public Dictionary<string, string> responseHeaders { get; private set; }

        public override bool keepWaiting
        {
            get { return !_isDone; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }

        public void Dispose()
        {
        }

        private void Fetch(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || uri.IsFile)
                {
                    _bytes = File.ReadAllBytes(uri != null ? uri.LocalPath : target);
                    return;
                }

                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }

                foreach (var header in headers ?? new Dictionary<string, string>())
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                using (var response = Client.SendAsync(request).Result)
                {
                    _bytes = response.Content.ReadAsByteArrayAsync().Result;
                    responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception exception)
            {
                _error = (exception.InnerException ?? exception).Message;
            }
            finally
            {
                _isDone = true;
            }
        }
    }

    public static partial class EngineHost
    {
        private static readonly Dictionary<string, string> UrlMap = new Dictionary<string, string>();

        /// <summary>
        /// Sends requests whose URL starts with the prefix to the replacement instead (a server on
        /// this machine). Cleared by Reset.
        /// </summary>
        public static void MapUrl(string prefix, string replacement)
        {
            lock (UrlMap)
            {
                UrlMap[prefix] = replacement;
            }
        }

        internal static string ResolveUrl(string url)
        {
            lock (UrlMap)
            {
                var match = UrlMap.Keys.Where(url.StartsWith).OrderByDescending(k => k.Length).FirstOrDefault();
                return match == null ? url : UrlMap[match] + url.Substring(match.Length);
            }
        }

        private static void ClearUrlMap()
        {
            lock (UrlMap)
            {
                UrlMap.Clear();
            }
        }
    }
}
