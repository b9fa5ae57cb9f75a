// Part of the game-server stand-in: the patch server (HTTP on 127.0.0.1) serving src/Assets/_Web_/; POSTs go to the
// older request layer's gateway (Gateway.cs).
using System.Net;

namespace GameServer;

/// <summary>Serves the files of one folder over HTTP on 127.0.0.1.</summary>
public class PatchServer
{
    private readonly HttpListener _listener = new HttpListener();
    public string Root { get; }

    public PatchServer(string root, int port)
    {
        Root = Path.GetFullPath(root);
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { break; }
                Serve(ctx);
            }
        });
    }

    public void Stop() => _listener.Close();

    private void Serve(HttpListenerContext ctx)
    {
        if (ctx.Request.HttpMethod == "POST")
        {
            Gateway.Serve(ctx);
            return;
        }
        string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
        string path = Path.GetFullPath(Path.Combine(Root, rel));
        using var resp = ctx.Response;
        if (!path.StartsWith(Root) || !File.Exists(path))
        {
            resp.StatusCode = 404;
            return;
        }
        byte[] data = File.ReadAllBytes(path);
        resp.ContentLength64 = data.Length;
        resp.OutputStream.Write(data, 0, data.Length);
    }
}
