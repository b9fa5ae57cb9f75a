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
    /// slot.data [{type}] → {type, slot: {"id": {} | {"lock": 1}}} (SlotData.SetData): every machine of the shipped
    /// #slotset table that is not "coming soon", locked while the account's level is below its open level or, for a
    /// guest, while the machine is not open to guests.
    /// </summary>
    public static JsonNode SlotData(Session session, JsonNode data)
    {
        var a = session.Need();
        int type = data is JsonObject o && o["type"] != null ? (int)o["type"] : 0;
        var slots = new JsonObject();
        foreach (var row in Tables.Rows("#slotset"))
        {
            if (Tables.Bool(row, 1)) continue;                       // ComingSoon: the client adds those itself
            int id = (int)Tables.Long(row, 0);
            bool guestOpen = Tables.Long(row, 8) != 0;               // GuestOpen
            int openLevel = (int)Tables.Long(row, 9);                // OpenLevel
            var slot = new JsonObject();
            if (!guestOpen || a.Level < openLevel) slot["lock"] = 1;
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
        session.Need();
        return new JsonObject();
    }

    /// <summary>online_award.data → {d: awards ready, s: seconds until the next} (OnlineAwardData), counted from the login.</summary>
    public static JsonNode OnlineAward(Session session, JsonNode data)
    {
        var a = session.Need();
        int online = (int)Math.Max(0, (DateTime.UtcNow - a.LastLogin).TotalSeconds);
        int ready = online / OnlineAwardSeconds;
        return new JsonObject { ["d"] = ready, ["s"] = OnlineAwardSeconds - online % OnlineAwardSeconds };
    }

    /// <summary>hour_award.data → {} (the hourly award can be taken now) or {s: seconds until it can} (HourAwardData).</summary>
    public static JsonNode HourAward(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject();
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

    /// <summary>popularize.info → {code: the account's invitation code, done: invited by someone, time} (PopularizeData).</summary>
    public static JsonNode PopularizeInfo(Session session, JsonNode data)
    {
        var a = session.Need();
        return new JsonObject { ["code"] = a.Aid.ToString(), ["done"] = false, ["time"] = 0 };
    }

    /// <summary>popularize.data_page → number of pages of invited members: none.</summary>
    public static JsonNode PopularizeDataPage(Session session, JsonNode data)
    {
        session.Need();
        return 0;
    }

    /// <summary>mission.general_info → {d: [daily missions], dt: seconds to the day's end} (MissionData.SetDailyMissionData).</summary>
    public static JsonNode MissionGeneralInfo(Session session, JsonNode data)
    {
        session.Need();
        var now = DateTime.UtcNow;
        return new JsonObject { ["d"] = new JsonArray(), ["dt"] = (int)(now.Date.AddDays(1) - now).TotalSeconds };
    }

    /// <summary>mission.general_remain → {dt: seconds to the day's end, remain: daily missions left} (LobbyBottomPanel_DailyMission).</summary>
    public static JsonNode MissionGeneralRemain(Session session, JsonNode data)
    {
        var info = MissionGeneralInfo(session, data);
        return new JsonObject { ["dt"] = (int)info["dt"], ["remain"] = info["d"].AsArray().Count };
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

    /// <summary>purchase.deal → {id, alive: seconds} (DealData); no "alive": no deal on offer (billing answers unpaid here).</summary>
    public static JsonNode PurchaseDeal(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject { ["id"] = 0 };
    }

    /// <summary>friend.fb → {data: {aid: friend}, map: {aid: fb id}, got} (FriendData): no Facebook friends.</summary>
    public static JsonNode FriendFb(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject { ["data"] = new JsonObject(), ["map"] = new JsonObject(), ["got"] = 0 };
    }
}
