// Part of the game-server stand-in: baccarat (3011) at the tables of TableMethods.cs. Cards are 1..52 (id % 13 is the
// rank, 0 a king; aces to nines count their rank, tens and faces 0), drawn at random or, in order, from the cards the
// GM request gave (player, banker, player, banker, then the third cards). Drawing rules: a natural (8 or 9 on two
// cards) stands both; the player draws on 0..5; a banker whose player stood draws on 0..5, else #baccarat#draw_rule
// decides (row: the banker's total, column P0..P9: the player's third card, 1 draws). Bet types (the client's CardBet
// + 1) and what a win pays per stake from #baccarat#paytable {id, pay}: 1 player, 2 banker (less its commission),
// 3 tie, 4 player pair, 5 banker pair; on a tie the player and banker bets go back.
using System.Text.Json.Nodes;

namespace GameServer;

public class BaccaratGame : TableGame
{
    public const int Player = 1, Banker = 2, Tie = 3, PlayerPair = 4, BankerPair = 5;

    private static readonly Random Random = new();
    public override string Name => "baccarat";

    /// <summary>The card game's table (TableSeat of ChipGameType.Card) seats nine.</summary>
    public override int Seats => 9;

    /// <summary>A round's cards.</summary>
    public record Hands(List<int> Player, List<int> Banker);

    private static Dictionary<int, double> Pays() =>
        Tables.Rows("#baccarat#paytable").ToDictionary(r => (int)Tables.Long(r, 0), r => (double)r[1]);

    public static int Point(int card) => card % 13 < 10 ? card % 13 : 0;

    public static int Total(List<int> cards) => cards.Sum(Point) % 10;

    public override bool IsBet(int type) => Pays().ContainsKey(type);

    public override bool IsForcible(int[] values) => values.Length >= 4 && values.Length <= 6 && values.All(c => c >= 1 && c <= 52);

    public override object Draw(int[] forced)
    {
        var queue = new Queue<int>(forced ?? Array.Empty<int>());
        int Next() => queue.Count > 0 ? queue.Dequeue() : Random.Next(1, 53);
        var player = new List<int>();
        var banker = new List<int>();
        for (int i = 0; i < 2; i++)
        {
            player.Add(Next());
            banker.Add(Next());
        }
        if (Total(player) >= 8 || Total(banker) >= 8) return new Hands(player, banker);

        int? third = null;
        if (Total(player) <= 5)
        {
            player.Add(Next());
            third = Point(player[2]);
        }
        if (third == null ? Total(banker) <= 5 : BankerDraws(Total(banker), third.Value)) banker.Add(Next());
        return new Hands(player, banker);
    }

    /// <summary>The banker's third card after the player drew one: #baccarat#draw_rule's row of its total, column of the card.</summary>
    private static bool BankerDraws(int total, int playerThird)
    {
        var row = Tables.Rows("#baccarat#draw_rule").FirstOrDefault(r => Tables.Long(r, 0) == total);
        return row != null && Tables.Long(row, 1 + playerThird) == 1;
    }

    public override IEnumerable<int> Wins(object result)
    {
        var hands = (Hands)result;
        int p = Total(hands.Player), b = Total(hands.Banker);
        var wins = new List<int> { p > b ? Player : b > p ? Banker : Tie };
        if (hands.Player[0] % 13 == hands.Player[1] % 13) wins.Add(PlayerPair);
        if (hands.Banker[0] % 13 == hands.Banker[1] % 13) wins.Add(BankerPair);
        return wins.Where(IsBet);
    }

    public override IEnumerable<int> Refunds(object result) =>
        Total(((Hands)result).Player) == Total(((Hands)result).Banker) ? new[] { Player, Banker } : Array.Empty<int>();

    public override long Return(object result, int type, long stake)
    {
        if (Wins(result).Contains(type)) return stake + (long)Math.Floor(stake * Pays()[type]);
        return Refunds(result).Contains(type) ? stake : 0;
    }

    public override JsonObject ResultData(object result)
    {
        var hands = (Hands)result;
        return new JsonObject
        {
            ["b"] = new JsonArray(hands.Banker.Select(c => (JsonNode)c).ToArray()),
            ["p"] = new JsonArray(hands.Player.Select(c => (JsonNode)c).ToArray()),
        };
    }

    /// <summary>
    /// The game's show of a round (Card_3011.Hit) deals each card in up to 2 s, pays the win 9 s after the last card and
    /// crowns the winners until about 14 s after it (19.7 s with four cards, 23.7 s with six): the table's ResultSeconds,
    /// and a sixth of it for each card.
    /// </summary>
    public override double ResultSeconds(object result) =>
        TableMethods.ResultSeconds * (1 + (((Hands)result).Player.Count + ((Hands)result).Banker.Count) / 6.0);

    /// <summary>A round in the history: the bet types it hit.</summary>
    public override JsonNode HistoryValue(object result) => new JsonArray(Wins(result).Select(t => (JsonNode)t).ToArray());

    /// <summary>The client reads the rounds themselves as the answer.</summary>
    public override JsonNode HistoryData(JsonArray history) => history;
}
