// Part of the game-server stand-in: sic bo (3001) as a table game of TableMethods' round loop (sicbo.* methods and pushes).
// Three dice; the 62 bets of #sicbo#odds {id, value}: the game's rules (the client's DiceBet) say when a bet wins, the
// table's value is its odds (a winning bet returns stake x (odds + 1)).
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>Sic bo (3001): three dice; bets 1..62 as the client's DiceBet, odds from #sicbo#odds.</summary>
public class SicboGame : TableGame
{
    private static readonly Random Random = new();
    public override string Name => "sicbo";

    public override int Seats => 9;

    private static Dictionary<int, long> Odds() => Tables.Rows("#sicbo#odds").ToDictionary(r => (int)Tables.Long(r, 0), r => Tables.Long(r, 1));

    /// <summary>Whether bet type wins on the dice (DiceBet: 1-6 triple n, 7 any triple, 8-13 double n, 14-28 two dice a and b,
    /// 29 big, 30 small, 31-36 / 37-42 / 43-48 single n: n on one, two or three dice, 49-62 total 4..17).</summary>
    public static bool Wins(int[] dice, int type)
    {
        int sum = dice.Sum();
        bool triple = dice[0] == dice[1] && dice[1] == dice[2];
        int Count(int n) => dice.Count(d => d == n);
        if (type >= 1 && type <= 6) return Count(type) == 3;
        if (type == 7) return triple;
        if (type >= 8 && type <= 13) return Count(type - 7) >= 2;
        if (type >= 14 && type <= 28)
        {
            int i = 14;
            for (int a = 1; a <= 6; a++)
                for (int b = a + 1; b <= 6; b++, i++)
                    if (i == type) return Count(a) > 0 && Count(b) > 0;
        }
        if (type == 29) return !triple && sum >= 11;
        if (type == 30) return !triple && sum <= 10;
        if (type >= 31 && type <= 48) return Count((type - 31) % 6 + 1) > 0;
        if (type >= 49 && type <= 62) return sum == type - 45;
        return false;
    }

    public override bool IsBet(int type) => Odds().ContainsKey(type);

    public override bool IsForcible(int[] values) => values.Length == 3 && values.All(v => v >= 1 && v <= 6);

    public override object Draw(int[] forced) => forced ?? new[] { Random.Next(1, 7), Random.Next(1, 7), Random.Next(1, 7) };

    public override IEnumerable<int> Wins(object result) => Odds().Keys.Where(t => Wins((int[])result, t));

    public override long Return(object result, int type, long stake)
    {
        var dice = (int[])result;
        if (!Wins(dice, type)) return 0;
        // single n is one bet (the game's string 203): it pays the odds of n on as many dice as show it (1:1, 1:2, 1:3)
        if (type >= 31 && type <= 48) type = 25 + dice.Count(d => d == (type - 31) % 6 + 1) * 6 + (type - 31) % 6;
        return Odds().TryGetValue(type, out long odds) ? stake * (odds + 1) : 0;
    }

    public override JsonObject ResultData(object result) => new() { ["dices"] = HistoryValue(result) };

    public override JsonNode HistoryValue(object result) => new JsonArray(((int[])result).Select(d => (JsonNode)d).ToArray());

    /// <summary>{ntc: rounds since the last triple, dices: the last 10 rolls, newest first, null where none}</summary>
    public override JsonNode HistoryData(JsonArray array)
    {
        var history = array.ToList();
        int ntc = history.Count - 1 - history.FindLastIndex(h => h[0].GetValue<int>() == h[1].GetValue<int>() && h[1].GetValue<int>() == h[2].GetValue<int>());
        var dices = new JsonArray();
        for (int i = 0; i < 10; i++) dices.Add(i < history.Count ? history[history.Count - 1 - i].DeepClone() : null);
        return new JsonObject { ["ntc"] = ntc, ["dices"] = dices };
    }
}
