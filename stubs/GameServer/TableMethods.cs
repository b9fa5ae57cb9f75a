// Part of the game-server stand-in: the table games (table.* and each game's <game>.* methods, roulette.* here).
// One table per game with its seats and its own round clock (Init, Bet for BetSeconds, WaitResult, the result, Result
// for the time the game's show of it takes (ResultSeconds unless the game has its own), next round), each state pushed as "<game>.state" {state, sec}. Bets take the coins at once (kept in
// the account file), the result is drawn at random or as the game's GM request asked, and each bet returns stake x
// (odds + 1) when it wins, its odds read from the game's table. A game plugs in with a TableGame (roulette: RouletteGame
// below; baccarat and sic bo can come the same way). A session's table is the game whose methods it last called
// (roulette asks for the game's history before "table.ready"; baccarat sends "table.ready" first, and is seated at its
// game's first method); the lobby enters every player at seat 0, so each
// player is shown the table from its own seat: its real seat and seat 0 swap places in what it is sent.
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>What a table game adds to the round loop: its name, its bets, how a result is drawn and what a bet returns.</summary>
public abstract class TableGame
{
    /// <summary>The prefix of its methods and pushes ("roulette").</summary>
    public abstract string Name { get; }

    public virtual int Seats => 8;

    public abstract bool IsBet(int type);

    /// <summary>A result: at random, or the one the GM request forced (null when none).</summary>
    public abstract object Draw(int[] forced);

    /// <summary>Checks a GM request's values.</summary>
    public abstract bool IsForcible(int[] values);

    /// <summary>The bet types that win on the result.</summary>
    public abstract IEnumerable<int> Wins(object result);

    /// <summary>What a stake on a bet type returns on the result (stake included), 0 when it loses.</summary>
    public abstract long Return(object result, int type, long stake);

    /// <summary>The game's part of the result push (without hit, pay, get).</summary>
    public abstract JsonObject ResultData(object result);

    /// <summary>The result as the game's history lists it.</summary>
    public abstract JsonNode HistoryValue(object result);

    /// <summary>The bet types whose stakes go back on the result, pushed as "refund" (baccarat's player and banker on a tie).</summary>
    public virtual IEnumerable<int> Refunds(object result) => Enumerable.Empty<int>();

    /// <summary>The seconds the game's show of a result takes, the table's Result time before the next round.</summary>
    public virtual double ResultSeconds(object result) => TableMethods.ResultSeconds;

    /// <summary>The answer to "<game>.result_history" from the history's values.</summary>
    public virtual JsonNode HistoryData(JsonArray history) => new JsonObject { ["nums"] = history };
}

/// <summary>Roulette (3021): a number 0..36 on a path of #roulette#path; bets and odds from #roulette#odds {id, numbers, odds}.</summary>
public class RouletteGame : TableGame
{
    private static readonly Random Random = new();
    public override string Name => "roulette";

    private static Dictionary<int, (HashSet<int> Numbers, long Odds)> Odds()
    {
        var odds = new Dictionary<int, (HashSet<int>, long)>();
        foreach (var row in Tables.Rows("#roulette#odds"))
            odds[(int)Tables.Long(row, 0)] = (new HashSet<int>(row[1].AsArray().Select(n => (int)n)), Tables.Long(row, 2));
        return odds;
    }

    public override bool IsBet(int type) => Odds().ContainsKey(type);

    public override bool IsForcible(int[] values) => values.Length == 1 && values[0] >= 0 && values[0] <= 36;

    public override object Draw(int[] forced)
    {
        int num = forced != null ? forced[0] : Random.Next(37);
        var paths = Tables.Rows("#roulette#path").Where(r => Tables.Long(r, 1) == num).Select(r => (int)Tables.Long(r, 0)).ToList();
        return (num, paths[Random.Next(paths.Count)]);
    }

    public override IEnumerable<int> Wins(object result) =>
        Odds().Where(o => o.Value.Numbers.Contains(((ValueTuple<int, int>)result).Item1)).Select(o => o.Key);

    public override long Return(object result, int type, long stake) =>
        Odds().TryGetValue(type, out var o) && o.Numbers.Contains(((ValueTuple<int, int>)result).Item1) ? stake * (o.Odds + 1) : 0;

