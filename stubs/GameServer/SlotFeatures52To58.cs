// Part of the game-server stand-in: the slot features of machines 52 to 58, each reached from what the machine's tables
// hold, like those of SlotFeatures.cs:
//   full board (fixed 1701): a board of one symbol (wilds standing in) wins total bet × fixed 1701 on top of its line
//     wins: {fm: money}
//   roulette wheel (#slot_NNN#roulette, fixed 1101 scatters start it): a roulette row drawn; a row of type 1 wins total bet ×
//     its type value; one of type 2 (re-spin) wins so too and spins again (at most fixed 1102 times, then a type 1 row):
//     bonus: [[positions], [[row id, "win"] ...]]
//   coins (fixed 1103: the most on a board): coins drawn on the board's cells, each one collect token of type fixed 1104:
//     ct: {"type": coins}, the tokens in ext_get
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private const int CollectToken = 17;

    private static void FullBoard(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1701) <= 0) return;
        var symbols = grid.Where(x => x != machine.Wild).Distinct().Count();
        if (symbols > 1) return;
        double money = (double)bet * machine.Fixed(1701);
        answer["fm"] = (long)money;
        AddWin(answer, money);
    }

    private static void Roulette(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        var rows = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#roulette");
        int start = machine.Fixed(1101);
        if (rows.Count == 0 || start <= 0 || grid.Count(x => x == machine.Scatter) < start) return;
        var played = new JsonArray();
        double total = 0;
        for (int round = 0; ; round++)
        {
            JsonArray row;
            lock (Random) row = rows[Random.Next(rows.Count)];
            if (Tables.Long(row, 1) == 2 && round >= machine.Fixed(1102)) row = rows.First(r => Tables.Long(r, 1) == 1);
            double win = Math.Round((double)bet * Tables.Long(row, 2));
            total += win;
            played.Add(new JsonArray(Tables.Long(row, 0), win.ToString()));
            if (Tables.Long(row, 1) != 2) break;
        }
        answer["bonus"] = new JsonArray(Positions(grid, machine.Scatter), played);
        AddWin(answer, total);
    }

    private static void Coins(Machine machine, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1103) <= 0) return;
        int coins;
        lock (Random) coins = Random.Next(machine.Fixed(1103) + 1);
        if (coins == 0) return;
        string type = machine.Fixed(1104).ToString();
        answer["ct"] = new JsonObject { [type] = coins };
        answer["ext_get"] = new JsonArray(new JsonArray(CollectToken, machine.Fixed(1104), coins));
    }
}
