// Part of the game-server stand-in: the slot machine features beyond free spins, each read from the machine's fixed table
// (#slot_NNN#fixed) and played in the spin that reaches it, its wins added to the spin's "get":
//   bonus game: fixed 1101 bonus symbols (the symbol named "Bonus", else the scatter) start it; it plays fixed 1102 rounds,
//   each picking one of the fixed rows from 1103 on (fixed 1104 of them) and winning the bet × that row's value:
//   bonus: [[pick, win] ...] (a machine whose picks sit on wheels of fixed 1105 picks each: [[wheel, pick, win] ...]).
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class Machine
    {
        /// <summary>The bonus game a main spin's board starts ("bonus"), and its win (0 when none).</summary>
        private double BonusGame(int[] grid, long bet, JsonObject answer)
        {
            int start = Fixed(1101), picks = Fixed(1104), perWheel = Fixed(1105);
            int symbol = Bonus != 0 ? Bonus : Scatter;
            if (start <= 0 || picks <= 0 || grid.Count(x => x == symbol) < start) return 0;
            var rounds = new JsonArray();
            double total = 0;
            for (int round = 0; round < Math.Max(1, Fixed(1102)); round++)
            {
                int pick;
                lock (Random) pick = Random.Next(picks);
                double win = Math.Round(bet * Number(Find(_prefix + "fixed", Fixed(1103) + pick), 1));
                total += win;
                rounds.Add(perWheel > 0 ? new JsonArray(pick / perWheel + 1, pick % perWheel, win) : new JsonArray(pick, win));
            }
            answer["bonus"] = rounds;
            return total;
        }
    }
}
