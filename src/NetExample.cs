/*
 * Demo MonoBehaviour that walks through the network flow. Start initializes NetManager in Version1
 * mode and subscribes to connection and error events. LoginServer sends a rid-0 login and stores
 * the returned ssid and session. The SendRequest methods then send rid 57, 72 or 472 requests and
 * log each reply. Game requests only go out after a successful login, because NetManager drops
 * them while there is no session; a dropped or failed request shows up as a null Result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Net;

public class NetExample : MonoBehaviour
{
    //玩家登入後會取得一個 token，專案運作時應從登入取得
    public string token;
    public string account = "test0001";


    private void Start()
    {
        Engine.Net.NetManager.Initialize("https://gateway.example/includes/tools/mobile_gateway.php", NetMode.Version1);

        //連線錯誤消息
        NetBaseEvent<NetConnectErrorEvent>.AddCallback(OnNetErrorEventTest);
        //連線訊息
        NetBaseEvent<NetConnectEvent>.AddCallback(OnNetConnectEvent);
        // Two handlers are registered for NetConnectErrorEvent, so each error is logged both by
        // OnNetErrorEventTest and by this handler.
        NetBaseEvent<NetConnectErrorEvent>.AddCallback(OnNetConnectErrorEvent);
    }

    private void OnGetPlayerData(Json obj)
    {
        DebugEx.Log("收到 1 事件:", obj.ToString());
    }

    private void OnGetBattleData(Json obj)
    {
        DebugEx.Log("收到 2 事件:", obj.ToString());
    }

    private void OnGetAwardData(Json obj)
    {
        DebugEx.Log("收到 3 事件:", obj.ToString());
    }

    private void OnNetErrorEventTest(NetConnectErrorEvent data)
    {
        DebugEx.Log("多個OnNetErrorEvent測試用1");
    }

    public void SendRequest1()
    {
        StartCoroutine(LoginServer(token, account));
    }

    public void SendRequest2()
    {
        StartCoroutine(SendRID57());
    }

    private IEnumerator SendRID57()
    {
        DebugEx.Log("開始請求rid57");
        var req = new RID57Request();
        yield return Engine.Net.NetManager.Send(req);

        // Null means no reply reached this request: no session, a duplicate rid in the batch, or a
        // failed exchange.
        if (req.Result == null)
        {
            DebugEx.LogError("rid57 is NULL");
            yield break;
        }

        //收到,請求成功
        DebugEx.Log("收到rid57回傳資料: status:", req.Status, "data:", req.Result.ToString());
    }

    public void SendRequest3()
    {
        StartCoroutine(SendRID72());
    }

    private IEnumerator SendRID72()
    {
        DebugEx.Log("開始請求rid72");
        // The JsonName attributes put these two values under the keys season and type in the
        // packet's data object.
        var req = new RID72Request(1, 1);
        yield return Engine.Net.NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid72 is NULL");
            yield break;
        }

        //收到,請求成功
        DebugEx.Log("收到rid72回傳資料: status:", req.Status, "data:", req.Result.ToString());
    }

    public void Disconnect()
    {
        DebugEx.Log("開始請求Disconnect");
        //登出
        Engine.Net.NetManager.Logout();
    }

    private void OnNetConnectEvent(NetConnectEvent data)
    {
        DebugEx.Log("Net Evnet: ", Json.Parse(data));
    }

    private void OnNetConnectErrorEvent(NetConnectErrorEvent data)
    {
        DebugEx.LogError("Net Error Evnet: ", Json.Parse(data));
    }

    public IEnumerator LoginServer(string token, string account)
    {
        DebugEx.Log("SendRID0 : 登入遊戲");
        RID0Request login = new RID0Request(token, account);
        // SendLogin ends without sending if a session already exists or the control is busy, and
        // Result then stays null.
        yield return Engine.Net.NetManager.SendLogin(login);

        if (login.Result == null)
        {
            DebugEx.LogError("SendRID0 is NULL");
            yield break;
        }

        //取得登入結果
        if (login.Status == 0)
        {
            // Only status 0 is handled as success; an empty ssid then ends the routine without
            // setting up a session.
            var ssid = login.Result["ssid"].StringValue;

            if (ssid.ExIsNullOrEmpty())
            {
                yield break;
            }

            // Both values of newbie lead to the same OnLoginSuccess call with ssid and session,
            // after which IsConnectToServer reports true and Send queues requests.
            var newbie = login.Result["newbie"].IntValue;
            if (newbie == 1)
            {
                var session = login.Result["session"].StringValue;
                Engine.Net.NetManager.OnLoginSuccess(ssid, session);
            }
            else
            {
                var session = login.Result["session"].StringValue;
                Engine.Net.NetManager.OnLoginSuccess(ssid, session);
            }
        }
    }

    public void SendRequest472(int id)
    {
        StartCoroutine(SendRID472(id));
    }

    private IEnumerator SendRID472(int id)
    {
        DebugEx.Log("開始請求rid472");
        var req = new RID472Request(id);
        yield return Engine.Net.NetManager.Send(req);

        if (req.Result == null)
        {
            DebugEx.LogError("rid472 is NULL");
            yield break;
        }

        //收到,請求成功
        DebugEx.Log("收到rid472回傳資料: status:", req.Status, "data:", req.Result.ToString());
    }

    /// <summary>
    /// Login request whose data object carries the token and account properties under the keys
    /// token and account.
    /// </summary>
    public class RID0Request : BaseRequest
    {
        public RID0Request(string token, string account)
        {
            Token = token;
            Account = account;
        }

        public override int Rid => 0;

        [JsonName("token")]
        public string Token { get; set; }
        [JsonName("account")]
        public string Account { get; set; }

        public override Json GetDebugData()
        {
            Json json = new Json();
            json["status"] = RandomEx.GetInt(0, 10);
            json["data"] = new Dictionary<string, object>
        {
            {"rid", Rid}
        };

            return json;
        }
    }

    public class RID57Request : BaseRequest
    {
        public RID57Request()
        {
        }

        public override int Rid => 57;

        /// <summary>
        /// Debug replies use a random status from RandomEx.GetInt(0, 10), so code that depends on
        /// status sees varying values.
        /// </summary>
        public override Json GetDebugData()
        {
            Json json = new Json();
            json["status"] = RandomEx.GetInt(0, 10);
            json["data"] = new Dictionary<string, object>
        {
            {"rid", Rid}
        };

            return json;
        }
    }

    public class RID72Request : BaseRequest
    {
        public RID72Request(int season, int type)
        {
            Season = season;
            Type = type;
        }

        public override int Rid => 72;

        [JsonName("season")]
        public int Season { get; set; }
        [JsonName("type")]
        public int Type { get; set; }

        public override Json GetDebugData()
        {
            Json json = new Json();
            json["status"] = RandomEx.GetInt(0, 10);
            json["data"] = new Dictionary<string, object>
        {
            {"season", 1},
            {"type", 1}
        };

            return json;
        }
    }

    /// <summary>
    /// Id is the only payload value, sent under the key id.
    /// </summary>
    public class RID472Request : BaseRequest
    {
        public RID472Request(int id)
        {
            Id = id;
        }

        public override int Rid => 472;

        [JsonName("id")]
        public int Id { get; set; }

        public override Json GetDebugData()
        {
            Json json = new Json();
            json["status"] = RandomEx.GetInt(0, 10);
            json["data"] = new Dictionary<string, object>
        {
            {"season", 1},
            {"type", 1}
        };

            return json;
        }
    }
}
