// Part of the game-server stand-in: the bonus stamps (stamp.*), from the shipped #stamp_book tables and what each account
// holds in its file. Each slot spin wins one stamp of the active book (the first of #stamp_book): the first the account
// does not hold yet, then (all held) one at random, so an album fills by playing, a page in as many spins as it has stamps. A collection (a page) whose stamps are all held can be claimed once, then the book once all its
// collections are; a reward [800, money type, count] pays #level#level_money's money10N at the account's level times
// #level#level_vip's set14 (type 1) / set19 (type 4) at its VIP level, times count (BonusStampsData.CountRewardMoney).
using System.Text.Json.Nodes;

namespace GameServer;

public static class StampMethods
{
    public const int StatusNotComplete = 40;
    public const int StatusClaimed = 41;
    public const int StatusUnknown = 42;

    // BonusStampsData.RewardType
    private const int RewardNone = 0, RewardWaitGet = 1, RewardComplete = 2;
    // ResourceItemType.Money, .Stamp
    private const int Money = 1, Stamp = 10;

    private static readonly Random Random = new();

    /// <summary>stamp.book [id] → {all: [book ids], reward: the active book's reward state, now: id or the active book, collection: {cid: [held, stamps, 0]}}.</summary>
    public static JsonNode Book(Session session, JsonNode data)
    {
        var a = session.Need();
        var all = new JsonArray();
        var collections = new JsonObject();
        foreach (var book in Tables.Rows("#stamp_book"))
        {
            all.Add((int)Tables.Long(book, 0));
            foreach (int cid in Ids(book[1]))
                collections[cid.ToString()] = new JsonArray(Stamps(cid).Count(sid => Held(a, sid) > 0), Stamps(cid).Count, 0);
        }
        int id = data is JsonValue v && v.TryGetValue(out int asked) ? asked : 0;
        return new JsonObject { ["all"] = all, ["reward"] = BookReward(a), ["now"] = id > 0 ? id : ActiveBook(), ["collection"] = collections };
    }

    /// <summary>stamp.collection cid → {reward: its reward state, stamps: {sid: [held, bonus held, new]}}; a stamp is new until its collection is looked at.</summary>
    public static JsonNode Collection(Session session, JsonNode data)
    {
        var a = session.Need();
        int cid = CollectionId(data);
        var stamps = new JsonObject();
        AccountMethods.Store.Update(a, x =>
        {
            foreach (int sid in Stamps(cid))
            {
                long held = Held(x, sid);
                stamps[sid.ToString()] = new JsonArray(held, 0, held > 0 && !x.StampsSeen.Contains(sid) ? 1 : 0);
                if (held > 0 && !x.StampsSeen.Contains(sid)) x.StampsSeen.Add(sid);
            }
            return 0;
        });
        return new JsonObject { ["reward"] = CollectionReward(a, cid), ["stamps"] = stamps };
    }

    /// <summary>stamp.collection_reward cid → [[type, id, num]]: a complete collection's reward, once.</summary>
    public static JsonNode CollectionClaim(Session session, JsonNode data)
    {
        var a = session.Need();
        int cid = CollectionId(data);
        int state = CollectionReward(a, cid);
        if (state == RewardNone) throw new RpcError(StatusNotComplete, "collection " + cid + " is not complete");
        if (state == RewardComplete) throw new RpcError(StatusClaimed, "collection " + cid + " was claimed");
        return Pay(a, Find("#stamp_book#collection", cid)[2], x => x.StampCollectionsClaimed.Add(cid));
    }

    /// <summary>stamp.book_reward bid → [[type, id, num]]: the active book's reward once all its collections were claimed, once.</summary>
    public static JsonNode BookClaim(Session session, JsonNode data)
    {
        var a = session.Need();
        int bid = data is JsonValue v && v.TryGetValue(out int id) ? id : 0;
        if (bid != ActiveBook()) throw new RpcError(StatusUnknown, "not the active book: " + bid);
        int state = BookReward(a);
        if (state == RewardNone) throw new RpcError(StatusNotComplete, "book " + bid + " is not complete");
        if (state == RewardComplete) throw new RpcError(StatusClaimed, "book " + bid + " was claimed");
        return Pay(a, Find("#stamp_book", bid)[2], x => x.StampBooksClaimed.Add(bid));
    }

    /// <summary>A spin's stamp (Draw), pushed to the client as a res.update of one stamp item [10, sid, 1].</summary>
    public static void Won(Session session)
    {
        var stamps = Draw(session.Account, 1);
        if (stamps.Count > 0) session.Push("res.update", new JsonArray(new JsonArray(Stamp, stamps[0], 1)));
    }

