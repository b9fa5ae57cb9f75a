// Part of the game-server stand-in: the account.* RPC methods.
using System.Text.Json.Nodes;

namespace GameServer;

public static class AccountMethods
{
    public const int StatusUnknownAccount = 20;
    public const int StatusWrongPassword = 21;

    public static Accounts Store;

    /// <summary>account.create {device, uuid} → {a, pw}: a new guest account (LoginController.OnCreateGuestAccount).</summary>
    public static JsonNode Create(Session session, JsonNode data)
    {
        var account = Store.CreateGuest((string)data?["uuid"] ?? "", (int?)data?["device"] ?? 0);
        return new JsonObject { ["a"] = account.Name, ["pw"] = account.Password };
    }

    /// <summary>account.login {a, pw = md5(md5(pw) + salt), ...} → what LoginData.SetData reads.</summary>
    public static JsonNode Login(Session session, JsonNode data)
    {
        var account = Store.Find((string)data?["a"]) ?? throw new RpcError(StatusUnknownAccount, "unknown account");
        if (!string.Equals(Accounts.PasswordHash(account.Password), (string)data["pw"], StringComparison.OrdinalIgnoreCase))
            throw new RpcError(StatusWrongPassword, "wrong password");
        Store.Update(account, a =>
        {
            if (a.LastLogin.Date != DateTime.UtcNow.Date) a.LoginDays++;
            return a.LastLogin = DateTime.UtcNow;
        });
        session.Account = account;
        return new JsonObject
        {
            ["mail"] = account.Mail != null, ["fb"] = false, ["phone"] = account.Phone != null, ["consumer"] = false, ["c_account"] = account.CustomAccount != null,
            ["ad"] = MailMethods.HasEvents(account), ["ip"] = "127.0.0.1", ["country"] = account.Country, ["day"] = account.LoginDays,
            ["achv"] = false, ["first_rename"] = false, ["fb_rename"] = false,
        };
    }

    /// <summary>
    /// A guest becoming a full member (a phone bound, or a first paid purchase) holds #fixed 10354's coins from then on, as
    /// the client's top bar sets them (TopBarPanel_Portrait.DirectBecomeMemberType); call inside Store.Update.
    /// </summary>
    public static void BecomeMember(Account x)
    {
        if (x.Phone != null || x.Orders.Count > 0) return;
        var row = Tables.Rows("#fixed").Find(r => Tables.Long(r, 0) == 10354);
        if (row != null) x.Coins = Tables.Long(row, 1);
    }

    /// <summary>account.data → what UserData.SetData reads (and the coins).</summary>
    public static JsonNode Data(Session session, JsonNode data)
    {
        var a = session.Need();
        return new JsonObject
        {
            ["aid"] = a.Aid, ["message"] = a.Message, ["nickname"] = a.Nickname, ["flag"] = a.Flag,
            ["lv"] = a.Level, ["exp"] = a.Exp, ["coins"] = a.Coins,
        };
    }
}