    public override JsonObject ResultData(object result)
    {
        var (num, path) = ((int, int))result;
        return new JsonObject { ["num"] = num, ["path"] = path };
    }

    public override JsonNode HistoryValue(object result) => ((ValueTuple<int, int>)result).Item1;
}

/// <summary>One game's table: its seats, its round and the bets on it.</summary>
public class Table
{
    public const int Init = 0, Bet = 1, WaitResult = 2, Result = 3;
    public const int HistoryLength = 20;

    public class Seat
    {
        public int Index;
        public Session Session;
        public Dictionary<int, long> Bets = new();
        public Dictionary<int, long> LastBets = new();
        public int IdleRounds;
        /// <summary>The coins the other seats were last shown (changed by the table's bets and wins as they see them).</summary>
        public long Shown;
    }

    public readonly TableGame Game;
    public readonly object Lock = new();
    public readonly Seat[] Seats;
    public readonly List<JsonNode> History = new();
    public int State = Init;
    public DateTime StateEnd = DateTime.UtcNow;
    public int[] Forced;
    private Thread _loop;

    public Table(TableGame game)
    {
        Game = game;
        Seats = new Seat[game.Seats];
    }

    public Seat Find(Session session) => Seats.FirstOrDefault(s => s != null && s.Session == session);

    /// <summary>A seat's index as the given seat sees it (its own seat is 0).</summary>
    public static int View(int index, Seat to) => index == to.Index ? 0 : index == 0 ? to.Index : index;

    public int Sec => Math.Max(0, (int)Math.Ceiling((StateEnd - DateTime.UtcNow).TotalSeconds));

    /// <summary>Seats the session at the first free seat (or where it sits), telling the others; starts the rounds.</summary>
    public Seat Sit(Session session)
    {
        lock (Lock)
        {
            var seat = Find(session);
            if (seat != null) return seat;
            int index = Array.IndexOf(Seats, null);
            if (index < 0) throw new RpcError(TableMethods.StatusTableFull, "the table is full");
            seat = Seats[index] = new Seat { Index = index, Session = session, Shown = session.Account.Coins };
            foreach (var other in Others(seat))
                Push(other, "table.other_in", new JsonObject { ["index"] = View(index, other), ["data"] = PlayerData(seat) });
            if (_loop == null)
            {
                // the first round's betting time starts now: the info answer sent next gives it, before or after the loop's pushes
                (State, StateEnd) = (Bet, DateTime.UtcNow.AddSeconds(TableMethods.BetSeconds));
                (_loop = new Thread(Run) { IsBackground = true, Name = Game.Name + " table" }).Start();
            }
            return seat;
        }
    }

    /// <summary>The seat is left: its bets go back to the account, the others are told.</summary>
    public void Leave(Seat seat, string push = null)
    {
        lock (Lock)
        {
            if (Seats[seat.Index] != seat) return;
            Refund(seat, seat.Bets.Keys.ToList());
            Seats[seat.Index] = null;
            if (push != null) Push(seat, push, new JsonObject());
            foreach (var other in Others(seat))
                Push(other, "table.other_out", new JsonObject { ["index"] = View(seat.Index, other) });
        }
    }

    /// <summary>Gives back the bets of the given types; the refund as {type, num} items.</summary>
    public JsonArray Refund(Seat seat, IEnumerable<int> types, Dictionary<int, long> amounts = null)
    {
        var cancel = new JsonArray();
        long total = 0;
        foreach (int type in types)
        {
            if (!seat.Bets.TryGetValue(type, out long bet)) continue;
            long num = amounts != null ? Math.Min(amounts[type], bet) : bet;
            if (num <= 0) continue;
            if ((seat.Bets[type] = bet - num) == 0) seat.Bets.Remove(type);
            total += num;
            cancel.Add(new JsonObject { ["type"] = type, ["num"] = num });
        }
        if (total > 0) AccountMethods.Store.Update(seat.Session.Account, a => a.Coins += total);
        seat.Shown += total;
        return cancel;
    }

    public IEnumerable<Seat> Others(Seat seat) => Seats.Where(s => s != null && s != seat).ToList();