    /// <summary>Adds count stamps of the active book to the account, each its first stamp lacking, else one at random; their ids.</summary>
    public static List<int> Draw(Account a, int count)
    {
        var drawn = new List<int>();
        var book = Find("#stamp_book", ActiveBook());
        var all = book != null ? Ids(book[1]).SelectMany(Stamps).ToList() : new List<int>();
        if (all.Count == 0) return drawn;
        AccountMethods.Store.Update(a, x =>
        {
            for (int i = 0; i < count; i++)
            {
                int sid = all.FirstOrDefault(s => Held(x, s) == 0);
                if (sid == 0) lock (Random) sid = all[Random.Next(all.Count)];
                x.Stamps[sid] = Held(x, sid) + 1;
                drawn.Add(sid);
            }
            return 0;
        });
        return drawn;
    }

    private static JsonArray Pay(Account a, JsonNode reward, Action<Account> claim)
    {
        long money = RewardMoney(a, reward as JsonArray);
        AccountMethods.Store.Update(a, x =>
        {
            claim(x);
            return x.Coins += money;
        });
        return new JsonArray(new JsonArray(Money, 0, money));
    }

    /// <summary>[800, money type, count] → coins, as BonusStampsData.CountRewardMoney counts them.</summary>
    private static long RewardMoney(Account a, JsonArray reward)
    {
        if (reward == null || reward.Count < 3 || (int)reward[0] != 800) return 0;
        int type = (int)reward[1], count = (int)reward[2];
        JsonArray money = null;
        foreach (var row in Tables.Rows("#level#level_money"))
            if (money == null || Tables.Long(row, 1) <= a.Level) money = row;
        var vip = Find("#level#level_vip", VipLevel(a) + 1);
        if (money == null || vip == null) return 0;
        if (type == 1) return (long)(Tables.Long(money, 5) * Number(vip, 18) * count);
        if (type == 4) return (long)(Tables.Long(money, 8) * Number(vip, 28) * count);
        return 0;
    }

    /// <summary>The VIP level of the account's VIP points: the last #level#level_vip row whose set1 they reach, less one.</summary>
    private static int VipLevel(Account a)
    {
        int level = 0;
        foreach (var row in Tables.Rows("#level#level_vip"))
            if (a.VipPoint >= Tables.Long(row, 1)) level = (int)Tables.Long(row, 0) - 1;
        return level;
    }

    private static int CollectionReward(Account a, int cid)
    {
        if (a.StampCollectionsClaimed.Contains(cid)) return RewardComplete;
        var stamps = Stamps(cid);
        return stamps.Count > 0 && stamps.All(sid => Held(a, sid) > 0) ? RewardWaitGet : RewardNone;
    }

    private static int BookReward(Account a)
    {
        int bid = ActiveBook();
        if (a.StampBooksClaimed.Contains(bid)) return RewardComplete;
        var book = Find("#stamp_book", bid);
        var cids = book != null ? Ids(book[1]) : new List<int>();
        return cids.Count > 0 && cids.All(a.StampCollectionsClaimed.Contains) ? RewardWaitGet : RewardNone;
    }

    private static int ActiveBook()
    {
        var books = Tables.Rows("#stamp_book").Select(r => (int)Tables.Long(r, 0)).ToList();
        return books.Count > 0 ? books.Min() : 0;
    }

    private static int CollectionId(JsonNode data)
    {
        int cid = data is JsonValue v && v.TryGetValue(out int id) ? id : 0;
        if (Find("#stamp_book#collection", cid) == null) throw new RpcError(StatusUnknown, "no collection " + cid);
        return cid;
    }

    private static List<int> Stamps(int cid)
    {
        var row = Find("#stamp_book#collection", cid);
        return row != null ? Ids(row[1]) : new List<int>();
    }

    private static long Held(Account a, int sid) => a.Stamps.TryGetValue(sid, out long n) ? n : 0;

    private static List<int> Ids(JsonNode list) => (list as JsonArray)?.Select(x => (int)x).ToList() ?? new List<int>();

    private static JsonArray Find(string table, int id) => Tables.Rows(table).Find(r => Tables.Long(r, 0) == id);

    private static double Number(JsonArray row, int i) =>
        i < row.Count && row[i] is JsonValue v ? (v.TryGetValue(out double d) ? d : v.TryGetValue(out long l) ? l : 0) : 0;
}
