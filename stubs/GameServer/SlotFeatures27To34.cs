// Part of the game-server stand-in: the slot features of machines 27 to 34 beyond those of SlotFeatures*.cs, each reached
// from what the machine's tables hold:
//   hold and spin (fixed 1300: re-spins, fixed 1303: how many Coin symbols start it): the coins stay and the other cells
//     spin again; a re-spin bringing a new coin gives the fixed 1300 re-spins again, until none are left or the board is
//     full. Each coin's prize is drawn from the multi list of #slot_NNN#multiplier row 1: n > 0 pays n × total bet, -k wins
//     JP k (fixed 2000 + k at bet rate 1 × total bet / fixed 1):
//     {hs: {b: [[coin positions] at the start, then after each re-spin], m: [[prize (0: money, k: JP k), win, form 1] by cell]}}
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

    private static JsonArray Cells(IEnumerable<int> cells) => new JsonArray(cells.Select(x => (JsonNode)x).ToArray());
}
