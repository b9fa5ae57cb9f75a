// Part of the game-server stand-in: the register.* RPC methods (bind the account to a mail, a phone or a custom account,
// and log in with one of them), account.ip_country, account.phone_country and sys.report. A code the real server would
// send by mail or SMS is printed on this console; pending codes are kept in memory, bindings in the accounts file.
// Facebook is not available here: the client's Facebook stand-in fails before any register.fb* is sent.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer;

public static class RegisterMethods
{
    /// <summary>Seconds a code stays valid (the client counts it down), seconds before a resend, resends and wrong tries allowed.</summary>
    public const int CodeSeconds = 300, ResendSeconds = 60, MaxResends = 3, MaxTries = 5;

    /// <summary>The countries whose phones get SMS here (account.phone_country).</summary>
    public static readonly string[] PhoneCountries = { "TW", "HK", "MO", "CN", "MY", "SG", "US" };

    // ResourceItemType.Money and the #fixed row of the phone binding award
    private const int Money = 1, PhoneAwardId = 11701;

    /// <summary>A code sent to a mail or phone: to bind it to account Aid (Bind) or to log in with it.</summary>
    private class Pending
    {
        public int Aid;
        public bool Bind;
        public string Code;
        public DateTime Sent, Expires;
        public int Tries, Resends;
    }

    // target ("mail:a@b.c", "phone:+886912345678") → its code
    private static readonly Dictionary<string, Pending> Codes = new();

    #region mail
    /// <summary>register.mail "mail" → {t}: a code to bind the mail (11 already bound, 12 not a mail).</summary>
    public static JsonNode Mail(Session session, JsonNode data)
    {
        var a = session.Need();
        string mail = ParseMail(data);
        if (mail == null) throw new RpcError(12, "not a mail");
        if (AccountOf("mail", mail) != null) throw new RpcError(11, "mail already bound");
        return Send("mail", mail, a.Aid, true);
    }

    /// <summary>register.mail_verify "code" → {}: binds the mail (11 wrong code, 12 no code, 13 bound meanwhile, 14 too many tries).</summary>
    public static JsonNode MailVerify(Session session, JsonNode data)
    {
        var a = session.Need();
        string mail = VerifyBind("mail", a, (string)data, wrong: 11, none: 12, tooMany: 14);
        if (AccountOf("mail", mail) != null) throw new RpcError(13, "mail already bound");
        AccountMethods.Store.Update(a, x => x.Mail = mail);
        return new JsonObject();
    }

    /// <summary>register.mail_login [mail, lang] → {t}: a code to log in with the mail (11 no account has it).</summary>
    public static JsonNode MailLogin(Session session, JsonNode data)
    {
        string mail = ParseMail(data?[0]);
        var a = (mail != null ? AccountOf("mail", mail) : null) ?? throw new RpcError(11, "no account with this mail");
        return Send("mail", mail, a.Aid, false);
    }

    /// <summary>register.mail_login_verify [mail, code] → {a, pw} (11 wrong or no code, 12 too many tries).</summary>
    public static JsonNode MailLoginVerify(Session session, JsonNode data)
    {
        return Credentials(VerifyLogin("mail", ParseMail(data?[0]) ?? "", (string)data?[1], wrong: 11, tooMany: 12));
    }
    #endregion

    #region phone
    /// <summary>register.phone "+886..." → {t}: a code to bind the phone (11 account has one, 12 not a phone, 15 already bound).</summary>
    public static JsonNode Phone(Session session, JsonNode data)
    {
        var a = session.Need();
        string phone = ParsePhone(data);
        if (phone == null) throw new RpcError(12, "not a phone number");
        if (AccountOf("phone", phone) != null) throw new RpcError(15, "phone already bound");
        if (a.Phone != null) throw new RpcError(11, "account has a phone");
        return Send("phone", phone, a.Aid, true);
    }

    /// <summary>register.phone_verify "code" → {}: binds the phone (11 wrong code, 12 no code, 13 bound meanwhile, 14 too many tries).</summary>
    public static JsonNode PhoneVerify(Session session, JsonNode data)
    {
        var a = session.Need();
        string phone = VerifyBind("phone", a, (string)data, wrong: 11, none: 12, tooMany: 14);
        if (AccountOf("phone", phone) != null) throw new RpcError(13, "phone already bound");
        BindPhone(a, phone);
        return new JsonObject();
    }

