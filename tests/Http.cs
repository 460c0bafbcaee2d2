/*
 * Serves byte bodies kept in memory over HTTP on a loopback port for the tests. The constructor
 * finds a free port, starts the listener and runs a background loop that hands each request to its
 * own pool task. Answer writes the first half of a body and then blocks on hold before writing the
 * rest, so a test can keep a download in progress. Dispose releases any held answers and closes
 * the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

/// <summary>A tiny HTTP server on 127.0.0.1: serves the bodies put in files, 404 for the rest.
/// While hold is reset, a body stops after its first half.</summary>
sealed class Http : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
    public readonly ManualResetEventSlim hold = new ManualResetEventSlim(true);
    public readonly string root;

    public Http()
    {
        // Binding port 0 lets the OS pick a free port. The number is read and the socket is
        // stopped so that HttpListener can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        root = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        listener.Prefixes.Add(root);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                _ = Task.Run(() => Answer(context.Response, context.Request.Url.AbsolutePath));
            }
        });
    }

    void Answer(HttpListenerResponse response, string path)
    {
        if (files.TryGetValue(path, out var body))
        {
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length / 2);
            response.OutputStream.Flush();
            // This waits at most 10 seconds, then sends the rest of the body even if hold is still
            // reset.
            hold.Wait(10000);
            response.OutputStream.Write(body, body.Length / 2, body.Length - body.Length / 2);
        }
        else response.StatusCode = 404;
        response.Close();
    }

    public void Dispose()
    {
        hold.Set();
        listener.Close();
    }
}
