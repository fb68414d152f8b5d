/*
 * The constructor finds a free port, starts an HttpListener at BaseUrl and runs Serve on a
 * background task. Serve answers each request with the bytes stored in Files under its absolute
 * path, or with 404. Tests fill Files after construction while Serve reads it on another thread.
 * Dispose closes the listener, which ends Serve.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Apps.Tests
{
    /// <summary>
    /// Serves the bytes the test puts under a path, on this machine (TestSettings.Host); 404 for any other path.
    /// </summary>
    public sealed class TestHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
        public readonly string BaseUrl;

        public TestHttpServer()
        {
            // Port 0 lets the operating system pick an unused port; the probe is stopped so the
            // listener can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://" + TestSettings.Host + ":" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes the pending wait throw, and returning ends the Serve
                // task.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                byte[] body;
                // The lookup uses only the path, so a query string does not change which entry
                // matches.
                if (Files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                {
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing sends the response, including the empty-body 404.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