    /// <summary>register.phone_resend {phone, lang} → {t}: a new code (11 no code asked, 12 too soon, 13 too many resends).</summary>
    public static JsonNode PhoneResend(Session session, JsonNode data)
    {
        string phone = ParsePhone(data?["phone"]) ?? "";
        Pending p;
        lock (Codes) Codes.TryGetValue("phone:" + phone, out p);
        if (p == null || p.Expires < DateTime.UtcNow) throw new RpcError(11, "no code asked");
        if ((DateTime.UtcNow - p.Sent).TotalSeconds < ResendSeconds) throw new RpcError(12, "too soon");
        if (p.Resends >= MaxResends) throw new RpcError(13, "too many resends");
        int resends = p.Resends + 1;
        var answer = Send("phone", phone, p.Aid, p.Bind);
        lock (Codes) Codes["phone:" + phone].Resends = resends;
        return answer;
    }

    /// <summary>register.phone_login [phone, lang, autoCreate] → {t}: a code to log in (11 not a phone, 13 no account has it and none is to be made).</summary>
    public static JsonNode PhoneLogin(Session session, JsonNode data)
    {
        string phone = ParsePhone(data?[0]) ?? throw new RpcError(11, "not a phone number");
        var a = AccountOf("phone", phone);
        if (a == null && (int?)data[2] != 1) throw new RpcError(13, "phone not bound");
        return Send("phone", phone, a?.Aid ?? 0, false);
    }

    /// <summary>
    /// register.phone_login_verify {code: [phone, code], device, acc?, pw?} → {a, pw} (11 wrong or no code, 12 too many
    /// tries): the account bound to the phone; else the phone is bound to the account acc/pw names, or to a new one.
    /// </summary>
    public static JsonNode PhoneLoginVerify(Session session, JsonNode data)
    {
        string phone = ParsePhone(data?["code"]?[0]) ?? "";
        var a = VerifyLogin("phone", phone, (string)data["code"][1], wrong: 11, tooMany: 12);
        if (a == null)
        {
            var named = AccountMethods.Store.Find((string)data["acc"]);
            bool owner = named != null && named.Phone == null
                && string.Equals(Accounts.PasswordHash(named.Password), (string)data["pw"], StringComparison.OrdinalIgnoreCase);
            a = owner ? named : AccountMethods.Store.CreateGuest("", (int?)data["device"] ?? 0);
            BindPhone(a, phone);
        }
        return Credentials(a);
    }

    /// <summary>register.phone_check {acc, pw} → {bind}: whether the account has a phone.</summary>
    public static JsonNode PhoneCheck(Session session, JsonNode data)
    {
        var a = AccountMethods.Store.Find((string)data?["acc"]) ?? throw new RpcError(AccountMethods.StatusUnknownAccount, "unknown account");
        if (!string.Equals(Accounts.PasswordHash(a.Password), (string)data["pw"], StringComparison.OrdinalIgnoreCase))
            throw new RpcError(AccountMethods.StatusWrongPassword, "wrong password");
        return new JsonObject { ["bind"] = a.Phone != null };
    }
    #endregion

    #region custom account
    /// <summary>register.c_account [name, pw] → {}: binds a name and password (11 account has one, 12 not 6-10 letters/digits, 13 name taken).</summary>
    public static JsonNode CustomAccount(Session session, JsonNode data)
    {
        var a = session.Need();
        string name = (string)data?[0] ?? "";
        if (a.CustomAccount != null) throw new RpcError(11, "account has a custom account");
        if (!Regex.IsMatch(name, "^[A-Za-z0-9]{6,10}$")) throw new RpcError(12, "not 6-10 letters or digits");
        if (AccountOf("c_account", name) != null) throw new RpcError(13, "name taken");
        AccountMethods.Store.Update(a, x => { x.CustomAccount = name; return x.CustomPassword = (string)data[1]; });
        return new JsonObject();
    }

    /// <summary>register.c_account_login [name, pw] → {a, pw} (11 unknown name or wrong password).</summary>
    public static JsonNode CustomAccountLogin(Session session, JsonNode data)
    {
        var a = AccountOf("c_account", (string)data?[0] ?? "");
        if (a == null || !string.Equals(a.CustomPassword, (string)data[1], StringComparison.OrdinalIgnoreCase))
            throw new RpcError(11, "wrong account or password");
        return Credentials(a);
    }
    #endregion

