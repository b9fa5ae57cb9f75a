// Part of the game-server stand-in: the slot features of machines 17 to 25 beyond line, way and scatter wins and free
// spins, each reached from what the machine's tables hold (its symbol names, its feature tables), not from its number:
//   scan (symbols "SS" and "Scan_0".."Scan_9"): an SS on the board scans the reels from the left; each reel scanned shows
//     a scan symbol in its middle row, worth total bet × fixed (1005 + its number) / fixed 1, until the scan stops (the
//     rest under "0"): {conv: {"symbol id": [positions], "0": [positions]}, sm: money}
//   jackpot (fixed 1201: how many JackPot symbols win it): the jackpot of fixed 2001 (at bet rate 1) × total bet / fixed 1:
//     {jp: [[positions], 1, money]} (fixed 1202 = 1: {jp: money})
//   rank (slotN.rank {pay}): the biggest wins of the machine at that bet: [[aid, name, win] ...]
//   bird hunt (a #slot_NNN#free_money table): the free game runs until its bomb breaks or grows to 15; it starts with
//     fixed 1015~1018 birds A, B, C and bomb; each JackPot symbol of a free spin ({bomb: [positions]}) kills the next
//     group still there, paying its free_money money (by count) × total bet / fixed 1001; then, unless the game ends,
//     every group grows by one up to its limit.
//   coin pick (fixed 1501: how many reels from the left, each showing a Scatter or a Wild, one Scatter at least, start it):
//     coins are turned until three show one of the JPs of fixed 2001~2005; that JP (× total bet / fixed 1) is won:
//     {bonus: [[[positions], jp type, money], [the type of each coin turned]]}
//   hat (fixed 1601 / 1602): the hat shown in the main / free game: {hat: id}
//   stars (fixed 1603: the most a free spin shows): cells of one symbol, not a Wild or Scatter, carry a star: {star: [positions]};
//     the free game collects them on a bar of 3 places for each multiplier row from fixed 1105 on: every 3 add its value to
//     the multiplier (1 at the start) of the free spins' line and scatter wins, this spin's own stars counted first
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class PlayState
    {
        /// <summary>Bird hunt: birds A, B, C and the bomb.</summary>
        public int[] Birds;
    }

    /// <summary>After a main game spin's wins and free spins: the machine's own features.</summary>
    private static void MainFeatures(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        Scan(machine, grid, bet, answer);
        Jackpot(machine, grid, bet, answer);
        FullBoard(machine, grid, bet, answer);
        CoinPick(machine, grid, bet, answer);
        if (machine.Fixed(1601) > 0) answer["hat"] = machine.Fixed(1601);
        BeadGame(machine, state, grid, bet, false, answer);
        LockedReSpin(machine, grid, bet, answer);
        if (answer["free"] != null && BirdMoney(machine) != null)
        {
            state.FreeSpins = int.MaxValue;
            state.Birds = new int[4];
            for (int i = 0; i < 4; i++) state.Birds[i] = machine.Fixed(1015 + i);
        }
    }

    /// <summary>After a free spin's wins: the machine's own features.</summary>
    private static void FreeFeatures(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (state.Birds != null) BirdHunt(machine, state, grid, answer);
        if (machine.Fixed(1602) > 0) answer["hat"] = machine.Fixed(1602);
        Stars(machine, state, grid, answer);
        BeadGame(machine, state, grid, state.FreeBet, true, answer);
    }

    private static void Scan(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int ss = SymbolId(machine, "SS");
        if (ss == 0 || !grid.Contains(ss)) return;
        var conv = new JsonObject();
        double money = 0;
        bool stopped = false;
        for (int reel = 0; reel < machine.Reels; reel++)
        {
            int number;
            lock (Random)
            {
                if (reel > 0 && Random.Next(4) == 0) stopped = true;
                number = Random.Next(1, 10);
            }
            int cell = machine.Reels * (machine.Rows / 2) + reel;
            string key = stopped ? "0" : SymbolId(machine, "Scan_" + number).ToString();
            if (!(conv[key] is JsonArray at)) conv[key] = at = new JsonArray();
            at.Add(cell);
            if (!stopped) money += Math.Round(bet * (double)machine.Fixed(1005 + number) / Math.Max(1, machine.Fixed(1)));
        }
        answer["conv"] = conv;
        answer["sm"] = (long)money;
        AddWin(answer, money);
    }

    private static void Jackpot(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int count = machine.Fixed(1201);
        if (count <= 0 || machine.JackPot == 0 || grid.Count(x => x == machine.JackPot) < count) return;
        double money = Math.Round((double)machine.Fixed(2001) * bet / Math.Max(1, machine.Fixed(1)));
        // fixed 1202 = 1: the machine reads the money alone ({jp: money})
        answer["jp"] = machine.Fixed(1202) == 1 ? JsonValue.Create((long)money) : new JsonArray(Positions(grid, machine.JackPot), 1, (long)money);
        AddWin(answer, money);
    }

    private static void CoinPick(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int reels = machine.Fixed(1501);
        if (reels <= 0) return;
        var at = new JsonArray();
        for (int reel = 0; reel < reels; reel++)
        {
            int before = at.Count;
            for (int row = 0; row < machine.Rows; row++)
            {
                int cell = row * machine.Reels + reel;
                if (grid[cell] == machine.Scatter || grid[cell] == machine.Wild) at.Add(cell);
            }
            if (at.Count == before) return;
        }
        if (!at.Any(x => grid[(int)x] == machine.Scatter)) return;
        var types = Enumerable.Range(1, 5).Where(t => machine.Fixed(2000 + t) > 0).ToList();
        if (types.Count == 0) return;
        var shown = new Dictionary<int, int>();
        var turned = new JsonArray();
        int won;
        while (true)
        {
            lock (Random) won = types[Random.Next(types.Count)];
            shown[won] = shown.GetValueOrDefault(won) + 1;
            turned.Add(won);
            if (shown[won] == 3) break;
        }
        double money = Math.Round((double)machine.Fixed(2000 + won) * bet / Math.Max(1, machine.Fixed(1)));
        answer["bonus"] = new JsonArray(new JsonArray(at, won, (long)money), turned);
        AddWin(answer, money);
    }

    private static void Stars(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1603) <= 0) return;
        int cell;
        lock (Random) cell = Random.Next(grid.Length);
        int symbol = grid[cell];
        if (symbol != machine.Wild && symbol != machine.Scatter && symbol != machine.JackPot)
        {
            var stars = Positions(grid, symbol).Take(machine.Fixed(1603)).Select(x => x.DeepClone()).ToArray();
            answer["star"] = new JsonArray(stars);
            int bars = 0;
            while (machine.Fixed(1105 + bars) > 0) bars++;
            state.Collected = Math.Min(3 * bars, state.Collected + stars.Length);
        }
        double times = 1;
        for (int k = 1; k <= state.Collected / 3; k++) times += machine.Fixed(1104 + k);
        if (times <= 1) return;
        foreach (var line in answer["line"]?.AsArray() ?? new JsonArray()) line[2] = Math.Round((double)line[2] * times);
        foreach (var scatter in answer["scatter"]?.AsArray() ?? new JsonArray()) scatter[1] = Math.Round((double)scatter[1] * times);
        if (answer["get"] is JsonArray get && get.Count > 0) get[0][2] = (long)Math.Round((long)get[0][2] * times);
    }

    /// <summary>slotN.rank {pay} → [[aid, name, win] ...]: the biggest wins kept of machine N at that total bet.</summary>
    public static RpcHandler Rank(int slotId) => (session, data) =>
    {
        session.Need();
        long bet = (long)((double?)data?["pay"] ?? 0);
        var list = new JsonArray();
        var wins = AccountMethods.Store.All().SelectMany(a => (a.Play?.Wins ?? new()).Where(w => w.Slot == slotId && w.Bet == bet).Select(w => (a, w)));
        foreach (var (a, w) in wins.OrderByDescending(x => x.w.Win).Take(ProfileMethods.ListSize))
            list.Add(new JsonArray(a.Aid, a.Nickname, w.Win));
        return list;
    };

    private static void BirdHunt(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        var bombs = Positions(grid, machine.JackPot);
        if (bombs.Count == 0) return;
        answer["bomb"] = bombs;
        var table = BirdMoney(machine);
        int kills = bombs.Count;
        double money = 0;
        for (int i = 0; i < 4 && kills > 0; i++)
        {
            if (state.Birds[i] == 0) continue;
            kills--;
            var moneys = (JsonArray)table[2 + 2 * i];
            money += Tables.Long(moneys, state.Birds[i]) * ((double)state.FreeBet / Math.Max(1, machine.Fixed(1001)));
            state.Birds[i] = 0;
        }
        AddWin(answer, Math.Round(money));
        if (state.Birds[3] == 15 || state.Birds[3] == 0)
        {
            state.FreeSpins = 0;
            state.Birds = null;
            return;
        }
        for (int i = 0; i < 4; i++) state.Birds[i] = Math.Min(state.Birds[i] + 1, (int)Tables.Long(table, 1 + 2 * i));
    }

    /// <summary>Row 1 of the machine's #free_money table (limit, money by count: birds A, B, C, bomb), or null.</summary>
    private static JsonArray BirdMoney(Machine machine) =>
        Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#free_money").FirstOrDefault(r => Tables.Long(r, 0) == 1);

    /// <summary>The id of the symbol of that name in the machine's #symbol table (0 when none).</summary>
    private static int SymbolId(Machine machine, string name)
    {
        string table = "#slot_" + machine.Id.ToString("D3") + "#symbol";
        int at = Tables.Column(table, "str_name");
        if (at < 0) at = 3;
        foreach (var row in Tables.Rows(table))
            if (row.Count > at && (string)row[at] == name) return (int)Tables.Long(row, 0);
        return 0;
    }

    /// <summary>Adds money to the answer's win ("get").</summary>
    private static void AddWin(JsonObject answer, double money)
    {
        if (money <= 0) return;
        long win = answer["get"] is JsonArray get && get.Count > 0 ? (long)get[0][2] : 0;
        answer["get"] = new JsonArray(new JsonArray(Money, 0, win + (long)money));
    }
}
