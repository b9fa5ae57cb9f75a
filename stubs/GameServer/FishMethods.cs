// Part of the game-server stand-in: the fish-shooting game (2001, its tables #fish_001#fixed / fish / path / weapon_type).
// fish.bet seats the player the first time and sets the bet level; while seated, a fish enters on one of the table's paths
// every fixed-1003 seconds (at most fixed 1006 at once, each gone once its fixed-1005 seconds on the path are over),
// pushed as fish.update. fish.fire takes one bet (fixed 1001 × the level's bet rate, #level#level_bet) for a bullet;
// fish.atk spends a bullet of that level on a fish: it dies with chance 1 / its multiple (#fish_001#fish n_multiple)
// and pays multiple × bet, pushed as fish.update {kill}. fish.weapon_type switches among the cannons (weapon_type rows
// 1~3); fish.skill_check / fish.skill_end check and end the skill weapon a killed fish gave (its n_weapon_type).
// Leaving (slot.out) ends the seat. Shapes as FishController.OnUpdateInfo reads them:
//   {me, b, tower: [[index, name, fbid, coins, level, weapon]], fish: [[sid, fish id, path id]], kill: [[sid, index, pay]]}
using System.Text.Json.Nodes;

namespace GameServer;

public static class FishMethods
{
    public const int StatusNotEnoughCoins = 30;
    public const int StatusBadBet = 31;
    public const int StatusNotSeated = 40;
    public const int StatusNoBullet = 41;
    public const int StatusBadWeapon = 42;
    public const int StatusNoSkill = 43;

    private const string Prefix = "#fish_001#";

    /// <summary>Draws the kills (a test may give it a seed).</summary>
    public static Random KillRandom = new();
    private static readonly Random SpawnRandom = new();

    /// <summary>A seated player: the bet level, weapon, bullets fired but not yet spent (by level) and the fish in the pond.</summary>
    private class Pond
    {
        public Session Session;
        public Account Account;
        public int Level;
        public int Weapon = 1;
        public int Skill;
        public int NextSid = 1;
        public Timer Timer;
        public readonly Dictionary<int, int> Bullets = new();
        public readonly Dictionary<int, (int Fish, int Path, DateTime Gone)> Fish = new();
    }

    private static readonly Dictionary<Session, Pond> Ponds = new();

    /// <summary>fish.bet {b: level} → the room (see above): seats the player the first time, sets the bet level.</summary>
    public static JsonNode Bet(Session session, JsonNode data)
    {
        var a = session.Need();
        int level = (int)(double)data?["b"];
        if (BetOf(a, level) <= 0) throw new RpcError(StatusBadBet, "not a bet level: " + level);
        Pond pond;
        bool seated;
        lock (Ponds)
        {
            seated = Ponds.TryGetValue(session, out pond);
            if (!seated) Ponds[session] = pond = new Pond { Session = session, Account = a };
        }
        lock (pond)
        {
            pond.Level = level;
            if (!seated)
            {
                Spawn(pond);
                int every = (int)(Fixed(1003) * 1000);
                pond.Timer = new Timer(_ => Tick(pond), null, every, every);
            }
            var fish = new JsonArray();
            foreach (var (sid, f) in pond.Fish) fish.Add(new JsonArray(sid, f.Fish, f.Path));
            return new JsonObject
            {
                ["me"] = 0, ["b"] = level, ["fish"] = fish,
                ["tower"] = new JsonArray(new JsonArray(0, a.Nickname, "", a.Coins, level, pond.Weapon)),
            };
        }
    }

    /// <summary>fish.fire [angle, 0] → {coins}: one bullet of the bet level, paid with one bet.</summary>
    public static JsonNode Fire(Session session, JsonNode data)
    {
        var pond = Need(session);
        lock (pond)
        {
            long bet = BetOf(pond.Account, pond.Level);
            long coins = AccountMethods.Store.Update(pond.Account, x => x.Coins < bet ? -1 : x.Coins -= bet);
            if (coins < 0) throw new RpcError(StatusNotEnoughCoins, "not enough coins");
            pond.Bullets[pond.Level] = pond.Bullets.GetValueOrDefault(pond.Level) + 1;
            return new JsonObject { ["coins"] = coins };
        }
    }

