// Part of the game-server stand-in: the older request layer's HTTP gateway (Engine.Net.NetControlV1, as NetExample uses
// it), on the patch server's port: a POST whose form field "cmd" holds {cmds: [{rid, data} ...], ssid, seq} is answered
// with {status: 0, seq, cmds: [{rid, status, data} ...]}. rid 0 logs in {token, account} → {ssid, session, newbie}
// (newbie: an account the game server does not hold); the other rids NetExample sends (57, 72, 472) need the ssid of a
// login and answer their own request data with their rid.
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer;

public static class Gateway
{
    public const int StatusUnknownRid = 1;
    public const int StatusNotLoggedIn = 2;

    private static readonly int[] Rids = { 57, 72, 472 };
    private static readonly HashSet<string> Sessions = new();

    public static void Serve(HttpListenerContext ctx)
    {
        string body;
        using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
        string cmd = null;
        foreach (var pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "cmd") cmd = WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        JsonObject answer;
        try { answer = Answer(JsonNode.Parse(cmd ?? "")?.AsObject()); }
        catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidOperationException) { answer = new JsonObject { ["status"] = RpcServer.StatusBadRequest }; }
        RpcServer.Log("gateway " + cmd + " → " + answer.ToJsonString());
        byte[] data = System.Text.Encoding.UTF8.GetBytes(answer.ToJsonString());
        using var resp = ctx.Response;
        resp.ContentLength64 = data.Length;
        resp.OutputStream.Write(data, 0, data.Length);
    }

    private static JsonObject Answer(JsonObject request)
    {
        string ssid = (string)request?["ssid"] ?? "";
        bool loggedIn;
        lock (Sessions) loggedIn = Sessions.Contains(ssid);
        var results = new JsonArray();
        foreach (var cmd in request?["cmds"] as JsonArray ?? new JsonArray())
        {
            int rid = (int?)cmd?["rid"] ?? -1;
            var data = cmd?["data"] as JsonObject ?? new JsonObject();
            var result = new JsonObject { ["rid"] = rid, ["status"] = 0 };
            if (rid == 0) result["data"] = Login((string)data["account"] ?? "");
            else if (Array.IndexOf(Rids, rid) < 0) result["status"] = StatusUnknownRid;
            else if (!loggedIn) result["status"] = StatusNotLoggedIn;
            else
            {
                var echo = (JsonObject)data.DeepClone();
                echo["rid"] = rid;
                result["data"] = echo;
            }
            results.Add(result);
        }
        return new JsonObject { ["status"] = 0, ["seq"] = request?["seq"]?.DeepClone(), ["cmds"] = results };
    }

    private static JsonObject Login(string account)
    {
        string ssid = Guid.NewGuid().ToString("N");
        lock (Sessions) Sessions.Add(ssid);
        return new JsonObject
        {
            ["ssid"] = ssid,
            ["session"] = Guid.NewGuid().ToString("N"),
            ["newbie"] = AccountMethods.Store.Find(account) == null ? 1 : 0,
        };
    }
}
