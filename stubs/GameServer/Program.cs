// Stand-in for the game's server, run on this machine: serves src/Assets/_Web_/ over HTTP as the
// patch server the game downloads its files from (submit.txt, login_statusV2.txt, the tables ...).
using System.Net;

namespace GameServer;

public static class Program
{
    public static int HttpPort = 8080;

    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--http-port") HttpPort = int.Parse(args[i + 1]);
        }
        var web = new PatchServer(FindWebFolder(), HttpPort);
        web.Start();
        Console.WriteLine($"patch server on http://127.0.0.1:{HttpPort}/ serving {web.Root}");
        Console.WriteLine("press Ctrl+C to stop");
        var quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
        quit.Wait();
        web.Stop();
    }

    /// <summary>The repository's src/Assets/_Web_/, found upward from the program's folder.</summary>
    public static string FindWebFolder()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string web = Path.Combine(dir.FullName, "src", "Assets", "_Web_");
            if (Directory.Exists(web)) return web;
        }
        throw new DirectoryNotFoundException("src/Assets/_Web_ not found above " + AppContext.BaseDirectory);
    }
}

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
