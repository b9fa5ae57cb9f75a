// Part of the game-server stand-in: profile, rank, missions, achievements and win records (profile.*, rank.*,
// mission.*, achievement.info, slot.win_record, ftue.set). Everything is counted from the spins the accounts play
// (Spun, called where SlotMethods pays a spin) and kept in each account's Play record; missions, their conditions and
// rewards, achievements and rank awards come from the shipped tables (#mission#general, #mission#newbie,
// #achievement#list / cond, #rank). Answers have the shapes ProfileData, RankData, MissionData, ProfilePanel and
// SlotWinRecordPanel read.
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>What an account's spins gave (kept in the accounts file).</summary>
public class PlayRecord
{
    public long Spins { get; set; }
    public long TotalWin { get; set; }
    public Dictionary<int, SlotRecord> Slots { get; set; } = new();
    /// <summary>The account's biggest wins (at most KeptWins).</summary>
    public List<WinRecord> Wins { get; set; } = new();
    /// <summary>The day the daily missions count for, how many were claimed that day, the progress of the open one.</summary>
    public DateTime Day { get; set; }
    public int DailyReceived { get; set; }
    public long DailyProgress { get; set; }
    /// <summary>Starter mission id → steps claimed.</summary>
    public Dictionary<int, int> StarterSteps { get; set; } = new();
}

public class SlotRecord
{
    public long Spins { get; set; }
    public long TotalWin { get; set; }
    public long BestWin { get; set; }
    /// <summary>Wins of BigWinRate times the bet or more.</summary>
    public int BigWins { get; set; }
}

public class WinRecord
{
    public long Serial { get; set; }
    public int Slot { get; set; }
    public long Bet { get; set; }
    public long Win { get; set; }
    public long Time { get; set; }
}

public static class ProfileMethods
{
    /// <summary>StatusCode the client reads as "refused" (ProfilePanel: no such player, InfoInputPanel: bad name ...).</summary>
    public const int StatusRefused = 11;
    public const int StatusNameTaken = 12;
    public const int StatusNoRenameLeft = 14;

    public const int KeptWins = 20;
    public const int ListSize = 50;
    public const int BigWinRate = 10;
    /// <summary>Days a new account has for its starter missions.</summary>
    public const int StarterDays = 7;

    // ResourceItemType.Money, ServerEventType.SpinNum; ReceiveType (daily) and StarterMissionItemData.ReceiveType
    private const int Money = 1, SpinNum = 2;
    public const int NoOpen = 0, Open = 1, Done = 2, Received = 3;
    private const int StarterNo = 0, StarterWaiting = 1, StarterReceived = 2;

