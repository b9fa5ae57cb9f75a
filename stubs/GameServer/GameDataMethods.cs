// Part of the game-server stand-in: the methods the client sends right after logging in (LoginController.LoadGameDatas,
// BonusStampsData.StartAskData, DealData ...), answering what a new account holds: its coins, level and experience,
// the machines of the shipped slotset table, and empty lists where the account has nothing yet (mail, friends ...).
using System.Text.Json.Nodes;

namespace GameServer;

public static class GameDataMethods
{
    /// <summary>StatusCode.NO_RECORD: the client takes it as "nothing of this kind" (HourAwardData_Payment ...).</summary>
    public const int StatusNoRecord = 1;

    /// <summary>Seconds online until the first online award (OnlineAwardData counts it down).</summary>
    public const int OnlineAwardSeconds = 600;

    // ResourceItemType
    private const int Money = 1, Exp = 3, VipPoint = 4;

    /// <summary>res.update ["_login"] → [[type, id, num] ...]: what the account holds (UserData starts at 0 and adds them).</summary>
    public static JsonNode ResUpdate(Session session, JsonNode data)
    {
        var a = session.Need();
        return new JsonArray(Item(Money, a.Coins), Item(Exp, a.Exp), Item(VipPoint, a.VipPoint));
    }

    private static JsonArray Item(int type, long num) => new JsonArray(type, 0, num);

    /// <summary>profile.vip_timer → seconds of VIP time left (UserData.VipTimer).</summary>
    public static JsonNode VipTimer(Session session, JsonNode data)
    {
        session.Need();
        return 0;
    }

    /// <summary>
    /// slot.data [{type}] → {type, slot: {"id": {} | {"lock": 1}, "jp": {"jp type": amount}}} (SlotData.SetData): every machine
    /// of the shipped #slotset table that is not "coming soon", locked while the account's level is below its open level or,
    /// for a guest, while the machine is not open to guests; its JPs at bet rate 1 as slot.jp gives them (fixed 2001~2005).
    /// </summary>
    public static JsonNode SlotData(Session session, JsonNode data)
    {
        var a = session.Need();
        int type = data is JsonObject o && o["type"] != null ? (int)o["type"] : 0;
        var slots = new JsonObject();
        var jps = SlotMethods.Jp(session, null);
        foreach (var row in Tables.Rows("#slotset"))
        {
            if (Tables.Bool(row, 1)) continue;                       // ComingSoon: the client adds those itself
            int id = (int)Tables.Long(row, 0);
            bool guestOpen = Tables.Long(row, 8) != 0;               // GuestOpen
            int openLevel = (int)Tables.Long(row, 9);                // OpenLevel
            var slot = new JsonObject();
            if (!guestOpen || a.Level < openLevel) slot["lock"] = 1;
            if (jps[id.ToString()] is JsonNode jp) slot["jp"] = jp.DeepClone();
            slots[id.ToString()] = slot;
        }
        return new JsonObject { ["type"] = type, ["slot"] = slots };
    }

    /// <summary>mail.list → {"mail id": mail ...}: the account's mails (MailMethods; a new account's come from the news file).</summary>
    public static JsonNode MailList(Session session, JsonNode data)
    {
        return MailMethods.List(session);
    }

    /// <summary>wheel_award.data → {} (the wheel can be spun now) or {s: seconds until it can} (WheelAwardData).</summary>
    public static JsonNode WheelAward(Session session, JsonNode data)
    {
        var a = session.Need();
        return AwardMethods.Wait(AwardMethods.WheelAwardWait(a));
    }

    /// <summary>
    /// online_award.data → {d: awards ready, s: seconds until the next} (OnlineAwardData), counted from the login or the
    /// last award taken, at most OnlineAwardData.MAX_RECEIVE (3) ready; with 3 ready no more is counted (no "s").
    /// </summary>
    public static JsonNode OnlineAward(Session session, JsonNode data)
    {
        var a = session.Need();
        int online = AwardMethods.OnlineSeconds(a);
        int ready = Math.Min(AwardMethods.OnlineAwardMax, online / OnlineAwardSeconds);
        var answer = new JsonObject { ["d"] = ready };
        if (ready < AwardMethods.OnlineAwardMax) answer["s"] = OnlineAwardSeconds - online % OnlineAwardSeconds;
        return answer;
    }

    /// <summary>hour_award.data → {} (the hourly award can be taken now) or {s: seconds until it can} (HourAwardData).</summary>
    public static JsonNode HourAward(Session session, JsonNode data)
    {
        var a = session.Need();
        return AwardMethods.Wait(AwardMethods.HourAwardWait(a));
    }

    /// <summary>hour2_award.data: the buyers' hourly award; an account that never bought has none (NO_RECORD).</summary>
    public static JsonNode Hour2Award(Session session, JsonNode data)
    {
        session.Need();
        throw new RpcError(StatusNoRecord, "no record");
    }