    public JsonObject PlayerData(Seat seat)
    {
        var a = seat.Session.Account;
        return new JsonObject
        {
            ["name"] = a.Nickname, ["money"] = a.Coins + seat.Bets.Values.Sum(), ["fbId"] = "", ["aId"] = a.Aid,
        };
    }

    /// <summary>Sends a push; a seat whose connection is gone is left.</summary>
    public void Push(Seat seat, string method, JsonNode data)
    {
        try { seat.Session.Push(method, data); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
            RpcServer.Log($"{seat.Session} gone from the {Game.Name} table");
            Leave(seat);
        }
    }

    private void PushState(int state, double seconds)
    {
        lock (Lock)
        {
            State = state;
            StateEnd = DateTime.UtcNow.AddSeconds(seconds);
            foreach (var seat in Seats.Where(s => s != null).ToList())
                Push(seat, Game.Name + ".state", new JsonObject { ["state"] = state, ["sec"] = Sec });
        }
    }

    /// <summary>"<game>.money_change" {index, change}: the others see a seat's coins changed away from the table (a purchase, a mail ...).</summary>
    private void PushMoneyChanges()
    {
        lock (Lock)
            foreach (var seat in Seats.Where(s => s != null).ToList())
            {
                long change = seat.Session.Account.Coins - seat.Shown;
                if (change == 0) continue;
                seat.Shown += change;
                foreach (var other in Others(seat))
                    Push(other, Game.Name + ".money_change", new JsonObject { ["index"] = View(seat.Index, other), ["change"] = change });
            }
    }

    /// <summary>The rounds: betting time, the result, the time to show it, the next round.</summary>
    private void Run()
    {
        while (true)
        {
            lock (Lock)   // one step: an info answer never gives the Init between them
            {
                PushState(Init, 0);
                PushMoneyChanges();
                PushState(Bet, TableMethods.BetSeconds);
            }
            Thread.Sleep(TimeSpan.FromSeconds(TableMethods.BetSeconds));
            PushState(WaitResult, TableMethods.WaitSeconds);
            Thread.Sleep(TimeSpan.FromSeconds(TableMethods.WaitSeconds));
            double show = Game.ResultSeconds(Settle());
            PushState(Result, show);
            Thread.Sleep(TimeSpan.FromSeconds(show));
        }
    }

    /// <summary>Draws the result, pays the bets, pushes each seat its result; seats idle too long are sent away.</summary>
    private object Settle()
    {
        lock (Lock)
        {
            var result = Game.Draw(Forced);
            Forced = null;
            History.Add(Game.HistoryValue(result));
            if (History.Count > HistoryLength) History.RemoveAt(0);

            var seats = Seats.Where(s => s != null).ToList();
            var returns = seats.ToDictionary(s => s, s => s.Bets.ToDictionary(b => b.Key, b => Game.Return(result, b.Key, b.Value)));
            foreach (var seat in seats)
            {
                long get = returns[seat].Values.Sum();
                if (get > 0) AccountMethods.Store.Update(seat.Session.Account, a => a.Coins += get);
                seat.Shown += get;
            }
            var wins = Game.Wins(result).ToList();
            var refunds = Game.Refunds(result).ToList();
            foreach (var seat in seats)
            {
                // each bet type: {n: [seat as this seat sees it, what its stake returns]}
                JsonObject Players(IEnumerable<int> types)
                {
                    var hit = new JsonObject();
                    foreach (int type in types)
                    {
                        var players = new JsonObject();
                        foreach (var other in seats.Where(s => returns[s].ContainsKey(type)))
                            players[players.Count.ToString()] = new JsonArray(View(other.Index, seat).ToString(), returns[other][type]);
                        hit[type.ToString()] = players;
                    }
                    return hit;
                }
                var data = Game.ResultData(result);
                data["hit"] = Players(wins);
                if (refunds.Count > 0) data["refund"] = Players(refunds);
                data["pay"] = seat.Bets.Values.Sum();
                long get = returns[seat].Values.Sum();
                if (get > 0) data["get"] = new JsonArray(new JsonArray(TableMethods.Money, 0, get));
                Push(seat, Game.Name + ".result", data);
            }
            foreach (var seat in seats)
            {
                seat.IdleRounds = seat.Bets.Count == 0 ? seat.IdleRounds + 1 : 0;
                if (seat.Bets.Count > 0) seat.LastBets = seat.Bets;
                seat.Bets = new Dictionary<int, long>();
                if (seat.IdleRounds >= TableMethods.KickRounds) Leave(seat, "table.kick");
            }
            return result;
        }
    }
}

