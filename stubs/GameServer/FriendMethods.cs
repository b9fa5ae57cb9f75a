// Part of the game-server stand-in: the friend.* methods (FriendData, FriendListPanel, FriendInfoPanel, FriendCheckObj,
// FriendFBGiftPanel). Friends are other accounts of this server: adding one puts it in the account's list at once and
// puts a check (a friend request) in the other's list until it answers; answering yes adds the asker back. A friend is
// online while a client is logged in as it; friend.update is pushed to its friends when that changes. Facebook friends
// come from the Facebook stand-in, which has none.
//   friend  [aid, nickname, exp, online, is Facebook friend, flag]   (SingleFriendData; the level is read from the exp)
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace GameServer;

public static class FriendMethods
{
    // the statuses the client answers with its own messages
    public const int StatusNoSuchPlayer = 11;          // friend.search: 查無此人; friend.check_answer: no such request
    public const int StatusFriendsFull = 11;           // friend.add: the account's list is full (#fixed 10101)
    public const int StatusAlreadyFriend = 12;         // friend.add
    public const int StatusTheirChecksFull = 14;       // friend.add: the other's request list is full (#fixed 10104)
    public const int StatusNotFriend = 11;             // friend.remove
    public const int StatusNoFacebookFriends = 11;     // friend.fb_gift_get: no Facebook friend left to take a gift for

    /// <summary>The sessions logged in, by aid (a client shows up on its first friend.* call, which LoadGameDatas makes).</summary>
    private static readonly ConcurrentDictionary<int, Session> Online = new();

    static FriendMethods()
    {
        Session.Disconnected += session =>
        {
            if (session.Account != null && Online.TryRemove(new KeyValuePair<int, Session>(session.Account.Aid, session)))
                TellFriends(session.Account, false);
        };
    }

    /// <summary>The session's account, marked online (its friends are told when it comes online).</summary>
    public static Account Need(Session session)
    {
        var a = session.Need();
        if (Online.TryGetValue(a.Aid, out var known) && known == session) return a;
        Online[a.Aid] = session;
        TellFriends(a, true);
        return a;
    }

    private static void TellFriends(Account a, bool online)
    {
        foreach (var other in AccountMethods.Store.Where(o => o.Friends.Contains(a.Aid) || o.FriendChecks.Contains(a.Aid)))
            Push(other.Aid, "friend.update", new JsonArray(a.Aid, 0, online ? 1 : 0));
    }

    private static void Push(int aid, string method, JsonNode data)
    {
        if (!Online.TryGetValue(aid, out var session)) return;
        try { session.Push(method, data); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
    }

    private static Account Find(int aid) => AccountMethods.Store.Where(o => o.Aid == aid).FirstOrDefault();

    private static JsonArray Friend(Account a) =>
        new JsonArray(a.Aid, a.Nickname, a.Exp, Online.ContainsKey(a.Aid), false, a.Flag);

    private static JsonObject Friends(IEnumerable<int> aids)
    {
        var list = new JsonObject();
        foreach (int aid in aids)
            if (Find(aid) is Account f) list[aid.ToString()] = Friend(f);
        return list;
    }

    private static int Fixed(int id) =>
        (int)Tables.Long(Tables.Rows("#fixed").FirstOrDefault(r => Tables.Long(r, 0) == id) ?? new JsonArray(), 1);

    /// <summary>friend.data → {aid: friend}: the accounts this one added.</summary>
    public static JsonNode Data(Session session, JsonNode data)
    {
        var a = Need(session);
        return Friends(a.Friends.ToList());
    }

    /// <summary>friend.search aid → friend, or StatusNoSuchPlayer.</summary>
    public static JsonNode Search(Session session, JsonNode data)
    {
        Need(session);
        return Friend(Find((int)data) ?? throw new RpcError(StatusNoSuchPlayer, "no such player"));
    }

    /// <summary>friend.add aid → friend: added to the account's friends; the other gets a check (pushed if online).</summary>
    public static JsonNode Add(Session session, JsonNode data)
    {
        var a = Need(session);
        var other = Find((int)data);
        if (other == null || other.Aid == a.Aid) throw new RpcError(StatusNoSuchPlayer, "no such player");
        if (a.Friends.Contains(other.Aid)) throw new RpcError(StatusAlreadyFriend, "already a friend");
        if (a.Friends.Count >= Fixed(10101)) throw new RpcError(StatusFriendsFull, "friend list full");
        bool asks = !other.Friends.Contains(a.Aid) && !other.FriendChecks.Contains(a.Aid);
        if (asks && other.FriendChecks.Count >= Fixed(10104)) throw new RpcError(StatusTheirChecksFull, "their friend requests are full");
        AccountMethods.Store.Update(a, x => { x.Friends.Add(other.Aid); return 0; });
        if (asks)
        {
            AccountMethods.Store.Update(other, x => { x.FriendChecks.Add(a.Aid); return 0; });
            Push(other.Aid, "friend.check_data", new JsonObject { [a.Aid.ToString()] = Friend(a) });
        }
        return Friend(other);
    }

    /// <summary>friend.remove aid → {}: taken off the account's friends.</summary>
    public static JsonNode Remove(Session session, JsonNode data)
    {
        var a = Need(session);
        int aid = (int)data;
        if (!AccountMethods.Store.Update(a, x => x.Friends.Remove(aid))) throw new RpcError(StatusNotFriend, "not a friend");
        return new JsonObject();
    }

    /// <summary>friend.check_data → {aid: friend}: the accounts that added this one and wait for its answer.</summary>
    public static JsonNode CheckData(Session session, JsonNode data)
    {
        var a = Need(session);
        return Friends(a.FriendChecks.ToList());
    }

    /// <summary>friend.check_answer [aid, 1 yes | 0 no] → {}: the check is gone; yes adds the asker to the friends.</summary>
    public static JsonNode CheckAnswer(Session session, JsonNode data)
    {
        var a = Need(session);
        int aid = (int)data[0];
        bool yes = (int)data[1] != 0;
        if (!a.FriendChecks.Contains(aid) || Find(aid) == null) throw new RpcError(StatusNoSuchPlayer, "no such friend request");
        if (yes && !a.Friends.Contains(aid) && a.Friends.Count >= Fixed(10101)) throw new RpcError(12, "friend list full");
        AccountMethods.Store.Update(a, x =>
        {
            x.FriendChecks.Remove(aid);
            if (yes && !x.Friends.Contains(aid)) x.Friends.Add(aid);
            return 0;
        });
        return new JsonObject();
    }

    /// <summary>friend.fb_update [fb ids] → {data, map}: the accounts bound to those Facebook ids; none are here.</summary>
    public static JsonNode FbUpdate(Session session, JsonNode data)
    {
        Need(session);
        return new JsonObject { ["data"] = new JsonObject(), ["map"] = new JsonObject() };
    }

    /// <summary>friend.fb_gift_get num → items: a gift for each Facebook friend not yet taken; with none, StatusNoFacebookFriends.</summary>
    public static JsonNode FbGiftGet(Session session, JsonNode data)
    {
        Need(session);
        int facebookFriends = 0;
        if ((int)data <= 0 || (int)data > facebookFriends) throw new RpcError(StatusNoFacebookFriends, "no Facebook friend to take a gift for");
        return new JsonArray();
    }
}
