// Part of the game-server stand-in: the slot features of machines 52 to 58, each reached from what the machine's tables
// hold, like those of SlotFeatures.cs:
//   full board (fixed 1701): a board of one symbol (wilds standing in) wins total bet × fixed 1701 on top of its line
//     wins: {fm: money}
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private static void FullBoard(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1701) <= 0) return;
        var symbols = grid.Where(x => x != machine.Wild).Distinct().Count();
        if (symbols > 1) return;
        double money = (double)bet * machine.Fixed(1701);
        answer["fm"] = (long)money;
        AddWin(answer, money);
    }
}
