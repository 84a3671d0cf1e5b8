// A stand-in for the licence server, which we cannot have. It listens on 127.0.0.1, prints the
// path and body of every request, and refuses each one with 403 and {"message": ...}, the form in
// which the library reads a server's errors. It never accepts anything.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer;

public static class Program
{
    private const string Refusal = "{\"message\":\"Der Lizenzserver-Stand-in lehnt jede Anfrage ab.\"}";

    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? args[0] : "5080";
        Start($"http://127.0.0.1:{port}/", Console.Out);
        Console.WriteLine($"Lizenzserver-Stand-in auf http://127.0.0.1:{port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Starts refusing on prefix and writes each request to log; stop it through the returned listener.
    /// </summary>
    public static HttpListener Start(string prefix, TextWriter log)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        listener.BeginGetContext(Refuse, (listener, TextWriter.Synchronized(log)));
        return listener;
    }

    private static void Refuse(IAsyncResult result)
    {
        var (listener, log) = ((HttpListener, TextWriter))result.AsyncState;
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
        }
        catch (Exception) when (!listener.IsListening)
        {
            return;
        }
        listener.BeginGetContext(Refuse, result.AsyncState);
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            log.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {reader.ReadToEnd()}");
        }
        var body = Encoding.UTF8.GetBytes(Refusal);
        context.Response.StatusCode = 403;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
