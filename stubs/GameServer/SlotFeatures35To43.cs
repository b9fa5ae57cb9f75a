// Part of the game-server stand-in: the slot machine features of machines 35 to 43, each read from the machine's fixed
// table (#slot_NNN#fixed) like those of SlotFeatures.cs:
//   multiplier reel: fixed 1201 multiplier symbols (ids 1..n) on a reel beside the board, fixed 1201 + k the win times of
//   symbol k; the spin draws one ("w": the symbol in the middle), the board's wins are multiplied by it and the line wins
//   are answered as "scatter" entries [[positions], win] (machine 36 shows them with the multiplier reel lit);
//   jackpot: fixed 1301 jackpot symbols (the symbol named "JackPot", else the scatter) on the board win the JP of type
//   fixed 1302, the amount slot.jp shows for it (fixed 2000 + type): "jp": [[positions], type, amount];
//   rewind: fixed 1401 scatters on the board's middle row shake ("scatter": [[the middle row], 0]) and turn the reels
//   back to a new board ("r": 1, "rewind": {slot, line}) whose line wins are paid too.
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class Machine
    {
        /// <summary>The multiplier reel's symbol ("w") and what it adds to the board's wins (0 when the machine has none).</summary>
        private double Multiplier(double total, JsonObject answer)
        {
            int count = Fixed(1201);
            // fixed 1200 on: a machine's SS values (machine 25), not a multiplier reel
            if (count <= 0 || Fixed(1200) > 0) return 0;
            int w;
            lock (Random) w = Random.Next(1, count + 1);
            answer["w"] = w;
            int times = Math.Max(1, Fixed(1201 + w));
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
        private double Jackpot(int[] grid, JsonObject answer)
        {
            int symbol = JackPot != 0 ? JackPot : Scatter, type = Fixed(1302);
            if (Fixed(1301) <= 0 || grid.Count(x => x == symbol) < Fixed(1301)) return 0;
            long amount = Fixed(2000 + type);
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
    }
}
