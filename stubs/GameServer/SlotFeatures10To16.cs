// Part of the game-server stand-in: the slot features of machines 10 to 16 beyond those of SlotFeatures.cs, each read from
// the machine's tables like the others:
//   bead game (fixed 1111: how many Bonus symbols start it): the bead reel (#slot_NNN#bonus_wheel row 1) stops on a bead
//   (a #bonus_symbol id k): fixed 1120 + k free spins it gives (in free spins: more of them), fixed 1130 + k its win × bet:
//   bonus: [[positions], [wheel, stop], win], free: [spins];
//   re-spin of locked reels (fixed 1141), see LockedReSpin;
//   JP re-spin (fixed 2101~2104, 2163~2167): SA on reel 1 start it, its rounds' JP symbols pay jackpots, see JpReSpin;
//   symbol change (the symbol named "MS", #slot_NNN#wheel row 1151: what it may turn into): see Mystery;
//   the Nian block of a little Mary ring (fixed 1019: its symbol, fixed 1021 on: the multiples): see Nian.
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    /// <summary>The bead game a board starts (main game or free spin): its win, and the free spins it gives.</summary>
    private static void BeadGame(Machine machine, PlayState state, int[] grid, long bet, bool free, JsonObject answer)
    {
        int start = machine.Fixed(1111);
        if (start <= 0 || machine.Bonus == 0 || grid.Count(x => x == machine.Bonus) < start) return;
        var wheel = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#bonus_wheel").FirstOrDefault(r => Tables.Long(r, 0) == 1)?[1] as JsonArray;
        if (wheel == null || wheel.Count == 0) return;
        int stop;
        lock (Random) stop = Random.Next(wheel.Count);
        int bead = (int)wheel[stop];
        double win = Math.Round((double)bet * machine.Fixed(1130 + bead));
        answer["bonus"] = new JsonArray(Positions(grid, machine.Bonus), new JsonArray(1, stop), (long)win);
        AddWin(answer, win);
        int spins = machine.Fixed(1120 + bead);
        if (spins <= 0) return;
        if (!free)
        {
            state.FreeSpins = 0;
            state.FreeTimes = 0;
            state.Collected = 0;
            state.FreeBet = bet;
            state.FreeType = 1;
        }
        state.FreeSpins += spins;
        answer["free"] = new JsonArray(spins);
    }
}

public static partial class SlotMethods
{
    /// <summary>
    /// Re-spin of locked reels (fixed 1141: how many Bonus symbols start it): the reels showing a Bonus stay, the others turn
    /// once more on the re-spin wheels (fixed 1142 + reel): bonus: {r: [[locked reels from 0], [the new board]]} (bonus: {} on
    /// the machine's other spins). The new board only counts the Bonus symbols for the little Mary: its wins are not paid, as
    /// the game shows none (ReSpinState_13 takes the board alone).
    /// </summary>
    private static void LockedReSpin(Machine machine, int[] grid, JsonObject answer)
    {
        int start = machine.Fixed(1141);
        if (start <= 0) return;
        var bonus = new JsonObject();
        answer["bonus"] = bonus;
        if (machine.Bonus == 0 || grid.Count(x => x == machine.Bonus) < start) return;
        var locked = new JsonArray();
        var board = machine.Draw(machine.Fixed(1142), null);
        for (int reel = 0; reel < machine.Reels; reel++)
        {
            bool hasBonus = false;
            for (int row = 0; row < machine.Rows; row++) hasBonus |= grid[row * machine.Reels + reel] == machine.Bonus;
            if (!hasBonus) continue;
            locked.Add(reel);
            for (int row = 0; row < machine.Rows; row++) board[row * machine.Reels + reel] = grid[row * machine.Reels + reel];
        }
        bonus["r"] = new JsonArray(locked, new JsonArray(board.Select(x => (JsonNode)x).ToArray()));
    }
}

public static partial class SlotMethods
{
    private partial class PlayState
    {
        /// <summary>JP re-spin: the rounds left, its total bet.</summary>
        public int JpReSpins;
        public long JpBet;
    }

    /// <summary>
    /// JP re-spin: fixed 2101 SA (fixed 2103) on reel 1 (in free spins fixed 2102) start it: bonus: [[their positions]];
    /// the client then plays fixed 1130 rounds, each a slotN.fgspin (JpReSpinRound).
    /// </summary>
    private static void JpReSpin(Machine machine, PlayState state, int[] grid, long bet, bool free, JsonObject answer)
    {
        if (!free) state.JpReSpins = 0;
        int start = machine.Fixed(free ? 2102 : 2101);
        if (start <= 0) return;
        var at = new JsonArray();
        for (int row = 0; row < machine.Rows; row++)
            if (grid[row * machine.Reels] == machine.Fixed(2103)) at.Add(row * machine.Reels);
        if (at.Count < start) return;
        answer["bonus"] = new JsonArray(at);
        state.JpReSpins = machine.Fixed(1130);
        state.JpBet = bet;
    }

