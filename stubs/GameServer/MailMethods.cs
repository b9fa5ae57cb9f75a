// Part of the game-server stand-in: mail, announcements and the marquee. Each account keeps its mails and the news it
// was last given (Account.Mails, Account.News); the news comes from the stand-in's plain data file (news.json: the mails
// a new account finds, the marquee lines, the lobby banners, the bulletin and the event announcements). Editing that
// file delivers it: the accounts online get the new mails, banners and marquee lines pushed (mail.list,
// announcement.lobby_update, marquee.flush + marquee.list), the others at their next login.
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>One mail of an account, as mail.list lists it (SingleMailData).</summary>
public class Mail
{
    public int Id { get; set; }
    /// <summary>A string or a language package {"en": ..., "zn_tw": ...} (CommonLanguagePackage).</summary>
    public JsonNode Title { get; set; }
    public JsonNode Content { get; set; }
    /// <summary>[[type, id, num] ...] (ResourceItemType), or null for a mail without reward.</summary>
    public JsonArray Award { get; set; }
    public DateTime Sent { get; set; }
    /// <summary>Until when the mail stays (null: no time limit).</summary>
    public DateTime? Expires { get; set; }
    public bool Read { get; set; }
    public bool Rewarded { get; set; }
}

public static class MailMethods
{
    /// <summary>The status MailPanel answers with "already claimed" (string 1310).</summary>
    public const int StatusNoReward = 11;

    // SingleMailData.MailStateType
    private const int NoRead = 0, Read = 1, Timeout = 2;

    // ResourceItemType
    private const int Money = 1, Exp = 3, VipPoint = 4;

    /// <summary>mail.list → {"id": [id, title, state, date, content, award or null, seconds left or 0]} (SingleMailData).</summary>
    public static JsonObject List(Session session)
    {
        var a = News.Sync(session);
        return AccountMethods.Store.Update(a, acc => MailsJson(acc.Mails));
    }

    public static JsonObject MailsJson(IEnumerable<Mail> mails)
    {
        var list = new JsonObject();
        var now = DateTime.UtcNow;
        foreach (var m in mails)
        {
            bool timeout = m.Expires != null && m.Expires <= now;
            int left = m.Expires == null || timeout ? 0 : (int)Math.Ceiling((m.Expires.Value - now).TotalSeconds);
            list[m.Id.ToString()] = new JsonArray(m.Id, m.Title?.DeepClone(), timeout ? Timeout : m.Read ? Read : NoRead,
                m.Sent.ToString("yyyy-MM-dd"), m.Content?.DeepClone(), m.Award?.DeepClone(), left);
        }
        return list;
    }

    /// <summary>mail.read [ids] → {}: the mails are read.</summary>
    public static JsonNode MailRead(Session session, JsonNode data)
    {
        var a = session.Need();
        var ids = Ids(data);
        return AccountMethods.Store.Update(a, acc =>
        {
            foreach (var m in acc.Mails) if (ids.Contains(m.Id)) m.Read = true;
            return (JsonNode)new JsonObject();
        });
    }

    /// <summary>
    /// mail.reward id → {get: [[type, id, num] ...]}: the mail's award is added to the account (coins, experience, VIP
    /// points); a mail that is gone, has no award, was claimed or timed out answers StatusNoReward.
    /// </summary>
    public static JsonNode MailReward(Session session, JsonNode data)
    {
        var a = session.Need();
        int id = (int)data;
        return AccountMethods.Store.Update(a, acc =>
        {
            var m = acc.Mails.Find(x => x.Id == id);
            if (m == null || m.Award == null || m.Rewarded || m.Expires != null && m.Expires <= DateTime.UtcNow)
                throw new RpcError(StatusNoReward, "no reward to claim");
            foreach (var item in m.Award)
            {
                long num = (long)item[2];
                switch ((int)item[0])
                {
                    case Money: acc.Coins += num; break;
                    case Exp: acc.Exp += num; break;
                    case VipPoint: acc.VipPoint += (int)num; break;
                }
            }
            m.Rewarded = true;
            return (JsonNode)new JsonObject { ["get"] = m.Award.DeepClone() };
        });
    }

