// Part of the game-server stand-in: the slot features of machines 10 to 16 beyond those of SlotFeatures.cs, each read from
// the machine's tables like the others:
//   bead game (fixed 1111: how many Bonus symbols start it): the bead reel (#slot_NNN#bonus_wheel row 1) stops on a bead
//   (a #bonus_symbol id k): fixed 1120 + k free spins it gives (in free spins: more of them), fixed 1130 + k its win × bet:
//   bonus: [[positions], [wheel, stop], win], free: [spins];
//   re-spin of locked reels (fixed 1141), see LockedReSpin.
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
    /// once more on the re-spin wheels (fixed 1142 + reel), whose board's wins are paid too: bonus: {r: [[locked reels from 0],
    /// [the new board]]} (bonus: {} on the machine's other spins).
    /// </summary>
    private static void LockedReSpin(Machine machine, int[] grid, long bet, JsonObject answer)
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
        var again = machine.Result(board, bet, false);
        bonus["r"] = new JsonArray(locked, new JsonArray(board.Select(x => (JsonNode)x).ToArray()));
        AddWin(answer, again["get"] is JsonArray get && get.Count > 0 ? (long)get[0][2] : 0);
    }
}
