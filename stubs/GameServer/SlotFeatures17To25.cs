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
        HoldAndSpin(machine, grid, bet, answer);
        LittleMary(machine, grid, bet, answer);
        TypedJackpot(machine, grid, bet, answer);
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
        HoldAndSpin(machine, grid, state.FreeBet, answer);
        DragonSpin(machine, state, grid, answer);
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
