// Part of the game-server stand-in: the RPC port (TCP on 127.0.0.1, one JSON object per line).
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>A method of the RPC port: gets the request's data, returns the answer's data or throws RpcError.</summary>
public delegate JsonNode RpcHandler(Session session, JsonNode data);

/// <summary>Answers with a status != 0; the message goes in the answer's data.</summary>
public class RpcError(int status, string message) : Exception(message)
{
    public int Status { get; } = status;
}

/// <summary>
/// Wire format, UTF-8, one JSON object per '\n'-terminated line:
///   request  {"id": n, "method": "account.login", "data": ...}
///   answer   {"id": n, "method": "account.login", "status": 0, "data": ...}   (status != 0: error, data = message)
///   push     {"method": "mail.list", "data": ...}                             (no id)
/// </summary>
public class RpcServer(int port, Dictionary<string, RpcHandler> methods)
{
    public const int StatusUnknownMethod = 1;
    public const int StatusBadRequest = 2;
    public const int StatusServerError = 3;

    private readonly TcpListener _listener = new(IPAddress.Loopback, port);

    public void Start()
    {
        _listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { break; }
                _ = Task.Run(() => Serve(tcp));
            }
        });
    }

    public void Stop() => _listener.Stop();

    private void Serve(TcpClient tcp)
    {
        using var _ = tcp;
        tcp.NoDelay = true;
        var stream = tcp.GetStream();
        var session = new Session(stream);
        using var reader = new StreamReader(stream, new UTF8Encoding(false));
        try
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length > 0) session.Write(Answer(session, line));
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        Session.Disconnected?.Invoke(session);
        Log($"{session} disconnected");
    }

    private JsonObject Answer(Session session, string line)
    {
        long id = 0;
        string method = null;
        try
        {
            var request = JsonNode.Parse(line).AsObject();
            id = request["id"]?.GetValue<long>() ?? 0;
            method = request["method"]?.GetValue<string>();
            if (method == null || !methods.TryGetValue(method, out var handler))
                throw new RpcError(StatusUnknownMethod, "unknown method " + method);
            var data = handler(session, request["data"]);
            Log($"{session} {method} ok");
            return new JsonObject { ["id"] = id, ["method"] = method, ["status"] = 0, ["data"] = data };
        }
        catch (Exception e)
        {
            int status = e is RpcError r ? r.Status : e is System.Text.Json.JsonException || e is InvalidOperationException ? StatusBadRequest : StatusServerError;
            Log($"{session} {method} status {status}: {e.Message}");
            return new JsonObject { ["id"] = id, ["method"] = method, ["status"] = status, ["data"] = e.Message };
        }
    }

    public static void Log(string text) => Console.WriteLine($"[rpc] {text}");
}

/// <summary>One client connection: the account it logged in as, and a way to push messages to it.</summary>
public class Session(Stream stream)
{
    private readonly object _lock = new();
    public Account Account { get; set; }

    /// <summary>Raised when a client's connection ends (friend.update tells its friends).</summary>
    public static Action<Session> Disconnected;

    public void Write(JsonObject message)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(message.ToJsonString() + "\n");
        lock (_lock) { stream.Write(bytes); stream.Flush(); }
    }

    /// <summary>A server push: a message without id, read by MainControl.OnDataReceived.</summary>
    public void Push(string method, JsonNode data) => Write(new JsonObject { ["method"] = method, ["status"] = 0, ["data"] = data });

    /// <summary>The logged-in account, or status 10 "not logged in".</summary>
    public Account Need() => Account ?? throw new RpcError(10, "not logged in");

    public override string ToString() => Account == null ? "(guest)" : Account.Name;
}