    /// <summary>fish.atk {wt, bet: level, id: [sid]} → {kill: [[sid, index, pay]], coins}: a bullet of that level hits the fish.</summary>
    public static JsonNode Atk(Session session, JsonNode data)
    {
        var pond = Need(session);
        int level = (int)(double)data?["bet"];
        var kills = new JsonArray();
        lock (pond)
        {
            if (pond.Bullets.GetValueOrDefault(level) <= 0) throw new RpcError(StatusNoBullet, "no bullet of level " + level);
            pond.Bullets[level]--;
            foreach (var id in data?["id"] as JsonArray ?? new JsonArray())
            {
                int sid = (int)id;
                if (!pond.Fish.TryGetValue(sid, out var f) || f.Gone < DateTime.UtcNow) continue;
                var row = Find("fish", f.Fish);
                long multiple = Math.Max(1, Tables.Long(row, 7));
                if (KillRandom.NextDouble() * multiple >= 1) continue;
                long pay = multiple * BetOf(pond.Account, level);
                AccountMethods.Store.Update(pond.Account, x => x.Coins += pay);
                pond.Fish.Remove(sid);
                if (Tables.Long(row, 6) > 0) pond.Skill = (int)Tables.Long(row, 6);
                kills.Add(new JsonArray(sid, 0, pay));
                RpcServer.Log($"{pond.Account.Name} fish {sid} ({f.Fish}) killed, pays {pay}, coins {pond.Account.Coins}");
            }
            if (kills.Count > 0) session.Push("fish.update", new JsonObject { ["kill"] = kills.DeepClone() });
            return new JsonObject { ["kill"] = kills, ["coins"] = pond.Account.Coins };
        }
    }

    /// <summary>fish.weapon_type {type} → {type}: one of the cannons (weapon_type rows 1~3).</summary>
    public static JsonNode WeaponType(Session session, JsonNode data)
    {
        var pond = Need(session);
        int type = (int)(double)data?["type"];
        if (type < 1 || type > 3 || Find("weapon_type", type) == null) throw new RpcError(StatusBadWeapon, "not a cannon: " + type);
        lock (pond) pond.Weapon = type;
        return new JsonObject { ["type"] = type };
    }

    /// <summary>fish.skill_check {wt, id} → {wt, id}: the skill weapon wt was given by a killed fish.</summary>
    public static JsonNode SkillCheck(Session session, JsonNode data)
    {
        var pond = Need(session);
        int wt = (int)(double)data?["wt"];
        lock (pond)
            if (wt <= 0 || pond.Skill != wt) throw new RpcError(StatusNoSkill, "no skill " + wt);
        return new JsonObject { ["wt"] = wt, ["id"] = data?["id"]?.DeepClone() };
    }

    /// <summary>fish.skill_end → {}: the skill weapon is used up.</summary>
    public static JsonNode SkillEnd(Session session, JsonNode data)
    {
        var pond = Need(session);
        lock (pond) pond.Skill = 0;
        return new JsonObject();
    }

    /// <summary>slot.out: leaving a game also ends the fish seat, then as SlotMethods.Out.</summary>
    public static JsonNode Out(Session session, JsonNode data)
    {
        End(session);
        return SlotMethods.Out(session, data);
    }

    private static Pond Need(Session session)
    {
        session.Need();
        lock (Ponds) return Ponds.TryGetValue(session, out var pond) ? pond : throw new RpcError(StatusNotSeated, "not in the fish game");
    }

    private static void End(Session session)
    {
        Pond pond;
        lock (Ponds)
        {
            if (!Ponds.Remove(session, out pond)) return;
        }
        lock (pond) pond.Timer?.Dispose();
    }

    /// <summary>Every fixed-1003 seconds: the fish whose path is over leave, a new one enters (pushed).</summary>
    private static void Tick(Pond pond)
    {
        try
        {
            JsonArray fish;
            lock (pond)
            {
                foreach (var sid in pond.Fish.Where(f => f.Value.Gone < DateTime.UtcNow).Select(f => f.Key).ToList()) pond.Fish.Remove(sid);
                if (pond.Fish.Count >= Fixed(1006)) return;
                fish = new JsonArray(Spawn(pond));
            }
            pond.Session.Push("fish.update", new JsonObject { ["fish"] = fish });
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            End(pond.Session);   // the client is gone
        }
    }

    /// <summary>A random fish of the table enters on a random path: [sid, fish id, path id].</summary>
    private static JsonArray Spawn(Pond pond)
    {
        var fishes = Tables.Rows(Prefix + "fish");
        var paths = Tables.Rows(Prefix + "path");
        int fish, path;
        lock (SpawnRandom)
        {
            fish = (int)Tables.Long(fishes[SpawnRandom.Next(fishes.Count)], 0);
            path = (int)Tables.Long(paths[SpawnRandom.Next(paths.Count)], 0);
        }
        int sid = pond.NextSid++;
        pond.Fish[sid] = (fish, path, DateTime.UtcNow.AddSeconds(Fixed(1005) + 1));
        return new JsonArray(sid, fish, path);
    }

    /// <summary>One bet of a level: fixed 1001 × its bet rate; 0 when the level is not one the account may bet.</summary>
    private static long BetOf(Account a, int level)
    {
        foreach (var row in Tables.Rows("#level#level_bet"))
            if (Tables.Long(row, 0) == level && Tables.Long(row, 2) <= a.Level)
                return (long)Math.Round(Fixed(1001) * (double)row[1]);
        return 0;
    }

    private static double Fixed(int id) => Find("fixed", id) is JsonArray row ? (double)row[1] : 0;

    private static JsonArray Find(string table, int id) => Tables.Rows(Prefix + table).Find(r => Tables.Long(r, 0) == id);
}