    #region account, sys
    /// <summary>account.ip_country → {country}: the logged-in account's country, else the default one.</summary>
    public static JsonNode IpCountry(Session session, JsonNode data) =>
        new JsonObject { ["country"] = session.Account?.Country ?? new Account().Country };

    /// <summary>account.phone_country → ["TW", ...]: the countries whose phones get SMS here.</summary>
    public static JsonNode PhoneCountry(Session session, JsonNode data) =>
        new JsonArray(PhoneCountries.Select(c => (JsonNode)c).ToArray());

    /// <summary>sys.report → the address of the report page for this account.</summary>
    public static JsonNode Report(Session session, JsonNode data) =>
        $"http://127.0.0.1:{Program.HttpPort}/report?aid={session.Need().Aid}";
    #endregion

    /// <summary>Makes a code for the target, prints it as the mail or SMS would carry it, and answers {t}.</summary>
    private static JsonNode Send(string kind, string target, int aid, bool bind)
    {
        string code = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
        lock (Codes) Codes[kind + ":" + target] = new Pending { Aid = aid, Bind = bind, Code = code, Sent = DateTime.UtcNow, Expires = DateTime.UtcNow.AddSeconds(CodeSeconds) };
        Console.WriteLine($"[{(kind == "mail" ? "mail" : "sms")}] to {target}: your verification code is {code}");
        return new JsonObject { ["t"] = CodeSeconds };
    }

    /// <summary>The target the account asked to bind, once the code matches.</summary>
    private static string VerifyBind(string kind, Account a, string code, int wrong, int none, int tooMany)
    {
        lock (Codes)
        {
            var entry = Codes.FirstOrDefault(c => c.Key.StartsWith(kind + ":") && c.Value.Bind && c.Value.Aid == a.Aid);
            if (entry.Value == null || entry.Value.Expires < DateTime.UtcNow) throw new RpcError(none, "no code asked or it expired");
            Check(entry.Key, entry.Value, code, wrong, tooMany);
            return entry.Key.Substring(kind.Length + 1);
        }
    }

    /// <summary>The account the login code was sent for (null: none yet), once the code matches.</summary>
    private static Account VerifyLogin(string kind, string target, string code, int wrong, int tooMany)
    {
        lock (Codes)
        {
            if (!Codes.TryGetValue(kind + ":" + target, out var p) || p.Bind || p.Expires < DateTime.UtcNow) throw new RpcError(wrong, "no code asked or it expired");
            Check(kind + ":" + target, p, code, wrong, tooMany);
            return AccountOf(kind, target);
        }
    }

    private static void Check(string key, Pending p, string code, int wrong, int tooMany)
    {
        if (p.Tries >= MaxTries) throw new RpcError(tooMany, "too many wrong codes");
        if (p.Code != code?.Trim()) { p.Tries++; throw new RpcError(wrong, "wrong code"); }
        Codes.Remove(key);
    }

    private static void BindPhone(Account a, string phone)
    {
        long award = Tables.Rows("#fixed").Where(r => Tables.Long(r, 0) == PhoneAwardId).Select(r => Tables.Long(r, 1)).FirstOrDefault();
        AccountMethods.Store.Update(a, x => { AccountMethods.BecomeMember(x); x.Phone = phone; return x.Coins += award; });
        Console.WriteLine($"[rpc] {a.Name} bound to {phone}, {award} coins");
    }

    private static Account AccountOf(string kind, string target) => AccountMethods.Store.Find(a =>
        kind == "mail" ? string.Equals(a.Mail, target, StringComparison.OrdinalIgnoreCase)
        : kind == "phone" ? a.Phone == target
        : string.Equals(a.CustomAccount, target, StringComparison.OrdinalIgnoreCase));

    private static JsonObject Credentials(Account a) => new JsonObject { ["a"] = a.Name, ["pw"] = a.Password };

    private static string ParseMail(JsonNode node)
    {
        string mail = (node as JsonValue)?.TryGetValue(out string s) == true ? s.Trim() : null;
        return mail != null && Regex.IsMatch(mail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? mail : null;
    }

    private static string ParsePhone(JsonNode node)
    {
        string phone = (node as JsonValue)?.TryGetValue(out string s) == true ? s.Trim() : null;
        return phone != null && Regex.IsMatch(phone, @"^\+\d{8,15}$") ? phone : null;
    }
}