public static class TableMethods
{
    public const int StatusNotSeated = 40;
    public const int StatusNotBetting = 41;
    public const int StatusBadBet = 42;
    public const int StatusNotEnoughCoins = 43;
    public const int StatusNoLastBet = 44;
    public const int StatusBadGm = 45;
    public const int StatusTableFull = 46;

    // ResourceItemType.Money
    public const int Money = 1;

    /// <summary>The round clock in seconds (a test may shorten it), and the rounds without a bet before a kick.</summary>
    public static double BetSeconds = 15, WaitSeconds = 1, ResultSeconds = 12;
    public static int KickRounds = 10;

    private static readonly Dictionary<string, Table> Games = new[] { new Table(new RouletteGame()), new Table(new BaccaratGame()), new Table(new SicboGame()) }.ToDictionary(t => t.Game.Name);
    private static readonly Dictionary<Session, Table> Watching = new();
    /// <summary>Sessions ready before they named their game: seated at its first method.</summary>
    private static readonly HashSet<Session> ReadyFirst = new();

    public static readonly RpcHandler Ready = (s, d) =>
    {
        s.Need();
        lock (Watching)
            if (!Watching.ContainsKey(s)) { ReadyFirst.Add(s); return new JsonObject(); }
        Sit(s);
        return new JsonObject();
    };
    public static readonly RpcHandler Out = (s, d) =>
    {
        var (table, seat) = Seated(s);
        table.Leave(seat);
        lock (Watching) Watching.Remove(s);
        return new JsonObject();
    };

    /// <summary>A game's methods, each for its table: "<game>.info" and so on.</summary>
    public static RpcHandler Info(string game) => (s, d) => Info(s, Watch(s, Games[game]));

    public static RpcHandler ResultHistory(string game) => (s, d) =>
    {
        var table = Watch(s, Games[game]);
        lock (table.Lock) return table.Game.HistoryData(new JsonArray(table.History.Select(h => h.DeepClone()).ToArray()));
    };

    public static RpcHandler Bet(string game) => (s, d) => Bets(Watch(s, Games[game]), s, new Dictionary<int, long> { [(int)d["type"]] = (long)(double)d["num"] });

    public static RpcHandler ReBet(string game) => (s, d) => Bets(Watch(s, Games[game]), s, new Dictionary<int, long>(Seated(s).Item2.LastBets));

    public static RpcHandler CancelBet(string game) => (s, d) =>
        Cancel(Watch(s, Games[game]), s, d.AsObject().ToDictionary(b => int.Parse(b.Key), b => (long)(double)b.Value));

    public static RpcHandler CancelAll(string game) => (s, d) => Cancel(Watch(s, Games[game]), s, null);

    public static RpcHandler Gm(string game) => (s, d) => Gm(Watch(s, Games[game]), d);

    private static Table Watch(Session session, Table table)
    {
        session.Need();
        bool sit;
        lock (Watching)
        {
            Watching[session] = table;
            sit = ReadyFirst.Remove(session);
        }
        if (sit) table.Sit(session);
        return table;
    }

    private static Table.Seat Sit(Session session)
    {
        Table table;
        lock (Watching) if (!Watching.TryGetValue(session, out table)) throw new RpcError(StatusNotSeated, "no table chosen");
        return table.Sit(session);
    }

    private static (Table, Table.Seat) Seated(Session session)
    {
        session.Need();
        Table table;
        lock (Watching) Watching.TryGetValue(session, out table);
        var seat = table?.Find(session) ?? throw new RpcError(StatusNotSeated, "not at a table");
        return (table, seat);
    }