    /// <summary>mail.del [ids] → {}: the mails are deleted.</summary>
    public static JsonNode MailDel(Session session, JsonNode data)
    {
        var a = session.Need();
        var ids = Ids(data);
        return AccountMethods.Store.Update(a, acc =>
        {
            acc.Mails.RemoveAll(m => ids.Contains(m.Id));
            return (JsonNode)new JsonObject();
        });
    }

    private static HashSet<int> Ids(JsonNode data) =>
        data is JsonArray arr ? arr.Select(x => (int)x).ToHashSet() : new HashSet<int> { (int)data };

    /// <summary>marquee.list → {"n": [text, priority, {int: seconds between showings}]} (ServerMarqueeData).</summary>
    public static JsonObject MarqueeList(Session session) => MarqueeJson(News.Sync(session).News);

    private static JsonObject MarqueeJson(JsonObject news)
    {
        var list = new JsonObject();
        int n = 0;
        foreach (var line in Section(news, "marquee"))
        {
            var extra = new JsonObject();
            if (line["int"] != null) extra["int"] = line["int"].DeepClone();
            list[(++n).ToString()] = new JsonArray(line["text"]?.DeepClone(), line["priority"]?.DeepClone() ?? 0, extra);
        }
        return list;
    }

    /// <summary>announcement.lobby type → [{id, url, func: [type, value]} ...] (AnnouncementLobbyData): the banners of that kind.</summary>
    public static JsonArray Lobby(Session session, JsonNode data) => LobbyJson(News.Sync(session).News, (int)data);

    private static JsonArray LobbyJson(JsonObject news, int type) => new JsonArray(Section(news["lobby"], type.ToString()).Select(x => x.DeepClone()).ToArray());

    /// <summary>announcement.data type → {"id": [url, [type, value]]} (SingleAnnouncementFullData): the events of that kind.</summary>
    public static JsonNode AnnouncementData(Session session, JsonNode data)
    {
        var news = News.Sync(session).News;
        var list = new JsonObject();
        foreach (var e in Section(news["event"], ((int)data).ToString())) list[e["id"].ToString()] = FullData(e);
        return list;
    }

    /// <summary>announcement.get id → [url, [type, value]]: one event announcement (SingleAnnouncementData.CallAnnouncementGet).</summary>
    public static JsonNode AnnouncementGet(Session session, JsonNode data)
    {
        var news = News.Sync(session).News;
        int id = (int)data;
        foreach (var kind in (news["event"] as JsonObject ?? new JsonObject()))
            foreach (var e in Section(kind.Value))
                if ((int)e["id"] == id) return FullData(e);
        throw new RpcError(GameDataMethods.StatusNoRecord, "no announcement " + id);
    }

    private static JsonArray FullData(JsonNode e) => new JsonArray(e["url"]?.DeepClone(), e["func"]?.DeepClone());

    /// <summary>announcement.bulletin type → {"id": {title, start, end, func}} (SingleAnnouncementListData): activities (0) or notices (1).</summary>
    public static JsonNode AnnouncementBulletin(Session session, JsonNode data)
    {
        var news = News.Sync(session).News;
        var list = new JsonObject();
        foreach (var e in Section(news["bulletin"], ((int)data).ToString())) list[e["id"].ToString()] = e.DeepClone();
        return list;
    }

    /// <summary>Whether the account has event announcements to show (account.login's "ad", LoginData.IsShowAnnouncement).</summary>
    public static bool HasEvents(Account account)
    {
        var news = News.Sync(account).News;
        return news["event"] is JsonObject events && events.Any(kind => Section(kind.Value).Any());
    }

    private static IEnumerable<JsonNode> Section(JsonNode node, string key = null)
    {
        var list = key == null ? node : node?[key];
        return list is JsonArray arr ? arr.Where(x => x != null) : Enumerable.Empty<JsonNode>();
    }

    /// <summary>What changed for an account online when the news file changed, pushed as the real server would.</summary>
    internal static void PushChanges(Session session, JsonObject before, JsonObject after, List<Mail> newMails)
    {
        if (newMails.Count > 0) session.Push("mail.list", MailsJson(newMails));
        foreach (var type in new[] { 0, 1 })
        {
            var old = LobbyJson(before, type);
            var now = LobbyJson(after, type);
            if (!JsonNode.DeepEquals(old, now)) session.Push("announcement.lobby_update", new JsonObject { ["type"] = type, ["list"] = now });
        }
        if (!JsonNode.DeepEquals(before?["marquee"], after["marquee"]))
        {
            session.Push("marquee.flush", new JsonObject());
            session.Push("marquee.list", MarqueeJson(after));
        }
    }
}