    /// <summary>
    /// A round of the JP re-spin (slotN.fgspin while rounds are left): a board of the wheels fixed 2104 + reel; its first JP
    /// symbol s (fixed 2150 + s given) turns the JP wheel: a JP type (b value) pays c value × total bet (jp: [type, money],
    /// in get: the client's OnJackpot adds nothing), type 0 gives the rounds again (respin: [[position], fixed 1130]).
    /// </summary>
    private static JsonNode JpReSpinRound(Session session, Machine machine, PlayState state)
    {
        state.JpReSpins--;
        var grid = machine.Draw(machine.Fixed(2104), TakeForced(state, machine.Rows * machine.Reels));
        var answer = new JsonObject
        {
            ["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray()),
            ["get"] = new JsonArray(),
        };
        var rows = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#fixed");
        for (int i = 0; i < grid.Length; i++)
        {
            var row = rows.FirstOrDefault(r => Tables.Long(r, 0) == 2150 + grid[i]);
            if (grid[i] <= 0 || row == null) continue;
            int type = (int)Tables.Long(row, 1);
            if (type == 0)
            {
                state.JpReSpins += machine.Fixed(1130);
                answer["respin"] = new JsonArray(new JsonArray(i), machine.Fixed(1130));
                break;
            }
            double money = Math.Round((double)state.JpBet * Tables.Long(row, 3));
            answer["jp"] = new JsonArray(type, money);
            AddWin(answer, money);
            break;
        }
        return Pay(session, answer, 0);
    }
}

public static partial class SlotMethods
{
    /// <summary>
    /// Symbol change: the MS symbols of a main board (the symbol named "MS") all turn into one symbol drawn from the machine's
    /// wheel 1151; the wins (and the jackpot of its JackPot symbols) are those of the turned board, the board keeps the MS and
    /// "conv": {"new id": [positions]} tells the client. Null when the machine has none or the board shows no MS.
    /// </summary>
    private static JsonObject Mystery(Machine machine, int[] grid, long bet)
    {
        int ms = SymbolId(machine, "MS");
        var strip = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#wheel").FirstOrDefault(r => Tables.Long(r, 0) == 1151)?[1] as JsonArray;
        if (ms == 0 || strip == null || strip.Count == 0 || !grid.Contains(ms)) return null;
        int symbol;
        lock (Random) symbol = (int)strip[Random.Next(strip.Count)];
        var at = Positions(grid, ms);
        var turned = grid.Select(x => x == ms ? symbol : x).ToArray();
        var answer = machine.Result(turned, bet, false);
        answer["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray());
        answer["conv"] = new JsonObject { [symbol.ToString()] = at };
        return answer;
    }
}

public static partial class SlotMethods
{
    private partial class Machine
    {
        /// <summary>
        /// A little Mary round lighting the Nian block (fixed 1019: its symbol): the light comes back to it combo - 1 more times
        /// (combo drawn from 1 to the multiples given, fixed 1021 on), then stops on a block of a symbol the round's roller shows
        /// (the others are closed; not a bonus or Exit block): each reel showing it wins its mary pay × total bet × fixed
        /// (1020 + combo): mary: [symbol, [combo, block, [reels], win]].
        /// </summary>
        private double Nian(JsonArray ring, int[] board, long bet, int exit, JsonObject round)
        {
            int levels = 0;
            while (Fixed(1021 + levels) > 0) levels++;
            var open = Enumerable.Range(0, ring.Count).Where(i => (int)ring[i] != Fixed(1019) && (int)ring[i] != BonusBlockSymbol
                && (int)ring[i] != exit && board.Contains((int)ring[i])).ToList();
            if (levels == 0 || open.Count == 0) return 0;
            int combo, block;
            lock (Random)
            {
                combo = Random.Next(1, levels + 1);
                block = open[Random.Next(open.Count)];
            }
            var same = Enumerable.Range(0, 4).Where(r => board[r] == (int)ring[block]).Select(x => (JsonNode)x).ToArray();
            double win = (double)bet * MaryPay((int)ring[block]) * same.Length * Fixed(1020 + combo);
            round["mary"] = new JsonArray(Fixed(1019), new JsonArray(combo, block, new JsonArray(same), win));
            return win;
        }
    }
}