    /// <summary>{state: {state, sec}, player: {n: {index, data}}, bet: {type: all seats' bets}, my: {bet: {type: num}}}</summary>
    private static JsonNode Info(Session session, Table table)
    {
        lock (table.Lock)
        {
            var mine = table.Find(session);
            var players = new JsonObject();
            var all = new Dictionary<int, long>();
            foreach (var seat in table.Seats.Where(s => s != null))
            {
                int index = mine != null ? Table.View(seat.Index, mine) : seat.Index;
                players[players.Count.ToString()] = new JsonObject { ["index"] = index.ToString(), ["data"] = table.PlayerData(seat) };
                foreach (var bet in seat.Bets) all[bet.Key] = all.GetValueOrDefault(bet.Key) + bet.Value;
            }
            var my = new JsonObject();
            foreach (var bet in mine?.Bets ?? new Dictionary<int, long>()) my[bet.Key.ToString()] = bet.Value;
            return new JsonObject
            {
                ["state"] = new JsonObject { ["state"] = table.State, ["sec"] = table.Sec },
                ["player"] = players,
                ["bet"] = new JsonObject(all.Select(b => KeyValuePair.Create(b.Key.ToString(), (JsonNode)b.Value))),
                ["my"] = new JsonObject { ["bet"] = my },
            };
        }
    }

    /// <summary>Places bets (type → num) in the betting time, taking the coins; the others see them.</summary>
    private static JsonNode Bets(Table table, Session session, Dictionary<int, long> bets)
    {
        var (_, seat) = Seated(session);
        lock (table.Lock)
        {
            if (table.State != Table.Bet) throw new RpcError(StatusNotBetting, "no bets now");
            if (bets.Count == 0) throw new RpcError(StatusNoLastBet, "no bets of the last round");
            if (bets.Any(b => !table.Game.IsBet(b.Key) || b.Value <= 0)) throw new RpcError(StatusBadBet, "not a bet");
            long total = bets.Values.Sum();
            AccountMethods.Store.Update(session.Account, a =>
            {
                if (a.Coins < total) throw new RpcError(StatusNotEnoughCoins, "not enough coins");
                return a.Coins -= total;
            });
            seat.Shown -= total;
            foreach (var bet in bets)
            {
                seat.Bets[bet.Key] = seat.Bets.GetValueOrDefault(bet.Key) + bet.Value;
                foreach (var other in table.Others(seat))
                    table.Push(other, table.Game.Name + ".other_bet", new JsonObject { ["index"] = Table.View(seat.Index, other), ["type"] = bet.Key, ["num"] = bet.Value });
            }
            return new JsonObject { ["coins"] = session.Account.Coins };
        }
    }

    /// <summary>Gives back bets (type → num, or all) in the betting time; the others see it.</summary>
    private static JsonNode Cancel(Table table, Session session, Dictionary<int, long> bets)
    {
        var (_, seat) = Seated(session);
        lock (table.Lock)
        {
            if (table.State != Table.Bet) throw new RpcError(StatusNotBetting, "no bets now");
            var cancel = table.Refund(seat, (bets ?? seat.Bets).Keys.ToList(), bets);
            foreach (var other in table.Others(seat))
                table.Push(other, table.Game.Name + ".other_cancel", new JsonObject { ["index"] = Table.View(seat.Index, other), ["cancel"] = cancel.DeepClone() });
            return new JsonObject { ["coins"] = session.Account.Coins };
        }
    }

    /// <summary>GM: the next round's result ({nums: [...]}).</summary>
    private static JsonNode Gm(Table table, JsonNode data)
    {
        var values = data?["nums"]?.AsArray().Select(n => (int)n).ToArray() ?? Array.Empty<int>();
        if (!table.Game.IsForcible(values)) throw new RpcError(StatusBadGm, "not a result: " + string.Join(",", values));
        lock (table.Lock) table.Forced = values;
        return new JsonObject();
    }

    /// <summary>table.emoji {emoji}: the others see it on this seat.</summary>
    public static JsonNode Emoji(Session session, JsonNode data)
    {
        var (table, seat) = Seated(session);
        lock (table.Lock)
            foreach (var other in table.Others(seat))
                table.Push(other, "table.show_emoji", new JsonObject { ["index"] = Table.View(seat.Index, other), ["emoji"] = (int)data["emoji"] });
        return new JsonObject();
    }
}