    /// <summary>
    /// Called once for every spin paid: counts it, pushes the daily mission's progress, a starter step done, and the
    /// spin count at each power of ten as a server event (ftue.server [ServerEventType.SpinNum, spins], LogEvent).
    /// </summary>
    public static void Spun(Session session, int slotId, long bet, long win)
    {
        var a = session.Account;
        bool starterBefore = AnyStarterDone(a);
        JsonNode progress = null;
        AccountMethods.Store.Update(a, x =>
        {
            var p = x.Play ??= new PlayRecord();
            p.Spins++;
            p.TotalWin += win;
            if (!p.Slots.TryGetValue(slotId, out var s)) p.Slots[slotId] = s = new SlotRecord();
            s.Spins++;
            s.TotalWin += win;
            s.BestWin = Math.Max(s.BestWin, win);
            if (bet > 0 && win >= bet * BigWinRate) s.BigWins++;
            if (win > 0)
            {
                p.Wins.Add(new WinRecord { Serial = DateTime.UtcNow.Ticks, Slot = slotId, Bet = bet, Win = win, Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
                p.Wins = p.Wins.OrderByDescending(w => w.Win).Take(KeptWins).ToList();
            }
            NewDay(p);
            var missions = Tables.Rows("#mission#general");
            if (p.DailyReceived < missions.Count)
            {
                var row = missions[p.DailyReceived];
                long total = Cond(row);
                if (p.DailyProgress < total)
                {
                    p.DailyProgress = Math.Min(total, p.DailyProgress + (Tables.Long(row, 1) == 1 ? 1 : win));
                    progress = new JsonObject { ["p"] = new JsonArray(p.DailyProgress, total) };
                }
            }
            return 0;
        });
        if (progress != null) session.Push("mission.general_progress", progress);
        long spins = a.Play.Spins;
        if (spins >= 10 && Math.Pow(10, Math.Round(Math.Log10(spins))) == spins) session.Push("ftue.server", new JsonArray(SpinNum, spins));
        if (!starterBefore && AnyStarterDone(a)) session.Push("mission.newbie_completed", new JsonObject());
    }

    #region profile
    /// <summary>profile.info {aid} → what ProfileData reads; the account's own with aid 0 or its own aid.</summary>
    public static JsonNode Info(Session session, JsonNode data)
    {
        var self = session.Need();
        int aid = (int?)data?["aid"] ?? 0;
        var a = aid == 0 || aid == self.Aid ? self : AccountMethods.Store.All().Find(x => x.Aid == aid) ?? throw new RpcError(StatusRefused, "no such player");
        var p = a.Play ?? new PlayRecord();
        var records = new JsonArray();
        foreach (var s in p.Slots.OrderByDescending(x => x.Value.Spins).Take(5))
            records.Add(new JsonArray(s.Key, s.Value.BigWins, 0, s.Value.TotalWin, s.Value.BestWin));
        return new JsonObject
        {
            ["aid"] = a.Aid, ["message"] = a.Message, ["nickname"] = a.Nickname, ["flag"] = a.Flag, ["guest"] = IsGuest(a),
            ["money"] = a.Coins, ["vp"] = a.VipPoint, ["exp"] = a.Exp, ["lv"] = a.Level, ["bonus"] = 0,
            ["trophy"] = 0, ["gold"] = 0, ["silver"] = 0, ["records"] = records, ["rename"] = !a.Renamed,
        };
    }

    /// <summary>profile.name "name" → {get: []}: the first change is free; empty, taken or a second change is refused.</summary>
    public static JsonNode Name(Session session, JsonNode data)
    {
        var a = session.Need();
        string name = ((string)data ?? "").Trim();
        if (name.Length == 0 || name.Length > 20) throw new RpcError(StatusRefused, "bad name");
        if (a.Renamed) throw new RpcError(StatusNoRenameLeft, "no rename left");
        if (AccountMethods.Store.All().Exists(x => x != a && x.Nickname == name)) throw new RpcError(StatusNameTaken, "name taken");
        AccountMethods.Store.Update(a, x => { x.Renamed = true; return x.Nickname = name; });
        return new JsonObject { ["get"] = new JsonArray() };
    }

    /// <summary>profile.fb_name "name" → the nickname now (the Facebook name; the old one when empty).</summary>
    public static JsonNode FbName(Session session, JsonNode data)
    {
        var a = session.Need();
        string name = ((string)data ?? "").Trim();
        if (name.Length > 0) AccountMethods.Store.Update(a, x => x.Nickname = name);
        return a.Nickname;
    }

    /// <summary>profile.flag "TW" → {}: a country code (CountryType's names: letters).</summary>
    public static JsonNode Flag(Session session, JsonNode data)
    {
        var a = session.Need();
        string flag = (string)data ?? "";
        if (flag.Length == 0 || !flag.All(char.IsLetter)) throw new RpcError(StatusRefused, "bad flag");
        AccountMethods.Store.Update(a, x => x.Flag = flag);
        return new JsonObject();
    }

    /// <summary>profile.msg "text" → {}: at most 30 characters.</summary>
    public static JsonNode Msg(Session session, JsonNode data)
    {
        var a = session.Need();
        string msg = (string)data ?? "";
        if (msg.Length > 30) throw new RpcError(StatusNameTaken, "message too long");
        AccountMethods.Store.Update(a, x => x.Message = msg);
        return new JsonObject();
    }

    private static bool IsGuest(Account a) => a.Name.StartsWith("guest", StringComparison.Ordinal);
    #endregion

    #region rank
    /// <summary>rank.money → {rank: [entry ...], my: entry, t: seconds to the week's end}: the accounts by coins.</summary>
    public static JsonNode RankMoney(Session session, JsonNode data) => Rank(session, a => a.Coins);

    /// <summary>rank.now_win: the accounts by their biggest win this week.</summary>
    public static JsonNode RankNowWin(Session session, JsonNode data) => Rank(session, a => BestWin(a, WeekStart(), WeekStart().AddDays(7)));

    /// <summary>rank.last_win: the accounts by their biggest win last week.</summary>
    public static JsonNode RankLastWin(Session session, JsonNode data) => Rank(session, a => BestWin(a, WeekStart().AddDays(-7), WeekStart()));

    /// <summary>rank.achievement: the accounts by achievements reached.</summary>
    public static JsonNode RankAchievement(Session session, JsonNode data) => Rank(session, a => Achieved(a).Sum(x => x.Value.Count));

    /// <summary>Entries [rank, exp, aid, fb id, name, score, flag] of accounts with a score, best first (RankListData).</summary>
    private static JsonNode Rank(Session session, Func<Account, long> score)
    {
        var self = session.Need();
        var ranked = AccountMethods.Store.All().Select(a => (a, s: score(a))).Where(x => x.s > 0).OrderByDescending(x => x.s).ThenBy(x => x.a.Aid).ToList();
        var list = new JsonArray();
        for (int i = 0; i < ranked.Count && i < ListSize; i++) list.Add(Entry(i + 1, ranked[i].a, ranked[i].s));
        int mine = ranked.FindIndex(x => x.a == self);
        return new JsonObject
        {
            ["rank"] = list, ["my"] = Entry(mine < 0 || mine >= ListSize ? 0 : mine + 1, self, score(self)),
            ["t"] = (int)(WeekStart().AddDays(7) - DateTime.UtcNow).TotalSeconds,
        };
    }

    private static JsonArray Entry(int rank, Account a, long score) => new JsonArray(rank, a.Exp, a.Aid.ToString(), "0", a.Nickname, score, a.Flag);

    private static DateTime WeekStart()
    {
        var today = DateTime.UtcNow.Date;
        return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
    }

    private static long BestWin(Account a, DateTime from, DateTime to)
    {
        long f = new DateTimeOffset(from).ToUnixTimeSeconds(), t = new DateTimeOffset(to).ToUnixTimeSeconds();
        return (a.Play?.Wins ?? new()).Where(w => w.Time >= f && w.Time < t).Select(w => w.Win).DefaultIfEmpty(0).Max();
    }
    #endregion

    #region achievements
    /// <summary>Per machine of #achievement#list: the ids of its conditions (#achievement#cond: type 1 a win of value1, type 2 value1 spins) reached.</summary>
    private static Dictionary<int, List<int>> Achieved(Account a)
    {
        var result = new Dictionary<int, List<int>>();
        var slots = a.Play?.Slots ?? new();
        foreach (var row in Tables.Rows("#achievement#list"))
        {
            int slot = (int)Tables.Long(row, 0);
            if (!slots.TryGetValue(slot, out var s)) continue;
            var got = new List<int>();
            foreach (var id in row[1] as JsonArray ?? new JsonArray())
            {
                var cond = Tables.Rows("#achievement#cond").Find(c => Tables.Long(c, 0) == (long)id);
                if (cond == null) continue;
                long need = Tables.Long(cond, 2);
                if (Tables.Long(cond, 1) == 1 ? s.BestWin >= need : s.Spins >= need) got.Add((int)(long)id);
            }
            result[slot] = got;
        }
        return result;
    }

    /// <summary>achievement.info [aid] → {c: achievements, l: {slot: {"0": best win, "1": [ids]}}, hs: [type, slot, best win]} (ProfilePanel).</summary>
    public static JsonNode AchievementInfo(Session session, JsonNode data)
    {
        var self = session.Need();
        int aid = data is JsonValue v && v.TryGetValue(out int id) ? id : 0;
        var a = aid == 0 ? self : AccountMethods.Store.All().Find(x => x.Aid == aid) ?? throw new RpcError(StatusRefused, "no such player");
        var list = new JsonObject();
        int count = 0;
        foreach (var (slot, ids) in Achieved(a))
        {
            count += ids.Count;
            list[slot.ToString()] = new JsonObject { ["0"] = a.Play.Slots[slot].BestWin, ["1"] = new JsonArray(ids.Select(x => (JsonNode)x).ToArray()) };
        }
        var answer = new JsonObject { ["c"] = count, ["l"] = list };
        var best = (a.Play?.Slots ?? new()).OrderByDescending(x => x.Value.BestWin).FirstOrDefault();
        if (best.Value != null && best.Value.BestWin > 0) answer["hs"] = new JsonObject { ["0"] = 0, ["1"] = best.Key, ["2"] = best.Value.BestWin };
        return answer;
    }
    #endregion

    #region win records
    /// <summary>
    /// slot.win_record [type, slot] → [[serial, aid, name, level, win, time] ...] of a machine (0: all): type 0 the biggest
    /// wins, type 1 the biggest wins for the bet (times the bet, free spins left out); type 2 (the lucky wheel's) none here.
    /// </summary>
    public static JsonNode WinRecord(Session session, JsonNode data)
    {
        session.Need();
        int type = (int?)data?[0] ?? 0, slot = (int?)data?[1] ?? 0;
        var list = new JsonArray();
        if (type > 1) return list;
        var wins = AccountMethods.Store.All().SelectMany(a => (a.Play?.Wins ?? new()).Where(w => slot == 0 || w.Slot == slot).Select(w => (a, w)));
        wins = type == 0 ? wins.OrderByDescending(x => x.w.Win) : wins.Where(x => x.w.Bet > 0).OrderByDescending(x => x.w.Win / x.w.Bet);
        foreach (var (a, w) in wins.Take(ListSize))
            list.Add(new JsonArray(w.Serial, a.Aid, a.Nickname, a.Level, type == 0 ? w.Win : w.Win / w.Bet, w.Time));
        return list;
    }
    #endregion

    #region daily missions
    /// <summary>A new day: the daily missions start again.</summary>
    public static void NewDay(PlayRecord p)
    {
        if (p.Day == DateTime.UtcNow.Date) return;
        p.Day = DateTime.UtcNow.Date;
        p.DailyReceived = 0;
        p.DailyProgress = 0;
    }

    /// <summary>#mission#general's cond[0]: spins (type 1) or coins won (type 2) to reach.</summary>
    public static long Cond(JsonArray row) => row.Count > 2 && row[2] is JsonArray c && c.Count > 0 ? (long)c[0] : 0;

    /// <summary>mission.general_reward id → {s: 3, g: reward}: the done mission's reward (#mission#general column 4), once.</summary>
    public static JsonNode DailyReward(Session session, JsonNode data)
    {
        var a = session.Need();
        long id = data is JsonValue v && v.TryGetValue(out long l) ? l : -1;
        var rows = Tables.Rows("#mission#general");
        return AccountMethods.Store.Update(a, x =>
        {
            var p = x.Play ??= new PlayRecord();
            NewDay(p);
            if (p.DailyReceived >= rows.Count || Tables.Long(rows[p.DailyReceived], 0) != id || p.DailyProgress < Cond(rows[p.DailyReceived]))
                throw new RpcError(StatusRefused, "mission not done");
            var reward = rows[p.DailyReceived][4]?.DeepClone() as JsonArray ?? new JsonArray(Money, 0, 0);
            x.Coins += Tables.Long(reward, 2);
            p.DailyReceived++;
            p.DailyProgress = 0;
            return (JsonNode)new JsonObject { ["s"] = Received, ["g"] = new JsonArray(reward) };
        });
    }
    #endregion

    #region starter missions
    /// <summary>#mission#newbie: column 29 what the mission counts (1 spins, 2 coins won), column 30 each step's goal.</summary>
    private static long StarterCount(PlayRecord p, JsonArray row) => Tables.Long(row, 29) == 1 ? p.Spins : p.TotalWin;

    private static JsonArray StarterGoals(JsonArray row) => row.Count > 30 && row[30] is JsonArray g ? g : new JsonArray();

    private static bool AnyStarterDone(Account a) => Starter(a)["m"].AsObject().Any(m => (int)m.Value[2] == StarterWaiting);

    /// <summary>{t: seconds left, m: {"id": [step, [progress, goal], state]}} (MissionData.SetStarterMissionData).</summary>
    private static JsonObject Starter(Account a)
    {
        var p = a.Play ?? new PlayRecord();
        var missions = new JsonObject();
        foreach (var row in Tables.Rows("#mission#newbie"))
        {
            int id = (int)Tables.Long(row, 0);
            var goals = StarterGoals(row);
            if (goals.Count == 0) continue;
            int claimed = p.StarterSteps.TryGetValue(id, out int c) ? c : 0;
            int step = Math.Min(claimed, goals.Count - 1);
            long goal = (long)goals[step], count = StarterCount(p, row);
            int state = claimed >= goals.Count ? StarterReceived : count >= goal ? StarterWaiting : StarterNo;
            missions[id.ToString()] = new JsonArray(step + 1, new JsonArray(Math.Min(count, goal), goal), state);
        }
        int left = (int)(a.Created.AddDays(StarterDays) - DateTime.UtcNow).TotalSeconds;
        var answer = new JsonObject { ["m"] = missions };
        if (left > 0) answer["t"] = left;
        return answer;
    }

    /// <summary>mission.newbie_info → the starter missions; refused once their days are over.</summary>
    public static JsonNode StarterInfo(Session session, JsonNode data)
    {
        var a = session.Need();
        if (a.Created.AddDays(StarterDays) <= DateTime.UtcNow) throw new RpcError(StatusRefused, "starter missions over");
        return Starter(a);
    }

    /// <summary>mission.newbie_receive id → the starter missions and g: the step's reward (Lv{step}Reward), when its goal is reached.</summary>
    public static JsonNode StarterReceive(Session session, JsonNode data)
    {
        var a = session.Need();
        int id = data is JsonValue v && v.TryGetValue(out int i) ? i : 0;
        var row = Tables.Rows("#mission#newbie").Find(r => Tables.Long(r, 0) == id) ?? throw new RpcError(StatusRefused, "no such mission");
        var m = Starter(a)["m"]?[id.ToString()];
        if (m == null || (int)m[2] != StarterWaiting) throw new RpcError(StatusRefused, "mission not done");
        int step = (int)m[0];
        var reward = row[4 * step]?.DeepClone() as JsonArray ?? new JsonArray(Money, 0, 0);
        AccountMethods.Store.Update(a, x =>
        {
            var p = x.Play ??= new PlayRecord();
            p.StarterSteps[id] = step;
            return x.Coins += Tables.Long(reward, 2);
        });
        var answer = Starter(a);
        answer["g"] = new JsonArray(reward);
        return answer;
    }
    #endregion

    /// <summary>ftue.set type → {}: the client's first-time-use steps, only noted in the log.</summary>
    public static JsonNode FtueSet(Session session, JsonNode data)
    {
        RpcServer.Log($"{session} ftue {data?.ToJsonString()}");
        return new JsonObject();
    }
}
