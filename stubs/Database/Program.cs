// Stand-in for the game's REST high-score database (a server that cannot be had here): keeps JSON by path, loopback only.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class DatabaseServer {
    static readonly ConcurrentDictionary<string, string> store = new ConcurrentDictionary<string, string>();

    public static HttpListener Start(string url) {
        if (!new Uri(url).IsLoopback) throw new ArgumentException("loopback only: " + url);
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() => {
            while (listener.IsListening) {
                try {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath, text;
                    if (c.Request.HttpMethod == "PUT")
                        store[path] = text = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    else if (!store.TryGetValue(path, out text))
                        text = "null";
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    c.Response.ContentType = "application/json";
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                } catch (Exception e) {
                    if (listener.IsListening) Console.Error.WriteLine(e.Message);
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    public static void Main(string[] args) {
        string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DATABASE_URL");
        if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8765/";
        Start(url);
        Console.WriteLine("Database stand-in listening on " + url);
        Thread.Sleep(Timeout.Infinite);
    }
}
