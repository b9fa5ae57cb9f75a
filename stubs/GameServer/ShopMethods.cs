// Part of the game-server stand-in: the shop (IAPData, CSIAPGameHandler, PaymentPanel, DealPanel). The products on sale are
// the rows of the shipped #shop tables; a receipt is the billing stand-in's (Prime31): only a paid one (purchaseState 0)
// adds the product's coins and VIP points, taken from the product's table row, never from the request.
using System.Text.Json.Nodes;

namespace GameServer;

public static class ShopMethods
{
    /// <summary>The receipt is not paid (RequestTransaction: 39xxx = payment not completed); the client shows string 1532.</summary>
    public const int StatusNotPaid = 39001;

    /// <summary>The receipt's order was already delivered.</summary>
    public const int StatusDelivered = 39002;

    // ResourceItemType
    private const int Money = 1, VipPoint = 4;

    /// <summary>purchase.list → {product: info}: MoneyProductData [id, bonus %, first, coins], PackageProductData [id, buyable, seconds on sale (-1 always), mail, newbie, [coins]],
    /// OtherProductData [id, buyable (its purchase_parameter: none bought here), type_parameter].</summary>
    public static JsonNode List(Session session, JsonNode data)
    {
        session.Need();
        var list = new JsonObject();
        foreach (var row in Tables.Rows("#shop#shop_money"))
            list[(string)row[1]] = new JsonArray(Tables.Long(row, 0), Tables.Long(row, 6), false, MoneyCoins(row));
        foreach (var row in Tables.Rows("#shop#shop_package"))
            list[(string)row[1]] = new JsonArray(Tables.Long(row, 0), -1, -1, 0, false, new JsonArray(Item(row, 8)[2].GetValue<long>()));
        foreach (var row in Tables.Rows("#shop#shop_other"))
            list[(string)row[1]] = new JsonArray(Tables.Long(row, 0), Tables.Long(row, 7), row[5]?.DeepClone());
        return list;
    }

    /// <summary>purchase.money → [ids of #shop#shop_money] (PaymentCoinPanel's list).</summary>
    public static JsonNode MoneyList(Session session, JsonNode data) => Ids(session, "#shop#shop_money");

    /// <summary>purchase.package → [ids of #shop#shop_package] (PaymentMonthCardPanel shows those of its page).</summary>
    public static JsonNode PackageList(Session session, JsonNode data) => Ids(session, "#shop#shop_package");

    /// <summary>
    /// purchase.receipt {pf: 1 (Google), r: {data: the billing's receipt, signature}} → {get: [[type, id, num] ...]}: a paid
    /// receipt of a product on sale, not delivered before, adds the product's coins and VIP points to the account; a deal's
    /// product ends the deal.
    /// </summary>
    public static JsonNode Receipt(Session session, JsonNode data)
    {
        var a = session.Need();
        var receipt = data?["r"]?["data"];
        string product = (string)receipt?["productId"] ?? "";
        string order = (string)receipt?["orderId"] ?? "";
        if ((int?)data?["pf"] != 1 || receipt?["purchaseState"] == null)
            throw new RpcError(RpcServer.StatusBadRequest, "not a Google receipt");
        if ((int)receipt["purchaseState"] != 0) throw new RpcError(StatusNotPaid, "not paid: " + product);
        var get = Get(product) ?? throw new RpcError(RpcServer.StatusBadRequest, "not on sale: " + product);
        return AccountMethods.Store.Update(a, x =>
        {
            if (x.Orders.Contains(order)) throw new RpcError(StatusDelivered, "delivered before: " + order);
            AccountMethods.BecomeMember(x);
            x.Orders.Add(order);
            foreach (var item in get)
            {
                if (Num(item[0]) == Money) x.Coins += Num(item[2]);
                else if (Num(item[0]) == VipPoint) x.VipPoint += (int)Num(item[2]);
            }
            if (Tables.Rows("#shop#deal").Exists(r => (string)r[1] == product)) x.DealEnd = DateTime.UtcNow;
            return (JsonNode)new JsonObject { ["get"] = get };
        });
    }

    /// <summary>ftue.iap {func, page, product, errmsg}: the client's purchase steps, for the record only.</summary>
    public static JsonNode FtueIap(Session session, JsonNode data)
    {
        session.Need();
        RpcServer.Log($"{session} ftue.iap {data?["func"]} {data?["page"]} {data?["product"]} {data?["errmsg"]}");
        return new JsonObject();
    }

    /// <summary>What a product gives as [[type, id, num] ...]: coins (with the bonus) and VIP points of a money row, item1 and item2 of a package; null if not on sale.</summary>
    private static JsonArray Get(string product)
    {
        var money = Tables.Rows("#shop#shop_money").Find(r => (string)r[1] == product);
        if (money != null) return new JsonArray(new JsonArray(Money, 0, MoneyCoins(money)), new JsonArray(VipPoint, 0, Tables.Long(money, 4)));
        var package = Tables.Rows("#shop#shop_package").Find(r => (string)r[1] == product);
        return package == null ? null : new JsonArray(Item(package, 8), Item(package, 9));
    }

    private static long Num(JsonNode n) => long.Parse(n.ToJsonString());

    private static long MoneyCoins(JsonArray row) => Tables.Long(row, 3) * (100 + Tables.Long(row, 6)) / 100;

    private static JsonArray Item(JsonArray row, int i) => row[i]?.DeepClone() as JsonArray ?? new JsonArray(0, 0, 0);

    private static JsonNode Ids(Session session, string table)
    {
        session.Need();
        var ids = new JsonArray();
        foreach (var row in Tables.Rows(table)) ids.Add(Tables.Long(row, 0));
        return ids;
    }
}
