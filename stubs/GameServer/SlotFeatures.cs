// Part of the game-server stand-in: the slot machine features beyond free spins, each read from the machine's fixed table
// (#slot_NNN#fixed) and played in the spin that reaches it, its wins added to the spin's "get":
//   bonus game: fixed 1101 bonus symbols (the symbol named "Bonus", else the scatter) start it; it plays fixed 1102 rounds
//   (one more for each bonus symbol beyond 1101), each picking one of fixed 1104 picks whose values (× bet) are the fixed
//   rows from 1103 on: bonus: [[pick, win] ...]. A machine with wheels (fixed 1105: how many, their picks fixed 1106 rows
//   apart) starts on wheel 1; a pick of value -1 moves on to the next wheel without using a round: [[wheel, pick, win] ...].
//   A machine with bonus boards (fixed 1107: their wheels fixed 1107 × 1000 + reel) plays its rounds on boards of pieces
//   instead: each piece is worth × (fixed 1108 − its id); a line of 3 or more like pieces from the left wins its pay
//   (× bet per line) times the worths of its pieces: bonus: [[positions], [{slot, op: [winning positions],
//   line: [[[positions], line id, pay]], money: [pays, win]} ...]].
//   star (fixed 1501: cells it turns wild besides itself): the symbol named Bonus on the last reel turns itself and that
//   many cells drawn from the other reels into wilds; the board's wins are those of the turned board, its line wins
//   answered as the bonus's: conv: {"wild id": [positions]}, bonus: {line: [...]} (not played on a board whose scatters win).
//   expanding wild (fixed 1600): a main board's wild expands over its reel; the wins are those of the expanded board,
//   "slot" keeps the board drawn (the client shows the reel expanded).
//   re-spin (fixed 1601: re-spins a wild gives): a wild on a free spin's board expands over its reel, which is held wild
//   (the board shows it so) through the re-spins that follow; a re-spin is the next slotN.fgspin, not counted as a free
//   spin; a wild on a reel not held gives one more: respin: [[the new wilds' positions], re-spins].
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class PlayState
    {
        /// <summary>Re-spins to play before the next free spin, and the reels held wild for them.</summary>
        public int ReSpins;
        public List<int> HeldReels = new();
        /// <summary>The board a GM spin asked for the next free spin (null: drawn).</summary>
        public List<int> Forced;
    }

    /// <summary>A main spin's board with a star on its last reel (fixed 1501), answered as the turned board's wins; null when none.</summary>
    private static JsonObject Star(Machine machine, int[] grid, long bet)
    {
        var star = Enumerable.Range(0, grid.Length).Where(i => i % machine.Reels == machine.Reels - 1 && grid[i] == machine.Bonus).ToList();
        if (machine.Fixed(1501) <= 0 || machine.Bonus == 0 || star.Count == 0) return null;
        var others = Enumerable.Range(0, grid.Length).Where(i => i % machine.Reels != machine.Reels - 1 && grid[i] != machine.Scatter && grid[i] != machine.Wild).ToList();
        var cells = new List<int> { star[0] };
        lock (Random)
            while (cells.Count <= machine.Fixed(1501) && others.Count > 0)
            {
                int at = others[Random.Next(others.Count)];
                others.Remove(at);
                cells.Add(at);
            }
        var turned = (int[])grid.Clone();
        foreach (int at in cells) turned[at] = machine.Wild;
        var answer = machine.Result(turned, bet, false);
        if (answer["scatter"] != null)
        {
            // a board whose scatters win keeps its own result: the client still plays the star, turning nothing
            answer = machine.Result(grid, bet, false);
            answer["conv"] = new JsonObject();
            return answer;
        }
        answer["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray());
        answer["conv"] = new JsonObject { [machine.Wild.ToString()] = new JsonArray(cells.OrderBy(x => x).Select(x => (JsonNode)x).ToArray()) };
        if (answer["line"] is JsonNode lines)
        {
            answer.Remove("line");
            answer["bonus"] = new JsonObject { ["line"] = lines };
        }
        return answer;
    }

    /// <summary>A main spin's board whose wilds expand over their reels (fixed 1600), answered as the expanded board's wins; null when none.</summary>
    private static JsonObject Expanded(Machine machine, int[] grid, long bet)
    {
        if (machine.Fixed(1600) <= 0 || !grid.Contains(machine.Wild)) return null;
        var turned = (int[])grid.Clone();
        for (int i = 0; i < grid.Length; i++)
            if (grid[i] == machine.Wild) for (int j = i % machine.Reels; j < grid.Length; j += machine.Reels) turned[j] = machine.Wild;
        var answer = machine.Result(turned, bet, false);
        answer["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray());
        return answer;
    }

    /// <summary>Keeps the GM symbols beyond the main board for the next free spin.</summary>
    private static void Force(PlayState state, List<int> forced, int board) =>
        state.Forced = forced != null && forced.Count > board ? forced.Skip(board).ToList() : null;

    /// <summary>The GM symbols kept for this free spin or re-spin; those beyond its board are kept for the next one.</summary>
    private static List<int> TakeForced(PlayState state, int board)
    {
        var forced = state.Forced;
        state.Forced = forced != null && forced.Count > board ? forced.Skip(board).ToList() : null;
        return forced;
    }

    /// <summary>
    /// A free spin's or re-spin's wilds (fixed 1601): the held reels shown wild on the board, every wild reel wild for the
    /// wins (turned), the re-spin the new wilds give ("respin"; null when none).
    /// </summary>
    private static JsonArray ReSpin(Machine machine, PlayState state, int[] grid, int[] turned, bool reSpin)
    {
        if (machine.Fixed(1601) <= 0) return null;
        if (!reSpin) state.HeldReels.Clear();
        foreach (int reel in state.HeldReels)
            for (int i = reel; i < grid.Length; i += machine.Reels) grid[i] = turned[i] = machine.Wild;
        var wilds = new JsonArray();
        for (int i = 0; i < grid.Length; i++)
        {
            if (grid[i] != machine.Wild || state.HeldReels.Contains(i % machine.Reels)) continue;
            wilds.Add(i);
            for (int j = i % machine.Reels; j < grid.Length; j += machine.Reels) turned[j] = machine.Wild;
        }
        foreach (var at in wilds) if (!state.HeldReels.Contains((int)at % machine.Reels)) state.HeldReels.Add((int)at % machine.Reels);
        if (wilds.Count == 0)
        {
            if (state.ReSpins == 0) state.HeldReels.Clear();
            return null;
        }
        state.ReSpins += machine.Fixed(1601);
        return new JsonArray(wilds, machine.Fixed(1601));
    }

    private partial class Machine
    {
        /// <summary>The bonus game a main spin's board starts ("bonus"), and its win (0 when none).</summary>
        private double BonusGame(int[] grid, long bet, JsonObject answer)
        {
            int start = Fixed(1101), picks = Fixed(1104), wheels = Fixed(1105);
            int symbol = Bonus != 0 ? Bonus : Scatter;
            int count = grid.Count(x => x == symbol);
            if (Fixed(1107) > 0 && start > 0 && count >= start) return BoardBonus(grid, bet, symbol, Math.Max(1, Fixed(1102)) + count - start, answer);
            if (start <= 0 || picks <= 0 || count < start) return 0;
            var played = new JsonArray();
            double total = 0;
            int wheel = 0;
            for (int round = 0; round < Math.Max(1, Fixed(1102)) + count - start; round++)
            {
                int pick;
                lock (Random) pick = Random.Next(picks);
                double value = Number(Find(_prefix + "fixed", Fixed(1103) + wheel * Fixed(1106) + pick), 1);
                if (value < 0 && wheel + 1 >= wheels) value = 0;
                double win = value > 0 ? Math.Round(bet * value) : 0;
                total += win;
                played.Add(wheels > 0 ? new JsonArray(wheel + 1, pick, win) : new JsonArray(pick, win));
                // the pick that moves on to the next wheel
                if (value < 0) { wheel++; round--; }
            }
            answer["bonus"] = played;
            return total;
        }

        /// <summary>The bonus game of boards (fixed 1107): its rounds and their win.</summary>
        private double BoardBonus(int[] grid, long bet, int symbol, int rounds, JsonObject answer)
        {
            var pays = Tables.Rows(_prefix + "pay");
            var lineIds = Tables.Rows(_prefix + "line");
            double lineBet = (double)bet / Math.Max(1, lineIds.Count), total = 0;
            var played = new JsonArray();
            for (int round = 0; round < rounds; round++)
            {
                var board = Draw(1000 * Fixed(1107), null);
                var lines = new JsonArray();
                var op = new SortedSet<int>();
                double pay = 0, win = 0;
                foreach (var lineRow in lineIds)
                {
                    int lineId = (int)Tables.Long(lineRow, 1);
                    var cells = LineCells(lineId);
                    if (cells == null) continue;
                    var (count, piece) = LineWin(board, cells, pays);
                    double linePay = Math.Round(lineBet * Pay(pays, piece, count));
                    if (linePay <= 0) continue;
                    double times = 1;
                    for (int reel = 0; reel < count; reel++) times *= Fixed(1108) - board[cells[reel]];
                    lines.Add(new JsonArray(new JsonArray(cells.Take(count).Select(x => (JsonNode)x).ToArray()), lineId, linePay));
                    foreach (var at in cells.Take(count)) op.Add(at);
                    pay += linePay;
                    win += linePay * times;
                }
                var played1 = new JsonObject
                {
                    ["slot"] = new JsonArray(board.Select(x => (JsonNode)x).ToArray()),
                    ["op"] = new JsonArray(op.Select(x => (JsonNode)x).ToArray()),
                    ["money"] = new JsonArray(pay, win),
                };
                if (lines.Count > 0) played1["line"] = lines;
                played.Add(played1);
                total += win;
            }
            answer["bonus"] = new JsonArray(Positions(grid, symbol), played);
            return total;
        }
    }
}
