// Part of the game-server stand-in: the slot machine features of machines 35 to 43, each read from the machine's fixed
// table (#slot_NNN#fixed) like those of SlotFeatures.cs (fixed 1201 is the jackpot's count of SlotFeatures17To25.cs):
//   multiplier reel: fixed 1251 multiplier symbols (ids 1..n) on a reel beside the board, fixed 1251 + k the win times of
//   symbol k; the spin draws one ("w": the symbol in the middle), the board's wins are multiplied by it and the line wins
//   are answered as "scatter" entries [[positions], win] (machine 36 shows them with the multiplier reel lit);
//   jackpot: fixed 1301 jackpot symbols (the symbol named "JackPot", else the scatter) on the board win the JP of type
//   fixed 1302, the amount slot.jp shows for it (fixed 2000 + type) × total bet / fixed 1: "jp": [[positions], type, amount];
//   rewind: fixed 1401 scatters on the board's middle row shake ("scatter": [[the middle row], 0]) and turn the reels
//   back to a new board ("r": 1, "rewind": {slot, line}) whose line wins are paid too;
//   hold spin: each SS (fixed 1502) of a main board carries a value symbol (13 on) drawn by the weights of #slot_NNN#ss row 1:
//   "ho": [{"value symbol": [positions]}]; fixed 1501 SS start the hold spin ("hi2": 1), whose rounds (slotN.fgspin) redraw
//   the cells without SS from wheel 2001, fixed 30 rounds, back to fixed 30 at each new SS; the round that ends it (no
//   rounds left or the board full) pays every SS's value (fixed 1200 + symbol - 13, × bet; the jackpot SS from fixed 1504 on
//   win JP 1, 2 ...: fixed 2000 + type × bet / fixed 1; a value symbol on a GM board is an SS showing it). The free spins of its 3 scatters
//   come with its choice page: "ft": 0 (free spins), "fi": fixed 1503 (its #bonus_info row);
//   a free spin's SS start it too ("hi": [fixed 30], "hiGetNum": the SS; the hold spin is played before that free spin's board);
//   background board: "gs", drawn from the wheels fixed 1901 + reel (machine 40: a reel without symbol 19 there is gold).
//   gold reels: a reel whose background shows no symbol named Sea is gold; the longest run of gold reels side by side wins:
//   3 "a3" (fixed 1049 × total bet), 4 the coin pick ("jp": [[the coins turned], JP type, money]: coins of the JP types of
//   fixed 2001~2005 turned until three show one, which wins fixed 2000 + type × total bet / fixed 1), 5 "a5" (fixed 1149 ×
//   total bet); in free spins too. A GM board's symbols beyond a board give its background board next.
//   bonus multiplier (fixed 1261: the largest, machine 43): a main board with a Bonus symbol and a win draws one from 2 to
//   it ("bm"): every win of the board is multiplied by it;
//   locked wilds (machine 43: a main board of more reels than its free board, fixed 9008): the wilds of the reels beyond
//   the free board's (shown over its last reels) that give free spins stay on those cells of every free spin's board.
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class Machine
    {
        /// <summary>The multiplier reel's symbol ("w") and what it adds to the board's wins (0 when the machine has none).</summary>
        private double Multiplier(double total, JsonObject answer)
        {
            int count = Fixed(1251);
            if (count <= 0) return 0;
            int w;
            lock (Random) w = Random.Next(1, count + 1);
            answer["w"] = w;
            int times = Math.Max(1, Fixed(1251 + w));
            if (answer["line"] is JsonArray lines)
            {
                var wins = new JsonArray();
                foreach (var line in lines) wins.Add(new JsonArray(line[0].DeepClone(), (double)line[2] * times));
                answer.Remove("line");
                answer["scatter"] = wins;
            }
            return total * (times - 1);
        }

        /// <summary>The jackpot the board wins ("jp") and its amount (0 when none).</summary>
        private double Jackpot(int[] grid, long bet, JsonObject answer)
        {
            int symbol = JackPot != 0 ? JackPot : Scatter, type = Fixed(1302);
            if (Fixed(1301) <= 0 || grid.Count(x => x == symbol) < Fixed(1301)) return 0;
            long amount = (long)Math.Round((double)Fixed(2000 + type) * bet / Math.Max(1, Fixed(1)));
            answer["jp"] = new JsonArray(Positions(grid, symbol), type, amount);
            return amount;
        }

        private bool _rewinding;

        /// <summary>The rewind the board's middle row starts ("r", "rewind") and the new board's win (0 when none).</summary>
        private double Rewind(int[] grid, long bet, bool free, JsonObject answer)
        {
            int middle = Rows / 2 * Reels;
            if (_rewinding || Fixed(1401) <= 0 || grid.Skip(middle).Take(Reels).Count(x => x == Scatter) < Fixed(1401)) return 0;
            var row = new JsonArray();
            for (int reel = 0; reel < Reels; reel++) row.Add(middle + reel);
            answer["scatter"] = new JsonArray(new JsonArray(row, 0));
            _rewinding = true;
            var again = Result(Draw(0, null), bet, free);
            _rewinding = false;
            var board = new JsonObject { ["slot"] = again["slot"].DeepClone() };
            if (again["line"] != null) board["line"] = again["line"].DeepClone();
            answer["r"] = 1;
            answer["rewind"] = board;
            return again["get"] is JsonArray get && get.Count > 0 ? (long)get[0][2] : 0;
        }

        /// <summary>The background board ("gs", machine 40's gold reels) drawn from the wheels fixed 1901 + reel.</summary>
        private void Background(JsonObject answer)
        {
            if (Fixed(1901) > 0) answer["gs"] = new JsonArray(Draw(Fixed(1901), null).Select(x => (JsonNode)x).ToArray());
        }

        /// <summary>A value symbol for an SS: by the weights of #slot_NNN#ss row 1 (the first for symbol 13).</summary>
        public int SsValue()
        {
            var weights = (JsonArray)Find(_prefix + "ss", 1)[1];
            int pick;
            lock (Random) pick = Random.Next((int)weights.Sum(w => (long)w));
            for (int i = 0; i < weights.Count; i++)
            {
                pick -= (int)weights[i];
                if (pick < 0) return 13 + i;
            }
            return 13;
        }

        /// <summary>Whether a symbol is one of the SS values (13 on, one for each weight of #slot_NNN#ss row 1).</summary>
        public bool IsSsValue(int symbol) => symbol >= 13 && symbol < 13 + ((JsonArray)Find(_prefix + "ss", 1)[1]).Count;

        /// <summary>What an SS value pays: fixed 1200 + value - 13 × bet, or from the first jackpot SS (fixed 1504) on,
        /// JP 1, 2 ... (fixed 2000 + type × bet / fixed 1, the amount slot.jp shows at the bet).</summary>
        public double SsWin(int value, long bet)
        {
            if (Fixed(1504) > 0 && value >= Fixed(1504)) return Math.Round((double)Fixed(2000 + value - Fixed(1504) + 1) * bet / Math.Max(1, Fixed(1)));
            return Math.Round(bet * Number(Find(_prefix + "fixed", 1200 + value - 13), 1));
        }

        /// <summary>One round of the pending hold spin: its board ("slot", "ho") and, in the round that ends it, its win.</summary>
        public JsonObject HoldRound(PlayState state)
        {
            var strip = (JsonArray)(Find(_prefix + "wheel", 2001) ?? Find(_prefix + "wheel_client", 2001))[1];
            var grid = new int[Rows * Reels];
            bool found = false;
            for (int i = 0; i < grid.Length; i++)
            {
                if (!state.Hold.ContainsKey(i))
                {
                    lock (Random) grid[i] = (int)strip[Random.Next(strip.Count)];
                    if (grid[i] != Fixed(1502)) continue;
                    state.Hold[i] = SsValue();
                    found = true;
                }
                grid[i] = Fixed(1502);
            }
            state.HoldLeft = found ? Fixed(30) : state.HoldLeft - 1;
            var answer = new JsonObject { ["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray()), ["ho"] = Ho(state.Hold) };
            double total = 0;
            if (state.HoldLeft <= 0 || state.Hold.Count >= grid.Length)
            {
                foreach (var value in state.Hold.Values) total += SsWin(value, state.HoldBet);
                state.Hold = null;
            }
            answer["get"] = total > 0 ? new JsonArray(new JsonArray(Money, 0, (long)total)) : new JsonArray();
            return answer;
        }
    }

    /// <summary>Machine 43's bonus multiplier ("bm", fixed 1261): the board's wins (way, line, scatter, get) × it.</summary>
    private static void BonusMultiplier(Machine machine, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1261) < 2 || machine.Bonus == 0 || !grid.Contains(machine.Bonus) || answer["get"] is not JsonArray get || get.Count == 0) return;
        int bm;
        lock (Random) bm = Random.Next(2, machine.Fixed(1261) + 1);
        answer["bm"] = bm;
        foreach (var (key, at) in new[] { ("way", 1), ("line", 2), ("scatter", 1) })
            foreach (var win in answer[key] as JsonArray ?? new JsonArray()) win[at] = (double)win[at] * bm;
        get[0][2] = (long)get[0][2] * bm;
    }

    /// <summary>The wilds of a main board that gives free spins on the reels beyond the free board's (fixed 9008), kept as
    /// cells of the free board (those reels are shown over its last reels).</summary>
    private static void LockWilds(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        int reels = machine.Fixed(9008);
        state.LockedWilds = null;
        if (answer["free"] == null || reels <= 0 || reels >= machine.Reels) return;
        state.LockedWilds = new List<int>();
        for (int i = 0; i < grid.Length; i++)
            if (grid[i] == machine.Wild && i % machine.Reels >= reels) state.LockedWilds.Add(i / machine.Reels * reels + i % machine.Reels - (machine.Reels - reels));
    }

    private partial class PlayState
    {
        /// <summary>Machine 43's wilds locked into the free spins: cells of the free board (null when none).</summary>
        public List<int> LockedWilds;

        /// <summary>The pending hold spin: its SS cells and their value symbols (null when none), rounds left, bet.</summary>
        public Dictionary<int, int> Hold;
        public int HoldLeft;
        public long HoldBet;
    }

    /// <summary>A main board's SS values ("ho"), the hold spin they start ("hi2") and the choice page of its free spins ("ft", "fi");
    /// a free spin's (free) start it as "hi": [rounds], at the free spins' bet; "hiGetNum": the SS that start it.</summary>
    private static void HoldSpin(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer, bool free = false)
    {
        if (machine.Fixed(1502) <= 0) return;
        if (answer["free"] != null && !free)
        {
            answer["ft"] = 0;
            answer["fi"] = machine.Fixed(1503);
        }
        var cells = new Dictionary<int, int>();
        for (int i = 0; i < grid.Length; i++)
        {
            if (grid[i] == machine.Fixed(1502)) cells[i] = machine.SsValue();
            // a GM board's value symbol is an SS showing that value
            else if (machine.IsSsValue(grid[i])) cells[i] = grid[i];
        }
        if (cells.Count == 0) return;
        answer["ho"] = Ho(cells);
        if (cells.Count < machine.Fixed(1501)) return;
        if (free) answer["hi"] = new JsonArray(machine.Fixed(30));
        else answer["hi2"] = 1;
        answer["hiGetNum"] = cells.Count;
        state.Hold = cells;
        state.HoldLeft = machine.Fixed(30);
        state.HoldBet = bet;
    }

    /// <summary>"ho": [{"value symbol": [positions]}].</summary>
    private static JsonArray Ho(Dictionary<int, int> cells)
    {
        var ho = new JsonObject();
        foreach (var (at, value) in cells)
        {
            string key = value.ToString();
            if (ho[key] == null) ho[key] = new JsonArray();
            ho[key].AsArray().Add(at);
        }
        return new JsonArray(ho);
    }
}
