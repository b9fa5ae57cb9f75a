// Part of the game-server stand-in: the gift store (gift_store.*, read by GiftData, GiftItemListSubObj and MainControl).
// Its items are the rows of the shipped #bonus_store table; an exchange takes the item's price from the account's coins
// and is kept in the account's record. Each item as the client reads it (SingleGiftData):
//   {id, buy: exchanged before, self: exchanges left to this account (-1: no limit), all: left to everyone (-1: no limit)}
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>One exchange of the gift store, kept with the account.</summary>
public class GiftRecord
{
    public int Id { get; set; }
    public long Price { get; set; }
    public DateTime Time { get; set; }
}

public static class GiftStoreMethods
{
    public const int StatusNoSuchItem = 11;
    public const int StatusSoldOut = 12;
    public const int StatusNotEnoughCoins = 13;

    // #bonus_store columns
    private const int ColId = 0, ColProduct = 1, ColPrice = 3, ColWhole = 9, ColPersonal = 10;
    // ResourceItemType.Money
    private const int Money = 1;

    private static JsonArray Row(int id) =>
        Tables.Rows("#bonus_store").FirstOrDefault(r => Tables.Long(r, ColId) == id) ?? throw new RpcError(StatusNoSuchItem, "no such item");

    private static int Exchanged(Account a, int id) => a.GiftRecords.Count(r => r.Id == id);

    private static JsonObject Item(Account a, JsonArray row)
    {
        int id = (int)Tables.Long(row, ColId);
        long whole = Tables.Long(row, ColWhole), personal = Tables.Long(row, ColPersonal);
        long all = whole > 0 ? whole - AccountMethods.Store.Where(o => true).Sum(o => Exchanged(o, id)) : -1;
        long self = personal > 0 ? personal - Exchanged(a, id) : -1;
        return new JsonObject { ["id"] = id, ["buy"] = Exchanged(a, id) > 0, ["self"] = Math.Max(self, -1), ["all"] = Math.Max(all, -1) };
    }

    /// <summary>gift_store.list → [item ...]: every row of #bonus_store.</summary>
    public static JsonNode List(Session session, JsonNode data)
    {
        var a = session.Need();
        var list = new JsonArray();
        foreach (var row in Tables.Rows("#bonus_store")) list.Add(Item(a, row));
        return list;
    }

    /// <summary>gift_store.data id → item.</summary>
    public static JsonNode Data(Session session, JsonNode data)
    {
        var a = session.Need();
        return Item(a, Row((int)data));
    }

    /// <summary>gift_store.open → {items: how many items the store holds}: the store is open while #bonus_store has rows.</summary>
    public static JsonNode Open(Session session, JsonNode data)
    {
        session.Need();
        return new JsonObject { ["items"] = Tables.Rows("#bonus_store").Count };
    }

    /// <summary>
    /// gift_store.get id → item: takes the price from the coins (res.update pushed), keeps the exchange in the record and
    /// pushes gift_store.exchange {point: the price}; not enough coins: StatusNotEnoughCoins; none left: StatusSoldOut.
    /// </summary>
    public static JsonNode Get(Session session, JsonNode data)
    {
        var a = session.Need();
        var row = Row((int)data);
        var item = Item(a, row);
        if ((long)item["self"] == 0 || (long)item["all"] == 0) throw new RpcError(StatusSoldOut, "sold out");
        long price = Tables.Long(row, ColPrice);
        bool paid = AccountMethods.Store.Update(a, x =>
        {
            if (x.Coins < price) return false;
            x.Coins -= price;
            x.GiftRecords.Add(new GiftRecord { Id = (int)data, Price = price, Time = DateTime.UtcNow });
            return true;
        });
        if (!paid) throw new RpcError(StatusNotEnoughCoins, "not enough coins");
        session.Push("res.update", new JsonArray(new JsonArray(Money, 0, -price)));
        session.Push("gift_store.exchange", new JsonObject { ["point"] = price });
        return Item(a, row);
    }

    /// <summary>gift_store.record → [{time, name: the product's string id, pay} ...], the latest first.</summary>
    public static JsonNode Record(Session session, JsonNode data)
    {
        var a = session.Need();
        var list = new JsonArray();
        foreach (var r in a.GiftRecords.OrderByDescending(r => r.Time))
        {
            var row = Tables.Rows("#bonus_store").FirstOrDefault(x => Tables.Long(x, ColId) == r.Id);
            list.Add(new JsonObject
            {
                ["time"] = r.Time.ToLocalTime().ToString("yyyy-MM-dd HH:mm"),
                ["name"] = row != null ? Tables.Long(row, ColProduct) : 0,
                ["pay"] = r.Price.ToString("N0"),
            });
        }
        return list;
    }
}
