/*
 * Serves HTTP on a loopback port chosen at start-up. A background thread takes one request at a
 * time, reads its body in full, records a copy in Requests under a lock, lets the handler fill in
 * the response and then closes it. Handler exceptions are swallowed so one failing answer doesn't
 * stop the loop; Dispose closes the listener, which ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Melvizo.Tests
{
    // A small HTTP server for the tests: listens on 127.0.0.1 on a free port, records each request
    // and answers it through the given handler; it stops when disposed.
    public sealed class RecordingServer : IDisposable
    {
        public sealed class Request
        {
            public string Method, RawUrl, ContentType;
            public WebHeaderCollection Headers;
            public byte[] Body;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Action<Request, HttpListenerResponse> handler;
        public readonly List<Request> Requests = new List<Request>();
        public Uri Url { get; private set; }

        public RecordingServer(Action<Request, HttpListenerResponse> handler)
        {
            this.handler = handler;
            // Port 0 makes the system pick a free port; the probe is stopped at once so
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(Url.ToString());
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // Once Dispose has closed the listener, GetContext throws and the serving thread
                // returns.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                MemoryStream body = new MemoryStream();
                // The body is read before the handler runs, so the recorded request is complete
                // whatever the handler does.
                context.Request.InputStream.CopyTo(body);
                Request request = new Request
                {
                    Method = context.Request.HttpMethod,
                    RawUrl = context.Request.RawUrl,
                    ContentType = context.Request.ContentType,
                    Headers = new WebHeaderCollection { context.Request.Headers },
                    Body = body.ToArray()
                };
                // The list is written on the serving thread while tests read it from their own
                // thread.
                lock (Requests) Requests.Add(request);
                // Whatever the handler wrote, or left unwritten after a throw, is sent by the
                // Close below.
                try { handler(request, context.Response); } catch (Exception) { }
                context.Response.Close();
            }
        }

        public static void Write(HttpListenerResponse response, int status, string text)
        {
            // Content-Length counts UTF-8 bytes, not characters: "<ok/>" is 5, and each non-ASCII
            // character adds more.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
