// Part of the game-server stand-in: the slot features of machines 27 to 34 beyond those of SlotFeatures*.cs, each reached
// from what the machine's tables hold:
//   hold and spin (fixed 1300: re-spins, fixed 1303: how many Coin symbols start it): the coins stay and the other cells
//     spin again; a re-spin bringing a new coin gives the fixed 1300 re-spins again, until none are left or the board is
//     full. Each coin's prize is drawn from the multi list of #slot_NNN#multiplier row 1: n > 0 pays n × total bet, -k wins
//     JP k (fixed 2000 + k at bet rate 1 × total bet / fixed 1):
//     {hs: {b: [[coin positions] at the start, then after each re-spin], m: [[prize (0: money, k: JP k), win, form 1] by cell]}}
//   jackpot by type (fixed 1211: how many JackPot symbols win it): JP 1, fixed 2001 (at bet rate 1) × total bet / fixed 1:
//     {jp: [1, amount, win]}
//   dragon spin (fixed 1100: dragons that fill the lantern): the Wilds of a free spin are dragons ({w: [positions]}) that the
//     free game collects; the spin that fills the lantern plays the dragon spin: its Wilds stay and the other cells spin
//     again on the free strips, the new board's line wins paid too: {ds: {slot, line}}
//   IamUnlucky (fixed 1212's c value: the chance in percent of a main spin): 1 to fixed 1211 cells of distinct reels (not
//     Scatters or Wilds) turn JackPots and the board wins as turned (its JackPots win the jackpot above); every JackPot of a
//     board (a GM board's too: the strips hold none) is such a cell, answered in {ji: [positions]} with the symbol drawn
//     under it in "slot"
//   gold reels (fixed 1048: 3 gold reels in a row win it × total bet): a reel of the background board (gs, fixed 1901)
//     without a Sea (symbol named Sea) is gold; a reel beside a gold one turns gold by its re-spin with a chance of fixed
//     1902's c value percent ({gr: [reels, from 1]}); the longest run of gold reels: 3 wins {a3: money}, 5 win {a5: fixed
//     1149 × total bet}, 4 or 5 open the coin bonus: coins turned until three show one JP (fixed 2001~2005, as machine 24's
//     coin pick): {jp: [[each coin's type], jp type, money]}. A GM board's symbols beyond the main board are its background
//     board (row by row; those beyond it start the free spins' boards), played without re-spins
//   feature wheels (fixed 1971 / 1972, machine 33): the SS symbols of a spin turn into one symbol drawn for it: {fm, c}
//   big symbols (fixed 1450: the first piece id, its c value the chance in percent a drawn board shows one; fixed 1451: b
//     reels wide, c rows tall, machine 30): big symbol k covers b reels from a drawn reel and c rows from a drawn row (above
//     the board's top to its bottom row), its piece at row r, reel x is id + k x b x c + r x b + x, sent in "slot" as it
//     shows on the board (the client completes the pieces beyond it); each piece pays as the symbol of its name
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private static void HoldAndSpin(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int coin = SymbolId(machine, "Coin"), times = machine.Fixed(1300);
        if (coin == 0 || times <= 0 || grid.Count(x => x == coin) < machine.Fixed(1303)) return;
        var multi = (JsonArray)Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#multiplier").First(r => Tables.Long(r, 0) == 1)[4];
        var held = new SortedSet<int>(Enumerable.Range(0, grid.Length).Where(i => grid[i] == coin));
        var rounds = new JsonArray(Cells(held));
        for (int left = times; left > 0 && held.Count < grid.Length;)
        {
            bool added = false;
            for (int i = 0; i < grid.Length; i++)
            {
                bool hit;
                lock (Random) hit = Random.Next(8) == 0;
                if (hit && held.Add(i)) added = true;
            }
            left = added ? times : left - 1;
            rounds.Add(Cells(held));
        }
        var prizes = new JsonArray();
        double money = 0;
        for (int i = 0; i < grid.Length; i++)
        {
            long value = 0;
            if (held.Contains(i)) lock (Random) value = Tables.Long(multi, Random.Next(multi.Count));
            int prize = value < 0 ? (int)-value : 0;
            double win = value < 0 ? Math.Round((double)machine.Fixed(2000 + prize) * bet / Math.Max(1, machine.Fixed(1))) : value * bet;
            prizes.Add(new JsonArray(prize, (long)win, 1));
            money += win;
        }
        answer["hs"] = new JsonObject { ["b"] = rounds, ["m"] = prizes };
        AddWin(answer, money);
    }

    private static void TypedJackpot(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1211) <= 0 || machine.JackPot == 0 || grid.Count(x => x == machine.JackPot) < machine.Fixed(1211)) return;
        long money = (long)Math.Round((double)machine.Fixed(2001) * bet / Math.Max(1, machine.Fixed(1)));
        answer["jp"] = new JsonArray(1, money, money);
        AddWin(answer, money);
    }

    private static void DragonSpin(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        var dragons = Positions(grid, machine.Wild);
        if (machine.Fixed(1100) <= 0 || dragons.Count == 0) return;
        answer["w"] = dragons;
        state.Collected += dragons.Count;
        if (state.Collected < machine.Fixed(1100)) return;
        state.Collected = 0;
        var again = machine.Draw(1000 * state.FreeType, null);
        foreach (var at in dragons) again[(int)at] = machine.Wild;
        var result = machine.Result(again, state.FreeBet, true);
        var ds = new JsonObject { ["slot"] = result["slot"].DeepClone() };
        if (result["line"] != null) ds["line"] = result["line"].DeepClone();
        answer["ds"] = ds;
        AddWin(answer, result["get"] is JsonArray get && get.Count > 0 ? (long)get[0][2] : 0);
    }

    private static void Unlucky(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        if (machine.FixedC(1212) <= 0 || machine.JackPot == 0) return;
        bool hit;
        lock (Random) hit = Random.Next(100) < machine.FixedC(1212);
        if (hit && !grid.Contains(machine.JackPot))
        {
            var cells = new List<int>();
            lock (Random)
            {
                int count = Random.Next(1, Math.Max(1, machine.Fixed(1211)) + 1);
                foreach (int reel in Enumerable.Range(0, machine.Reels).OrderBy(_ => Random.Next()).Take(count))
                {
                    var free = Enumerable.Range(0, machine.Rows).Select(row => row * machine.Reels + reel).Where(i => grid[i] != machine.Scatter && grid[i] != machine.Wild).ToList();
                    if (free.Count > 0) cells.Add(free[Random.Next(free.Count)]);
                }
            }
            foreach (int at in cells) grid[at] = machine.JackPot;
            var again = machine.Result(grid, bet, false);
            foreach (var key in new[] { "line", "get" })
                if (again[key] != null) answer[key] = again[key].DeepClone();
                else answer.Remove(key);
        }
        var ji = Positions(grid, machine.JackPot);
        if (ji.Count == 0) return;
        var under = machine.Draw(0, null);
        var slot = (int[])grid.Clone();
        foreach (var at in ji) slot[(int)at] = under[(int)at] != machine.JackPot && under[(int)at] != machine.Scatter ? under[(int)at] : machine.Wild;
        answer["slot"] = Cells(slot);
        answer["ji"] = ji;
    }

    private static void GoldReels(Machine machine, PlayState state, int[] grid, long bet, bool main, JsonObject answer)
    {
        int sea = SymbolId(machine, "Sea");
        if (machine.Fixed(1901) <= 0 || sea == 0 || answer["gs"] is not JsonArray drawn) return;
        var forced = main ? TakeForced(state, grid.Length) : null;
        var gs = forced != null ? machine.Draw(machine.Fixed(1901), forced) : drawn.Select(x => (int)x).ToArray();
        answer["gs"] = Cells(gs);
        var gold = Enumerable.Range(0, machine.Reels).Select(reel => Enumerable.Range(0, machine.Rows).All(row => gs[row * machine.Reels + reel] != sea)).ToArray();
        var gr = new JsonArray();
        for (int reel = 0; forced == null && reel < machine.Reels; reel++)
        {
            bool beside = (reel > 0 && gold[reel - 1]) || (reel + 1 < machine.Reels && gold[reel + 1]);
            bool hit;
            lock (Random) hit = Random.Next(100) < machine.FixedC(1902);
            if (!gold[reel] && beside && hit) gr.Add(reel + 1);
        }
        foreach (var reel in gr) gold[(int)reel - 1] = true;
        if (gr.Count > 0) answer["gr"] = gr;
        int run = 0, longest = 0;
        foreach (bool g in gold) longest = Math.Max(longest, run = g ? run + 1 : 0);
        double money = 0;
        // the win of 3 gold reels: machine 28's client reads it from fixed 1048, machine 40's from 1049
        if (longest == 3) answer["a3"] = (long)(money = Math.Max(machine.Fixed(1048), machine.Fixed(1049)) * bet);
        if (longest == 5) answer["a5"] = (long)(money = machine.Fixed(1149) * bet);
        AddWin(answer, money);
        if (longest < 4) return;
        var turned = CoinTurns(machine, bet, out int won, out double jp);
        if (turned == null) return;
        answer["jp"] = new JsonArray(turned, won, (long)jp);
        AddWin(answer, jp);
    }

    /// <summary>
    /// Feature wheels (fixed 1971: the first symbol, its c value the last, the SS symbol of this spin can be): the spin draws
    /// which one ({c: symbol}), every SS of the board turns into it before the wins; a main spin draws on the feature
    /// wheels (1001~) with a chance of fixed 1972 percent, a free spin always ({fm: 1}). A GM board keeps the main wheels.
    /// </summary>
    private static JsonObject FeatureWheels(Machine machine, ref int[] grid, List<int> forced, bool free)
    {
        int ss = SymbolId(machine, "SS");
        if (machine.Fixed(1971) <= 0 || ss == 0) return null;
        bool feature = free;
        int symbol;
        lock (Random)
        {
            if (!free && forced == null) feature = Random.Next(100) < machine.Fixed(1972);
            symbol = Random.Next(machine.Fixed(1971), Math.Max(machine.Fixed(1971), machine.FixedC(1971)) + 1);
        }
        if (feature && !free) grid = machine.Draw(1000, null);
        for (int i = 0; i < grid.Length; i++) if (grid[i] == ss) grid[i] = symbol;
        return new JsonObject { ["fm"] = feature ? 1 : 0, ["c"] = symbol };
    }

    /// <summary>The feature wheels drawn for the spin, told in its answer.</summary>
    private static void AddWheels(JsonObject wheels, JsonObject answer)
    {
        foreach (var (key, value) in wheels ?? new JsonObject()) answer[key] = value?.DeepClone();
    }

    private partial class Machine
    {
        /// <summary>A drawn board shows a big symbol (fixed 1450, 1451) with fixed 1450's c value chance: its pieces over the cells it covers.</summary>
        private void BigSymbol(int[] grid)
        {
            int first = Fixed(1450), wide = Fixed(1451), tall = FixedC(1451);
            int count = wide * tall > 0 ? Tables.Rows(_prefix + "symbol").Count(r => Tables.Long(r, 0) >= first) / (wide * tall) : 0;
            if (first <= 0 || count == 0) return;
            int k, reel, top;
            lock (Random)
            {
                if (Random.Next(100) >= FixedC(1450)) return;
                k = Random.Next(count);
                reel = Random.Next(Reels - wide + 1);
                top = Random.Next(1 - tall, Rows);
            }
            for (int r = Math.Max(0, -top); r < tall && top + r < Rows; r++)
                for (int x = 0; x < wide; x++) grid[(top + r) * Reels + reel + x] = first + k * wide * tall + r * wide + x;
        }

        /// <summary>The board with each big symbol's piece (fixed 1450 on) turned into the symbol of its name, for the wins.</summary>
        private int[] BigPieces(int[] grid)
        {
            if (Fixed(1450) <= 0) return grid;
            int at = Tables.Column(_prefix + "symbol", "str_name");
            var rows = Tables.Rows(_prefix + "symbol");
            string Name(int id) => rows.Where(r => Tables.Long(r, 0) == id).Select(r => (string)r[at < 0 ? 3 : at]).FirstOrDefault();
            return grid.Select(x => x < Fixed(1450) ? x : rows.Where(r => (string)r[at < 0 ? 3 : at] == Name(x)).Select(r => (int)Tables.Long(r, 0)).DefaultIfEmpty(x).Min()).ToArray();
        }

        /// <summary>#slot_NNN#fixed c_value of a row (0 when missing).</summary>
        public int FixedC(int id) => (int)Number(Find(_prefix + "fixed", id), 3);
    }

    private static JsonArray Cells(IEnumerable<int> cells) => new JsonArray(cells.Select(x => (JsonNode)x).ToArray());
}