/// <summary>The stand-in's news file (news.json beside this source, or the file GAMESERVER_NEWS names): read when it changes, delivered to the accounts.</summary>
public static class News
{
    private static readonly object Lock = new();
    private static readonly List<Session> Online = new();
    private static Timer _watch;
    private static JsonObject _news;
    private static DateTime _stamp;

    /// <summary>The data file: GAMESERVER_NEWS, else stubs/GameServer/news.json found upward from the program's folder.</summary>
    public static string File = Environment.GetEnvironmentVariable("GAMESERVER_NEWS") ?? FindNewsFile();

    /// <summary>The file's content, read again when it changed.</summary>
    public static JsonObject Current()
    {
        lock (Lock)
        {
            var stamp = System.IO.File.Exists(File) ? System.IO.File.GetLastWriteTimeUtc(File) : DateTime.MinValue;
            if (_news == null || stamp != _stamp)
            {
                _stamp = stamp;
                try { _news = stamp == DateTime.MinValue ? new JsonObject() : JsonNode.Parse(System.IO.File.ReadAllText(File)).AsObject(); }
                catch (Exception e) when (_news != null) { RpcServer.Log("news file not read: " + e.Message); }
            }
            return _news;
        }
    }

    /// <summary>Delivers the news to the session's account, and keeps the session to push later news to.</summary>
    public static Account Sync(Session session)
    {
        var account = session.Need();
        lock (Lock)
        {
            if (!Online.Contains(session)) Online.Add(session);
            _watch ??= new Timer(_ => Watch(), null, 1000, 1000);
        }
        return Sync(account);
    }

    /// <summary>Gives the account the news it has not had: the mails new since its last news (a new account: all), the rest as it is now.</summary>
    public static Account Sync(Account account) => Sync(account, out _, out _);

    private static Account Sync(Account account, out JsonObject before, out List<Mail> newMails)
    {
        var news = Current();
        JsonObject old = null;
        var added = new List<Mail>();
        AccountMethods.Store.Update(account, a =>
        {
            old = a.News;
            if (old != null && JsonNode.DeepEquals(old, news)) return 0;
            var had = Ids(old?["mail"]);
            foreach (var m in news["mail"] as JsonArray ?? new JsonArray())
            {
                if (m == null || had.Contains((int)m["id"])) continue;
                int days = (int?)m["days"] ?? 0;
                var mail = new Mail
                {
                    Id = a.Mails.Count == 0 ? 1 : a.Mails.Max(x => x.Id) + 1, Title = m["title"]?.DeepClone(), Content = m["content"]?.DeepClone(),
                    Award = m["award"]?.DeepClone() as JsonArray, Sent = DateTime.UtcNow, Expires = days > 0 ? DateTime.UtcNow.AddDays(days) : null,
                };
                a.Mails.Add(mail);
                added.Add(mail);
            }
            a.News = (JsonObject)news.DeepClone();
            return 0;
        });
        before = old;
        newMails = added;
        return account;
    }

    private static HashSet<int> Ids(JsonNode list) =>
        list is JsonArray arr ? arr.Where(x => x?["id"] != null).Select(x => (int)x["id"]).ToHashSet() : new HashSet<int>();

    /// <summary>Each second: if the file changed, the accounts online get what changed pushed.</summary>
    private static void Watch()
    {
        Session[] online;
        lock (Lock) online = Online.ToArray();
        foreach (var session in online)
        {
            var account = session.Account;
            if (account == null || account.News != null && JsonNode.DeepEquals(account.News, Current())) continue;
            Sync(account, out var before, out var newMails);
            try { MailMethods.PushChanges(session, before, account.News, newMails); }
            catch (Exception) { lock (Lock) Online.Remove(session); }
        }
    }

    private static string FindNewsFile()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string file = Path.Combine(dir.FullName, "stubs", "GameServer", "news.json");
            if (System.IO.File.Exists(file)) return file;
        }
        return Path.Combine(AppContext.BaseDirectory, "news.json");
    }
}
