// Part of the game-server stand-in: the awards (daily, wheel, online, hourly), the out-of-coins offers (resurrect,
// announcement.nomoney). Each award's rule is kept per account from the times in its file (Account.*AwardTime): the
// daily award once a UTC day, the wheel every WheelAwardSeconds, the hourly award every hour, the online award after
// OnlineAwardSeconds online; the amounts come from the shipped tables (#fixed, #level#level_money, #level#level_vip,
// #probability_form), as the client shows them.
using System.Text.Json.Nodes;

namespace GameServer;

public static class AwardMethods
{
    /// <summary>The client's "nothing to take" (LobbyDailyAwardPanel, LobbyWheelAwardPanel ... stay silent on it).</summary>
    public const int StatusNotNow = 11;
    /// <summary>The hourly award's "not yet" (AnnouncementHourAwardObj shows string 27503).</summary>
    public const int StatusNotYet = 12;

    public const int WheelAwardSeconds = 4 * 3600;
    public const int HourAwardSeconds = 3600;
    /// <summary>OnlineAwardData.MAX_RECEIVE.</summary>
    public const int OnlineAwardMax = 3;
    /// <summary>LobbyWheelAwardPanel: 16 zones, friends' bonus counted up to 10.</summary>
    private const int WheelZones = 16;

    // ResourceItemType.Money
    private const int Money = 1;

    /// <summary>{} when due, else {s: seconds to wait}.</summary>
    public static JsonObject Wait(int seconds) => seconds > 0 ? new JsonObject { ["s"] = seconds } : new JsonObject();

    private static int Left(DateTime last, int every) => (int)Math.Ceiling(Math.Max(0, every - (DateTime.UtcNow - last).TotalSeconds));

    public static int WheelAwardWait(Account a) => Left(a.WheelAwardTime, WheelAwardSeconds);

    public static int HourAwardWait(Account a) => Left(a.HourAwardTime, HourAwardSeconds);

    /// <summary>Seconds online counted for the online award: since the login or the last award taken, whichever is later.</summary>
    public static int OnlineSeconds(Account a)
    {
        var from = a.OnlineAwardTime > a.LastLogin ? a.OnlineAwardTime : a.LastLogin;
        return (int)Math.Max(0, (DateTime.UtcNow - from).TotalSeconds);
    }

    private static JsonArray Coins(long num) => new JsonArray(new JsonArray(Money, 0, num));

    private static long AddCoins(Account a, long num, Action<Account> note) =>
        AccountMethods.Store.Update(a, x => { note(x); return x.Coins += num; });

    #region daily_award

    private static bool DailyTaken(Account a) => a.DailyAwardTime.Date == DateTime.UtcNow.Date;

    /// <summary>The day of the run the next daily award is (1..7): the run goes on when yesterday's was taken.</summary>
    private static int NextDailyDay(Account a) =>
        a.DailyAwardTime.Date == DateTime.UtcNow.Date.AddDays(-1) && a.DailyAwardDays < 7 ? a.DailyAwardDays + 1 : 1;

    /// <summary>daily_award.data → {d: the run's day not taken yet (LobbyDailyAwardPanel checks the days before it), s: seconds to the next day if taken today} (DailyAwardData).</summary>
    public static JsonNode DailyData(Session session, JsonNode data)
    {
        var a = session.Need();
        if (!DailyTaken(a)) return new JsonObject { ["d"] = NextDailyDay(a) };
        var now = DateTime.UtcNow;
        return new JsonObject { ["d"] = a.DailyAwardDays + 1, ["s"] = (int)Math.Ceiling((now.Date.AddDays(1) - now).TotalSeconds) };
    }

    /// <summary>daily_award.get → {d: the day taken, get: [[money, 0, #fixed 10200+d]]}; taken today already: status 11.</summary>
    public static JsonNode DailyGet(Session session, JsonNode data)
    {
        var a = session.Need();
        if (DailyTaken(a)) throw new RpcError(StatusNotNow, "daily award taken today");
        int day = NextDailyDay(a);
        long num = (long)Fixed(10200 + day);
        AddCoins(a, num, x => { x.DailyAwardDays = day; x.DailyAwardTime = DateTime.UtcNow; });
        return new JsonObject { ["d"] = day, ["get"] = Coins(num) };
    }

    #endregion

    #region wheel_award

    /// <summary>
    /// wheel_award.get → {d: login days, fn: friends, wn: the zone the wheel stops on (1..16), get}: the zone's coins of
    /// the level's #probability_form row, raised by the day, friends and VIP bonuses as LobbyWheelAwardPanel adds them.
    /// Not due yet: status 11.
    /// </summary>
    public static JsonNode WheelGet(Session session, JsonNode data)
    {
        var a = session.Need();
        if (WheelAwardWait(a) > 0) throw new RpcError(StatusNotNow, "wheel not ready");
        int day = Math.Clamp(a.LoginDays, 1, 7), friends = 0, zone = Random.Shared.Next(1, WheelZones + 1);
        var form = Tables.Rows("#probability_form").Find(r => Tables.Long(r, 0) == LevelMoney(a.Level, 7));
        long quantity = form == null ? 0 : Tables.Long(form, 3 * zone);   // id, then type_n, items_n, quantity_n
        double bonus = 1 + Fixed(13441 + day - 1) * 0.01 + (friends > 0 ? Fixed(13421 + friends - 1) * 0.01 : 0) + Vip(a, 24);
        long num = (long)Math.Round(quantity * bonus);
        AddCoins(a, num, x => x.WheelAwardTime = DateTime.UtcNow);
        return new JsonObject { ["d"] = day, ["fn"] = friends, ["wn"] = zone, ["get"] = Coins(num) };
    }

