// Part of the game-server stand-in: the popularize (referral) system (popularize.*; PopularizeData, PopularizeCodePanel,
// PopularizeSystemPanel, GetBonusListPanel). An account's code is its aid. A new account may enter another, older
// account's code within CodeDays of its creation, once; it is then a member of that account. A member earns its inviter
// one point on each day it logs in (popularize.info, which the client asks at every login) for MemberDays from entering
// the code, the day it enters it counting. The inviter takes its members' points (popularize.get_point): #fixed 11301
// coins a point and one stamp package (#stamp_book#stamp_pack 1) of stamps drawn as a spin's are (StampMethods.Draw).
//   member  [aid, nickname, point, days left, points accumulated, is full member]   (SinglePopularizeMemberData)
using System.Text.Json.Nodes;

namespace GameServer;

public static class PopularizeMethods
{
    // Server.API.ResultCode: the statuses the client answers with its own messages
    public const int StatusSelf = 51;            // input_code: its own code; get_point: no points to take
    public const int StatusEntered = 52;         // input_code: a code was entered already
    public const int StatusNoCode = 53;          // input_code: no account has this code
    public const int StatusClosed = 55;          // input_code: the time to enter a code is over
    public const int StatusNotOlder = 56;        // input_code: the code's account is newer than the account
    public const int StatusNoPoint = 51;

    public const int CodeDays = 7, MemberDays = 30, PageSize = 20, BonusListSize = 20;
    // ResourceItemType.Money, .StampPackage
    private const int Money = 1, StampPackage = 11;

    /// <summary>popularize.info → {code, done: a code entered, time: seconds left to enter one}; a member's login day counted.</summary>
    public static JsonNode Info(Session session, JsonNode data)
    {
        var a = session.Need();
        AccountMethods.Store.Update(a, x => CountDay(x));
        return new JsonObject { ["code"] = a.Aid.ToString(), ["done"] = a.Inviter != 0, ["time"] = TimeLeft(a) };
    }

    /// <summary>popularize.data_page → the number of pages of the account's members.</summary>
    public static JsonNode DataPage(Session session, JsonNode data)
    {
        int members = Members(session.Need()).Count;
        return (members + PageSize - 1) / PageSize;
    }

    /// <summary>popularize.data page (from 1) → {aid: member} of that page.</summary>
    public static JsonNode Data(Session session, JsonNode data)
    {
        int page = data is JsonValue v && v.TryGetValue(out int p) ? p : 1;
        var list = new JsonObject();
        foreach (var m in Members(session.Need()).Skip((page - 1) * PageSize).Take(PageSize))
            list[m.Aid.ToString()] = new JsonArray(m.Aid, m.Nickname, m.PopularizePoint, DaysLeft(m), m.PopularizeAccumulate,
                m.Phone != null || m.Orders.Count > 0 ? 1 : 0);
        return list;
    }

    /// <summary>popularize.counter → how many accounts entered a code.</summary>
    public static JsonNode Counter(Session session, JsonNode data)
    {
        session.Need();
        return AccountMethods.Store.Where(x => x.Inviter != 0).Count;
    }

    /// <summary>popularize.input_code code → true: the account becomes a member of the code's account.</summary>
    public static JsonNode InputCode(Session session, JsonNode data)
    {
        var a = session.Need();
        string code = data is JsonValue v && v.TryGetValue(out string s) ? s.Trim() : "";
        var inviter = int.TryParse(code, out int aid) ? AccountMethods.Store.Find(x => x.Aid == aid) : null;
        if (inviter == null) throw new RpcError(StatusNoCode, "no code " + code);
        if (inviter.Aid == a.Aid) throw new RpcError(StatusSelf, "its own code");
        if (a.Inviter != 0) throw new RpcError(StatusEntered, "a code was entered");
        if (TimeLeft(a) <= 0) throw new RpcError(StatusClosed, "the time to enter a code is over");
        if (inviter.Created > a.Created) throw new RpcError(StatusNotOlder, "the code's account is newer");
        AccountMethods.Store.Update(a, x =>
        {
            x.Inviter = inviter.Aid;
            x.InvitedAt = DateTime.UtcNow;
            return CountDay(x);
        });
        return true;
    }

    /// <summary>popularize.get_point → [[money], [stamp package, id, 1, [stamp ids]]]: the members' points taken.</summary>
    public static JsonNode GetPoint(Session session, JsonNode data)
    {
        var a = session.Need();
        var members = Members(a);
        int points = members.Sum(m => m.PopularizePoint);
        if (points <= 0) throw new RpcError(StatusNoPoint, "no points");
        foreach (var m in members) AccountMethods.Store.Update(m, x => x.PopularizePoint = 0);
        long coins = points * FixedValue(11301);
        AccountMethods.Store.Update(a, x =>
        {
            x.PopularizeBonuses.Add(new PopularizeBonus { Coins = coins, Time = DateTime.UtcNow });
            return x.Coins += coins;
        });
        var items = new JsonArray(new JsonArray(Money, 0, coins));
        var pack = Tables.Rows("#stamp_book#stamp_pack").FirstOrDefault();
        if (pack != null)
        {
            var ids = new JsonArray(StampMethods.Draw(a, (int)Tables.Long(pack, 3)).Select(id => (JsonNode)id).ToArray());
            items.Add(new JsonArray(StampPackage, (int)Tables.Long(pack, 0), 1, ids));
        }
        return items;
    }

    /// <summary>popularize.bonus_list → the latest points taken by any account: [[aid, nickname, coins, unix time] ...].</summary>
    public static JsonNode BonusList(Session session, JsonNode data)
    {
        session.Need();
        var list = new JsonArray();
        foreach (var (x, b) in AccountMethods.Store.All().SelectMany(x => x.PopularizeBonuses.Select(b => (x, b)))
                     .OrderByDescending(t => t.b.Time).Take(BonusListSize))
            list.Add(new JsonArray(x.Aid, x.Nickname, b.Coins, new DateTimeOffset(b.Time).ToUnixTimeSeconds()));
        return list;
    }

    /// <summary>A member's point for today, once a day, while it earns them; call inside Store.Update.</summary>
    private static int CountDay(Account x)
    {
        var today = DateTime.UtcNow.Date;
        if (x.Inviter == 0 || DaysLeft(x) <= 0 || x.PopularizeDay == today) return 0;
        x.PopularizeDay = today;
        x.PopularizeAccumulate++;
        return ++x.PopularizePoint;
    }

    private static List<Account> Members(Account a) => AccountMethods.Store.Where(x => x.Inviter == a.Aid).OrderBy(x => x.Aid).ToList();

    private static int TimeLeft(Account a) => Math.Max(0, (int)(a.Created.AddDays(CodeDays) - DateTime.UtcNow).TotalSeconds);

    private static int DaysLeft(Account m) => Math.Max(0, MemberDays - (int)(DateTime.UtcNow.Date - m.InvitedAt.Date).TotalDays);

    private static long FixedValue(int id) =>
        Tables.Rows("#fixed").Where(r => Tables.Long(r, 0) == id).Select(r => Tables.Long(r, 1)).FirstOrDefault();
}

/// <summary>Points taken by an account (popularize.get_point): the coins and when.</summary>
public class PopularizeBonus
{
    public long Coins { get; set; }
    public DateTime Time { get; set; }
}
