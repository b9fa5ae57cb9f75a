// Part of the game-server stand-in: the slot features of machines 10 to 16 beyond those of SlotFeatures.cs, each read from
// the machine's tables like the others:
//   bead game (fixed 1111: how many Bonus symbols start it): the bead reel (#slot_NNN#bonus_wheel row 1) stops on a bead
//   (a #bonus_symbol id k): fixed 1120 + k free spins it gives (in free spins: more of them), fixed 1130 + k its win × bet:
//   bonus: [[positions], [wheel, stop], win], free: [spins].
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