    /// <summary>golden_wheel.data → {t: golden wheel spins held} (GoldenWheelData): they come with purchases, and billing answers unpaid here.</summary>
    public static JsonNode GoldenWheelData(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject { ["t"] = 0 };
    }

    #endregion

    #region online_award, hour_award

    /// <summary>online_award.get → {get: [[money, 0, level money101 × awards ready]]}; none ready: status 11. Starts the next count.</summary>
    public static JsonNode OnlineGet(Session session, JsonNode data)
    {
        var a = session.Need();
        int ready = Math.Min(OnlineAwardMax, OnlineSeconds(a) / GameDataMethods.OnlineAwardSeconds);
        if (ready == 0) throw new RpcError(StatusNotNow, "online award not ready");
        long num = LevelMoney(a.Level, 5) * ready;
        AddCoins(a, num, x => x.OnlineAwardTime = DateTime.UtcNow);
        return new JsonObject { ["get"] = Coins(num) };
    }

    /// <summary>hour_award.get → {get: [[money, 0, level money102 × VIP set15]]} (as LobbyBottomPanel_HourAward shows it); not due: status 12.</summary>
    public static JsonNode HourGet(Session session, JsonNode data)
    {
        var a = session.Need();
        if (HourAwardWait(a) > 0) throw new RpcError(StatusNotYet, "hour award not ready");
        long num = (long)(LevelMoney(a.Level, 6) * Vip(a, 20));
        AddCoins(a, num, x => x.HourAwardTime = DateTime.UtcNow);
        return new JsonObject { ["get"] = Coins(num) };
    }

    /// <summary>hour2_award.get: the buyers' hourly award, as hour2_award.data: an account that never bought has none (NO_RECORD).</summary>
    public static JsonNode Hour2Get(Session session, JsonNode data) => GameDataMethods.Hour2Award(session, data);

    #endregion

    #region out of coins

    /// <summary>Resurrect is offered once a UTC day, when the coins are below the VIP row's set7.</summary>
    private static bool CanResurrect(Account a) => a.ResurrectTime.Date != DateTime.UtcNow.Date && a.Coins < Vip(a, 7);

    /// <summary>resurrect.check → {} when the offer stands (ResurrectRewardPanel), else status 11.</summary>
    public static JsonNode ResurrectCheck(Session session, JsonNode data)
    {
        var a = session.Need();
        if (!CanResurrect(a)) throw new RpcError(StatusNotNow, "no resurrect");
        return new JsonObject();
    }

    /// <summary>resurrect.get → [[money, 0, VIP set8]]; the offer not standing: status 11.</summary>
    public static JsonNode ResurrectGet(Session session, JsonNode data)
    {
        var a = session.Need();
        if (!CanResurrect(a)) throw new RpcError(StatusNotNow, "no resurrect");
        long num = (long)Vip(a, 8);
        AddCoins(a, num, x => x.ResurrectTime = DateTime.UtcNow);
        return Coins(num);
    }

    /// <summary>announcement.nomoney bet → [ids of #shop#nomoney] (GetCoinsPanel shows them in their sort order).</summary>
    public static JsonNode NoMoney(Session session, JsonNode data)
    {
        session.Need();
        var ids = new JsonArray();
        foreach (var row in Tables.Rows("#shop#nomoney")) ids.Add((int)Tables.Long(row, 0));
        return ids;
    }

    #endregion

    #region tables

    /// <summary>#fixed's value of an id (0 when not shipped).</summary>
    private static double Fixed(int id)
    {
        var row = Tables.Rows("#fixed").Find(r => Tables.Long(r, 0) == id);
        return row == null ? 0 : Number(row, 1);
    }

    /// <summary>A cell of #level#level_money's row for the level (the last row whose lv is at most the level).</summary>
    private static long LevelMoney(int level, int column)
    {
        JsonArray found = null;
        foreach (var row in Tables.Rows("#level#level_money"))
            if (Tables.Long(row, 1) <= level) found = row;
        return found == null ? 0 : Tables.Long(found, column);
    }

    /// <summary>A cell of #level#level_vip's row for the account's VIP level (rows from VIP 0, reached at set1 points).</summary>
    private static double Vip(Account a, int column)
    {
        JsonArray found = null;
        foreach (var row in Tables.Rows("#level#level_vip"))
            if (Tables.Long(row, 1) <= a.VipPoint) found = row;
        return found == null ? 0 : Number(found, column);
    }

    private static double Number(JsonArray row, int i) =>
        i < row.Count && row[i] is JsonValue v && v.TryGetValue(out double d) ? d : Tables.Long(row, i);

    #endregion
}
