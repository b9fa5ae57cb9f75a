// Part of the game-server stand-in: the slot machine methods (slotN.spin, slotN.fgspin, slot.gm, slot.out, slot.jp).
// A spin takes the bet, draws its stops from the machine's wheel strips (#slot_NNN#wheel), pays the line wins of its
// line and pay tables (#slot_NNN#line over #line#line3x5, #slot_NNN#pay_main / pay_free) and gives free spins on the
// scatter count of its fixed table (#slot_NNN#fixed 1001: scatters, 1002: spins, 1003: times they can come again),
// all read from the shipped table files (Tables). Answers have the shape MainState_N / BaseMainState read:
//   {slot: [symbol ids, row by row], pay: [[1, 0, -bet]], get: [[1, 0, win]],
//    line: [[[positions], line id, win] ...], scatter: [[[positions], win]], free: [[positions], spins], coins}
// and, as a machine's tables ask: way: [[[positions], win] ...] (no line table), free[2]: the free game type
// (fixed 1004), conv: {"new id": [positions]} (fixed 1005 / 1006), light: [positions] (fixed 1008~1013), wild: {"multiplier": [positions]} (fixed 1007),
// boards of fixed 9001 rows.
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    public const int StatusNotEnoughCoins = 30;
    public const int StatusBadBet = 31;
    public const int StatusNoFreeSpin = 32;
    public const int StatusBadGm = 33;

    // ResourceItemType.Money
    private const int Money = 1;

    /// <summary>Per account: the machine it last played and its free spins.</summary>
    private partial class PlayState
    {
        public int SlotId = 1;
        public int FreeSpins;
        public int FreeTimes;
        public long FreeBet;
        public int FreeType = 1;
        /// <summary>Rows of the free game's board when its choice gives them (0: the machine's).</summary>
        public int FreeRows;
        public int Collected;
    }

    private static readonly Dictionary<Account, PlayState> States = new();
    private static readonly Random Random = new();

    private static PlayState State(Account a)
    {
        lock (States)
        {
            if (!States.TryGetValue(a, out var s)) States[a] = s = new PlayState();
            return s;
        }
    }

    /// <summary>slotN.spin {pay} → a main game spin of machine N.</summary>
    public static RpcHandler Spin(int slotId) => (session, data) => slotId >= PokeGames && slotId < 2001 ? Poke(session, slotId, data) : MainSpin(session, slotId, (long)(double?)data?["pay"], null);

    /// <summary>slotN.fgspin → one of the free spins the last main spin gave.</summary>
    public static RpcHandler FreeSpin(int slotId) => (session, data) =>
    {
        var a = session.Need();
        var state = State(a);
        var machine = new Machine(slotId, true, state.FreeRows);
        lock (state)
        {
            if (state.SlotId == slotId && state.Hold != null) return Pay(session, machine.HoldRound(state), 0);
            // a hold spin under way (SlotFeatures17To25.cs) is played before the next free spin
            if (state.SlotId == slotId && state.Held != null) return HoldSpinRound(session, machine, state);
            // machine 16's JP re-spin under way (SlotFeatures10To16.cs)
            if (state.SlotId == slotId && state.JpReSpins > 0) return JpReSpinRound(session, machine, state);
            // a re-spin pending (SlotFeatures.cs) is played before the next free spin
            bool reSpin = state.SlotId == slotId && state.ReSpins > 0;
            if (!reSpin && (state.SlotId != slotId || state.FreeSpins <= 0)) throw new RpcError(StatusNoFreeSpin, "no free spins");
            if (reSpin) state.ReSpins--;
            else state.FreeSpins--;
            var grid = machine.Draw(1000 * state.FreeType, TakeForced(state, machine.Rows * machine.Reels));
            var wheels = FeatureWheels(machine, ref grid, null, true);
            // machine 43's wilds locked into its free spins (SlotFeatures35To43.cs)
            foreach (int at in state.LockedWilds ?? new List<int>()) grid[at] = machine.Wild;
            // a machine whose free spins turn a symbol (fixed 1005) into another (fixed 1006): wins count it turned,
            // the board keeps it and "conv": {"new id": [positions]} tells the client
            var turned = (int[])grid.Clone();
            var conv = Positions(grid, machine.Fixed(1005));
            if (machine.Fixed(1005) > 0 && conv.Count > 0)
                foreach (var at in conv) turned[(int)at] = machine.Fixed(1006);
            var converted = new JsonObject();
            if (machine.Fixed(1005) > 0 && conv.Count > 0) converted[machine.Fixed(1006).ToString()] = conv;
            // a machine whose free spins collect a symbol (fixed 1008; "light": its positions): each fixed 1009 collected
            // turn the next symbol from fixed 1010 (at most fixed 1013 of them) into its wild (id + fixed 1012) for the rest
            // of the free spins; the spin that turns one tells it in "conv"
            JsonArray light = null;
            if (machine.Fixed(1008) > 0 && machine.Fixed(1009) > 0)
            {
                int most = machine.Fixed(1009) * machine.Fixed(1013);
                light = Positions(grid, machine.Fixed(1008));
                int before = state.Collected;
                state.Collected = Math.Min(most, state.Collected + light.Count);
                for (int k = 0; k < state.Collected / machine.Fixed(1009); k++)
                {
                    int symbol = machine.Fixed(1010) + k;
                    var at = Positions(grid, symbol);
                    foreach (var i in at) turned[(int)i] = machine.Wild;
                    if (k >= before / machine.Fixed(1009)) converted[(symbol + machine.Fixed(1012)).ToString()] = at;
                }
            }
            // a machine whose free spins turn a reel showing a symbol into wild reels (fixed 1232, SlotFeatures17To25.cs)
            machine.WildReels(grid, turned, converted);
            var respin = ReSpin(machine, state, grid, turned, reSpin);
            var answer = machine.Result(turned, state.FreeBet, true);
            AddWheels(wheels, answer);
            if (respin != null) answer["respin"] = respin;
            if (converted.Count > 0 || light?.Count > 0 || respin != null || reSpin)
            {
                answer["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray());
                if (converted.Count > 0) answer["conv"] = converted;
                if (light?.Count > 0) answer["light"] = light;
            }
            int scatters = (int)answer["_scatters"];
            answer.Remove("_scatters");
            if (!reSpin && scatters >= machine.Fixed(1001) && machine.Fixed(1002) > 0 && state.FreeTimes < machine.Fixed(1003))
            {
                state.FreeTimes++;
                state.FreeSpins += machine.Fixed(1002);
                answer["free"] = new JsonArray(machine.FreePositions(grid), machine.Fixed(1002));
            }
            FreeFeatures(machine, state, grid, answer);
            SymbolTokens(session, machine, grid, answer);
            return Pay(session, answer, 0);
        }
    };

    /// <summary>slot.gm {pay, slot: "id,id,...", type} → a main game spin of the machine entered or last played with the symbols asked
    /// for (row by row from the top left; fewer than the board holds: the rest come from the strips; more: those beyond the
    /// board start the boards of the free spins or re-spins that come next, one board each).</summary>
    public static JsonNode Gm(Session session, JsonNode data)
    {
        var a = session.Need();
        var text = (string)data?["slot"] ?? "";
        var forced = new List<int>();
        foreach (var part in text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (!int.TryParse(part, out int id)) throw new RpcError(StatusBadGm, "not a symbol id: " + part);
            forced.Add(id);
        }
        if (forced.Count == 0) throw new RpcError(StatusBadGm, "no symbols");
        return MainSpin(session, State(a).SlotId, (long)(double?)data?["pay"], forced);
    }

    /// <summary>slot.out → {}: leaves the machine (free spins not played are lost; the machine played is forgotten).</summary>
    public static JsonNode Out(Session session, JsonNode data)
    {
        var a = session.Need();
        lock (States) States.Remove(a);
        return new JsonObject();
    }

    /// <summary>slot.jp → {"machine id": {"jp type": amount}} (SlotData.SetJPData): #slot_NNN#fixed 2001~2005 for each machine of #slotset.</summary>
    public static JsonNode Jp(Session session, JsonNode data)
    {
        session.Need();
        var all = new JsonObject();
        foreach (var row in Tables.Rows("#slotset"))
        {
            var machine = new Machine((int)Tables.Long(row, 0));
            var jps = new JsonObject();
            for (int type = 1; type <= 5; type++)
            {
                long value = machine.Fixed(2000 + type);
                if (value > 0) jps[type.ToString()] = value;
            }
            if (jps.Count > 0) all[machine.Id.ToString()] = jps;
        }
        return all;
    }

    private static JsonNode MainSpin(Session session, int slotId, long bet, List<int> forced)
    {
        var a = session.Need();
        var machine = new Machine(slotId);
        if (!machine.IsBet(bet)) throw new RpcError(StatusBadBet, "not a bet of machine " + slotId + ": " + bet);
        if (bet > a.Coins) throw new RpcError(StatusNotEnoughCoins, "not enough coins");
        var state = State(a);
        lock (state)
        {
            if (state.SlotId == slotId && state.FreeSpins > 0) throw new RpcError(StatusBadBet, "free spins to play first");
            state.SlotId = slotId;
            state.FreeRows = 0;
            state.LastBet = bet;
            var grid = machine.Draw(0, forced);
            var wheels = FeatureWheels(machine, ref grid, forced, false);
            Force(state, forced, grid.Length);
            var answer = Star(machine, grid, bet) ?? Mystery(machine, grid, bet) ?? Expanded(machine, grid, bet) ?? machine.Result(grid, bet, false);
            AddWheels(wheels, answer);
            int scatters = (int)answer["_scatters"];
            answer.Remove("_scatters");
            if (scatters >= machine.Fixed(1001) && machine.Fixed(1002) > 0)
            {
                state.FreeSpins = machine.Fixed(1002);
                state.FreeTimes = 0;
                state.Collected = 0;
                state.FreeBet = bet;
                answer["free"] = new JsonArray(machine.FreePositions(grid), state.FreeSpins);
                // a machine with free game types (fixed 1004: how many) draws one: its wheels are type * 1000 + reel
                state.FreeType = 1;
                if (machine.Fixed(1004) > 0)
                {
                    lock (Random) state.FreeType = Random.Next(1, machine.Fixed(1004) + 1);
                    answer["free"].AsArray().Add(state.FreeType);
                }
            }
            MainFeatures(machine, state, grid, bet, answer);
            SymbolTokens(session, machine, grid, answer);
            FullCollection(session, machine, bet, answer);
            answer["pay"] = new JsonArray(new JsonArray(Money, 0, -bet));
            return Pay(session, answer, bet);
        }
    }

    /// <summary>Takes the bet, adds the win to the account and notes the coins in the answer.</summary>
    private static JsonObject Pay(Session session, JsonObject answer, long bet)
    {
        var a = session.Account;
        long win = 0;
        if (answer["get"] is JsonArray get && get.Count > 0) win = (long)get[0][2];
        long coins = AccountMethods.Store.Update(a, x => x.Coins += win - bet);
        StampMethods.Won(session);
        answer["coins"] = coins;
        ProfileMethods.Spun(session, State(a).SlotId, bet, win);
        RpcServer.Log($"{a.Name} slot {answer["slot"]?.ToJsonString()} bet {bet} win {win} coins {coins}");
        return answer;
    }

    private static JsonArray Positions(int[] grid, int symbol)
    {
        var list = new JsonArray();
        for (int i = 0; i < grid.Length; i++) if (grid[i] == symbol) list.Add(i);
        return list;
    }

    /// <summary>A machine's tables: wheel strips, lines, pays, fixed values, bets.</summary>
    private partial class Machine
    {
        public readonly int Id, Rows, Reels;
        public readonly int Wild, Scatter, JackPot, Bonus;
        /// <summary>Wilds named by their multiplier (fixed 1750, machine 37's Wild5, Wild3, Wild2): symbol → N.</summary>
        public readonly Dictionary<int, int> WildTimes = new();
        private readonly string _prefix;

        public Machine(int id, bool free = false, int freeRows = 0)
        {
            Id = id;
            _prefix = "#slot_" + id.ToString("D3") + "#";
            // rows of the board: fixed 9001 (3 when missing), of the free game's board fixed 9003 when given; reels: fixed 9002 (5 when missing)
            Rows = Fixed(9001) > 0 ? Fixed(9001) : 3;
            if (free && Fixed(9003) > 0) Rows = Fixed(9003);
            if (free && freeRows > 0) Rows = freeRows;
            Reels = Fixed(9002) > 0 ? Fixed(9002) : 5;
            // the free game's board of other reels than the main one (fixed 9008, machine 43: its reels 1~5 without the wild reels)
            if (free && Fixed(9008) > 0) Reels = Fixed(9008);
            // the symbol's name: its str_name column (4th when the table names none)
            int at = Tables.Column(_prefix + "symbol", "str_name");
            if (at < 0) at = 3;
            foreach (var row in Tables.Rows(_prefix + "symbol"))
            {
                string name = row.Count > at ? (string)row[at] : null;
                if (name == "Wild") Wild = (int)Tables.Long(row, 0);
                else if (name == "Scatter") Scatter = (int)Tables.Long(row, 0);
                else if (name == "JackPot") JackPot = (int)Tables.Long(row, 0);
                else if (name == "Bonus") Bonus = (int)Tables.Long(row, 0);
                else if (Fixed(1750) > 0 && name != null && name.StartsWith("Wild") && int.TryParse(name.Substring(4), out int times)) WildTimes[(int)Tables.Long(row, 0)] = times;
            }
            if (Wild == 0 && WildTimes.Count > 0) Wild = WildTimes.Keys.Min();
            // a machine whose free spins another symbol than a Scatter starts (fixed 2201: its id, e.g. machine 54's Bonus)
            if (Fixed(2201) > 0) Scatter = Fixed(2201);
        }

        /// <summary>#slot_NNN#fixed b_value of a row (0 when missing).</summary>
        public int Fixed(int id) => (int)Number(Find(_prefix + "fixed", id), 1);

        /// <summary>Bets of the machine: b_value of fixed 1 × bet_rate of each #level#level_bet row (any positive bet when that table is not shipped).</summary>
        public bool IsBet(long bet)
        {
            if (bet <= 0) return false;
            var levels = Tables.Rows("#level#level_bet");
            if (levels.Count == 0) return true;
            double unit = Number(Find(_prefix + "fixed", 1), 1);
            foreach (var row in levels)
                if ((long)Math.Round(unit * Number(row, 1)) == bet) return true;
            return false;
        }

        /// <summary>The board, row by row: a random stop on each wheel strip (id reel + offset), the forced symbols first.</summary>
        public int[] Draw(int offset, List<int> forced)
        {
            var grid = new int[Rows * Reels];
            for (int reel = 0; reel < Reels; reel++)
            {
                var strip = (Find(_prefix + "wheel", offset + reel + 1) ?? Find(_prefix + "wheel_client", offset + reel + 1))?[1] as JsonArray ?? throw new RpcError(RpcServer.StatusServerError, "machine " + Id + " has no wheel " + (offset + reel + 1));
                int stop;
                lock (Random) stop = Random.Next(strip.Count);
                for (int row = 0; row < Rows; row++) grid[row * Reels + reel] = (int)strip[(stop + row) % strip.Count];
            }
            if (forced == null) BigSymbol(grid);
            for (int i = 0; forced != null && i < forced.Count && i < grid.Length; i++) grid[i] = forced[i];
            return grid;
        }

        /// <summary>The wins of a board: line wins by the line and pay tables, the scatter pay; "_scatters" holds the scatter count.</summary>
        public JsonObject Result(int[] grid, long bet, bool free)
        {
            // pay_main / pay_free (basepay / freepay), or one pay table for both
            var answer = new JsonObject();
            var pays = Tables.Rows(_prefix + (free ? "pay_free" : "pay_main"));
            if (pays.Count == 0) pays = Tables.Rows(_prefix + (free ? "freepay" : "basepay"));
            if (pays.Count == 0) pays = Tables.Rows(_prefix + "pay");
            var lineIds = Tables.Rows(_prefix + "line");
            double lineBet = lineIds.Count > 0 ? (double)bet / lineIds.Count : 0;
            var lines = new JsonArray();
            double total = 0;
            // a machine whose wilds carry multipliers (fixed 1007: the largest) draws one for each wild: a line's win is
            // multiplied by those of its wilds; "wild": {"multiplier": [positions]}; a machine naming its wilds WildN (fixed
            // 1750, machine 54's Wild2~Wild8) draws 1 (a plain wild) or one of those N; machine 20's fixed 1005~1014 are its
            // scan symbols' rates (MainState_20), not this
            var multipliers = new Dictionary<int, int>();
            if (Fixed(1007) > 1 && SymbolId(this, "Scan_1") == 0)
            {
                var wild = new JsonObject();
                var drawn = Enumerable.Range(1, Fixed(1007)).Where(m => m == 1 || WildTimes.Count == 0 || WildTimes.ContainsValue(m)).ToArray();
                for (int i = 0; i < grid.Length; i++)
                {
                    if (grid[i] != Wild) continue;
                    lock (Random) multipliers[i] = drawn[Random.Next(drawn.Length)];
                    string key = multipliers[i].ToString();
                    if (wild[key] == null) wild[key] = new JsonArray();
                    wild[key].AsArray().Add(i);
                }
                if (wild.Count > 0) answer["wild"] = wild;
            }
            // wild symbols of their own multiplier (fixed 1230, SlotFeatures17To25.cs; WildN of fixed 1750) pay as wilds
            var board = MultiplierWilds(BigPieces(grid), multipliers);
            foreach (var lineRow in lineIds)
            {
                int lineId = (int)Tables.Long(lineRow, 1);
                var cells = LineCells(lineId);
                if (cells == null) continue;
                var (count, symbol) = LineWin(board, cells, pays);
                if (count == 0) continue;
                double times = 1;
                for (int reel = 0; reel < count; reel++) if (multipliers.TryGetValue(cells[reel], out int m)) times *= m;
                double win = Math.Round(lineBet * Pay(pays, symbol, count) * times);
                if (win <= 0) continue;
                var at = new JsonArray();
                for (int reel = 0; reel < count; reel++) at.Add(cells[reel]);
                lines.Add(new JsonArray(at, lineId, win));
                total += win;
            }

            answer["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray());
            if (lines.Count > 0) answer["line"] = lines;
            if (lineIds.Count == 0) total += Ways(board, bet, pays, multipliers, answer);
            if (!free) total += BonusGame(grid, bet, answer);
            Background(answer);
            total += Multiplier(total, answer) + Jackpot(grid, bet, answer) + Rewind(grid, bet, free, answer);

            int scatters = grid.Count(x => x == Scatter);
            double scatterWin = Math.Round(bet * Pay(pays, Scatter, scatters));
            if (Scatter != 0 && scatterWin > 0)
            {
                answer["scatter"] = new JsonArray(new JsonArray(Positions(grid, Scatter), scatterWin));
                total += scatterWin;
            }
            answer["get"] = total > 0 ? new JsonArray(new JsonArray(Money, 0, (long)total)) : new JsonArray();
            answer["_scatters"] = grid.Count(StartsFree);
            return answer;
        }

        /// <summary>
        /// A machine without a line table pays ways: each symbol on 3 or more reels in a row from the left (wilds stand in)
        /// pays x(reels) × the ways it makes × bet / fixed 1 (× on each reel the largest multiplier of its wilds there);
        /// "way": [[[positions], win] ...].
        /// </summary>
        private double Ways(int[] grid, long bet, List<JsonArray> pays, Dictionary<int, int> multipliers, JsonObject answer)
        {
            var ways = new JsonArray();
            double total = 0;
            foreach (var symbol in grid.Distinct().Where(x => x != Wild && x != Scatter && x != JackPot).OrderBy(x => x))
            {
                var at = new JsonArray();
                long count = 1;
                double times = 1;
                int reels = 0;
                for (; reels < Reels; reels++)
                {
                    int here = 0, most = 1;
                    for (int row = 0; row < Rows; row++)
                    {
                        int cell = row * Reels + reels;
                        if (grid[cell] != symbol && grid[cell] != Wild) continue;
                        here++;
                        if (multipliers.TryGetValue(cell, out int m)) most = Math.Max(most, m);
                        at.Add(cell);
                    }
                    if (here == 0) break;
                    count *= here;
                    times *= most;
                }
                double win = Math.Round(Pay(pays, symbol, reels) * count * times * bet / Math.Max(1, Fixed(1)));
                if (win <= 0) continue;
                ways.Add(new JsonArray(at, win));
                total += win;
            }
            if (ways.Count > 0) answer["way"] = ways;
            return total;
        }

        /// <summary>From the leftmost reel: the symbol and how many reels in a row show it (wilds stand in), or the wilds alone when they pay more.</summary>
        private (int count, int symbol) LineWin(int[] grid, int[] cells, List<JsonArray> pays)
        {
            int wilds = 0;
            while (wilds < cells.Length && grid[cells[wilds]] == Wild) wilds++;
            int symbol = wilds < cells.Length ? grid[cells[wilds]] : Wild;
            if (symbol == Scatter || symbol == JackPot) return wilds > 0 ? (wilds, Wild) : (0, 0);
            int count = wilds;
            while (count < cells.Length && (grid[cells[count]] == symbol || grid[cells[count]] == Wild)) count++;
            if (wilds > 0 && Pay(pays, Wild, wilds) > Pay(pays, symbol, count)) return (wilds, Wild);
            return (count, symbol);
        }

        /// <summary>The board positions of a line, one a reel (#line#lineRxC j_grid, positions row by row as the board's), null when not shipped.</summary>
        private int[] LineCells(int lineId) => (Find("#line#line" + Rows + "x" + Reels, lineId)?[1] as JsonArray)?.Select(x => (int)x).ToArray();

        /// <summary>x1..x6 of a symbol's pay row for a count (0 when none).</summary>
        private static double Pay(List<JsonArray> pays, int symbol, int count)
        {
            if (count < 1 || count > 6) return 0;
            foreach (var row in pays)
                if (Tables.Long(row, 0) == symbol) return Number(row, count);
            return 0;
        }

        private static JsonArray Find(string table, int id)
        {
            foreach (var row in Tables.Rows(table))
                if (Tables.Long(row, 0) == id) return row;
            return null;
        }

        private static double Number(JsonArray row, int i) =>
            row != null && i < row.Count && row[i] is JsonValue v ? (v.TryGetValue(out double d) ? d : v.TryGetValue(out long l) ? l : 0) : 0;
    }
}