    /// <summary>marquee.list → {"id": marquee ...} (MarqueeData): the account's marquee lines (MailMethods).</summary>
    public static JsonNode MarqueeList(Session session, JsonNode data)
    {
        return MailMethods.MarqueeList(session);
    }

    /// <summary>popularize.info → {code: the account's invitation code, done: invited by someone, time} (PopularizeData, PopularizeMethods).</summary>
    public static JsonNode PopularizeInfo(Session session, JsonNode data)
    {
        return PopularizeMethods.Info(session, data);
    }

    /// <summary>popularize.data_page → number of pages of invited members (PopularizeMethods).</summary>
    public static JsonNode PopularizeDataPage(Session session, JsonNode data)
    {
        return PopularizeMethods.DataPage(session, data);
    }

    /// <summary>
    /// mission.general_info → {d: [{i: id, s: state, p: [progress, goal]} ...], dt: seconds to the day's end} (MissionData.SetDailyMissionData):
    /// the rows of #mission#general one after the other; the one after those claimed today is open, done once the spins
    /// counted for it (ProfileMethods.Spun) reach its goal.
    /// </summary>
    public static JsonNode MissionGeneralInfo(Session session, JsonNode data)
    {
        var a = session.Need();
        var p = AccountMethods.Store.Update(a, x => { ProfileMethods.NewDay(x.Play ??= new PlayRecord()); return x.Play; });
        var list = new JsonArray();
        var rows = Tables.Rows("#mission#general");
        for (int i = 0; i < rows.Count; i++)
        {
            long goal = ProfileMethods.Cond(rows[i]);
            int state = i < p.DailyReceived ? ProfileMethods.Received : i > p.DailyReceived ? ProfileMethods.NoOpen
                : p.DailyProgress >= goal ? ProfileMethods.Done : ProfileMethods.Open;
            var m = new JsonObject { ["i"] = Tables.Long(rows[i], 0), ["s"] = state };
            if (state == ProfileMethods.Open || state == ProfileMethods.Done) m["p"] = new JsonArray(p.DailyProgress, goal);
            list.Add(m);
        }
        var now = DateTime.UtcNow;
        return new JsonObject { ["d"] = list, ["dt"] = (int)(now.Date.AddDays(1) - now).TotalSeconds };
    }

    /// <summary>mission.general_remain → {dt: seconds to the day's end, remain: daily missions not yet claimed} (LobbyBottomPanel_DailyMission).</summary>
    public static JsonNode MissionGeneralRemain(Session session, JsonNode data)
    {
        var info = MissionGeneralInfo(session, data);
        int remain = info["d"].AsArray().Count(m => (int)m["s"] != ProfileMethods.Received);
        return new JsonObject { ["dt"] = (int)info["dt"], ["remain"] = remain };
    }

    /// <summary>announcement.lobby type → [banner ...] (LobbySelectMachinePanel's main and carousel banners): the account's (MailMethods).</summary>
    public static JsonNode AnnouncementLobby(Session session, JsonNode data)
    {
        return MailMethods.Lobby(session, data);
    }

    /// <summary>ad.state → ok when a reward video may be watched now (AnnouncementWatchAdObj.CheckStatus).</summary>
    public static JsonNode AdState(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject();
    }

    /// <summary>How long a deal runs once offered (DealData counts it down).</summary>
    public const int DealSeconds = 1800;

    /// <summary>
    /// purchase.deal getNew → {id, alive: seconds left} (DealData): asked anew (1, after the shop is closed) an account without a
    /// running deal gets the first row of #shop#deal for DealSeconds; at login (0) the running deal, if any; otherwise no "alive".
    /// </summary>
    public static JsonNode PurchaseDeal(Session session, JsonNode data)
    {
        var a = session.Need();
        var deals = Tables.Rows("#shop#deal");
        if (deals.Count == 0) return new JsonObject { ["id"] = 0 };
        bool getNew = data is JsonValue v && v.TryGetValue(out int n) && n == 1;
        var now = DateTime.UtcNow;
        if (getNew && a.DealEnd <= now) AccountMethods.Store.Update(a, x => x.DealEnd = now.AddSeconds(DealSeconds));
        var deal = new JsonObject { ["id"] = Tables.Long(deals[0], 0) };
        if (a.DealEnd > now) deal["alive"] = (int)Math.Ceiling((a.DealEnd - now).TotalSeconds);
        return deal;
    }

    /// <summary>
    /// friend.fb → {data: {aid: friend}, map: {aid: fb id}, got} (FriendData): no Facebook friends. Sent at every login:
    /// the account is online from here on (FriendMethods).
    /// </summary>
    public static JsonNode FriendFb(Session session, JsonNode data)
    {
        FriendMethods.Need(session);
        return new JsonObject { ["data"] = new JsonObject(), ["map"] = new JsonObject(), ["got"] = 0 };
    }
}
