// Part of the game-server stand-in: the slot machine features beyond free spins, each read from the machine's fixed table
// (#slot_NNN#fixed) and played in the spin that reaches it, its wins added to the spin's "get":
//   bonus game: fixed 1101 bonus symbols (the symbol named "Bonus", else the scatter) start it; it plays fixed 1102 rounds
//   (one more for each bonus symbol beyond 1101), each picking one of fixed 1104 picks whose values (× bet) are the fixed
//   rows from 1103 on: bonus: [[pick, win] ...]. A machine with wheels (fixed 1105: how many, their picks fixed 1106 rows
//   apart) starts on wheel 1; a pick of value -1 moves on to the next wheel without using a round: [[wheel, pick, win] ...].
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class Machine
    {
        /// <summary>The bonus game a main spin's board starts ("bonus"), and its win (0 when none).</summary>
        private double BonusGame(int[] grid, long bet, JsonObject answer)
        {
            int start = Fixed(1101), picks = Fixed(1104), wheels = Fixed(1105);
            int symbol = Bonus != 0 ? Bonus : Scatter;
            int count = grid.Count(x => x == symbol);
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
    }
}
