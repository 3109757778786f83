// The base of the server stand-ins: a small HTTP server on 127.0.0.1 at a free port. A stand-in
// answers each request from its own state in Handle; every request is recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public abstract class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Request> _requests = new List<Request>();
        private readonly Thread _thread;

        protected LocalServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = GetType().Name };
            _thread.Start();
        }

        public int Port { get; private set; }

        /// <summary>The server's root, ending in a slash.</summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>The requests received so far, in order.</summary>
        public IList<Request> Requests
        {
            get { lock (_requests) { return _requests.ToList(); } }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>Answers a request: the status code and the body.</summary>
        protected abstract Response Handle(Request request);

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string body;
                try
                {
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    continue;
                }

                var request = new Request
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.AbsolutePath,
                    Query = context.Request.Url.Query,
                    Body = body,
                    Headers = context.Request.Headers.AllKeys.ToDictionary(k => k, k => context.Request.Headers[k])
                };
                lock (_requests)
                {
                    _requests.Add(request);
                }

                Response response;
                try
                {
                    response = Handle(request);
                }
                catch (Exception exception)
                {
                    response = new Response(500, exception.Message);
                }

                try
                {
                    context.Response.StatusCode = response.Status;
                    context.Response.ContentType = response.ContentType;
                    context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client went away, or the server is being disposed.
                }
            }
        }

        public sealed class Request
        {
            public string Method { get; set; }

            public string Path { get; set; }

            public string Query { get; set; }

            public string Body { get; set; }

            public IDictionary<string, string> Headers { get; set; }
        }

        public sealed class Response
        {
            public Response(int status, string body, string contentType = "application/json")
                : this(status, Encoding.UTF8.GetBytes(body ?? string.Empty), contentType)
            {
            }

            public Response(int status, byte[] body, string contentType)
            {
                Status = status;
                Body = body;
                ContentType = contentType;
            }

            public int Status { get; private set; }

            public byte[] Body { get; private set; }

            public string ContentType { get; private set; }
        }
    }
}
