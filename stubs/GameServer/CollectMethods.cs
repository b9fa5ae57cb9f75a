// Part of the game-server stand-in: the collect page and collect game of a machine whose symbols carry collect tokens
// (machine 54; its token type: #slot_NNN#token row 1, its pages: #collect_NNN#collect of that type, id = page, n_tokens: what
// opening a cell costs, j_cells: what each cell holds: money, 0 the double (the next money doubled, pick again), -1 the bonus):
//   slot.in {id} → {c: {"type": {"page": [cells], "d": 1 while a double waits}}}: a cell -2 is closed, else what it showed
//   slotN.collect_unlock {index} → {r: the cell, pay: [[token, type, -cost]], get: [[money, 0, coins]]}: opens a cell of the
//     first page not all open; the bonus cell gives the bonus collect game (#collect_NNN#fixed 1002 spins, its wheels 1001~1005),
//     the page's last cell its page's (fixed 1000 × (page - 1) + 2002 spins, wheels 1000 + page × 5 + reel); all pages open
//     close again
//   slotN.collect_spin → a collect game spin: the board from its wheels, wins by the machine's pays at the last bet
// A machine whose coins are collect tokens (fixed 1104: their type, machine 55) fills that type's levels instead
// (#collect_NNN#collect rows of n_tokens, n_pick, j_multiple: the full collection, SlotFeatures52To58.cs):
//   slot.in {id} → {c: {"type": {"level": {"0": 0}}}}: the level the account's tokens fill (none at level 0)
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class PlayState
    {
        /// <summary>The collect games to play (page: -1 the bonus cell's, else from 0; spins left) and their bet.</summary>
        public readonly List<int[]> CollectGames = new();
        public long LastBet;
    }

    /// <summary>The machine's collect token type and its collect pages' rows (none when it has no cells to open).</summary>
    private static (int Type, List<JsonArray> Pages) CollectPages(int slotId)
    {
        var token = Tables.Rows("#slot_" + slotId.ToString("D3") + "#token").FirstOrDefault(r => Tables.Long(r, 0) == 1);
        if (token == null) return (0, new List<JsonArray>());
        int type = (int)Tables.Long(token, 1);
        var pages = Tables.Rows("#collect_" + type.ToString("D3") + "#collect").Where(r => r.Count > 2 && r[2] is JsonArray).ToList();
        return (type, pages);
    }

    /// <summary>The account's cells of a token type's pages (-2: closed), made closed at first.</summary>
    private static List<List<long>> Cells(Account a, int type, List<JsonArray> pages)
    {
        if (!a.CollectPages.TryGetValue(type, out var cells))
            a.CollectPages[type] = cells = pages.Select(p => p[2].AsArray().Select(_ => -2L).ToList()).ToList();
        return cells;
    }

    public static JsonNode In(Session session, JsonNode data)
    {
        var a = session.Need();
        int id = (int?)data?["id"] ?? 0;
        // the machine entered is the one slot.gm plays
        State(a).SlotId = id;
        var (type, pages) = CollectPages(id);
        if (pages.Count == 0) return Levels(a, id);
        var book = new JsonObject();
        AccountMethods.Store.Update(a, x =>
        {
            var cells = Cells(x, type, pages);
            for (int p = 0; p < cells.Count; p++) book[(p + 1).ToString()] = new JsonArray(cells[p].Select(v => (JsonNode)v).ToArray());
            if (x.CollectDoubles.Contains(type)) book["d"] = 1;
            return book;
        });
        return new JsonObject { ["c"] = new JsonObject { [type.ToString()] = book } };
    }

    /// <summary>slot.in of a machine whose coins fill the levels of their token type (fixed 1104).</summary>
    private static JsonNode Levels(Account a, int slotId)
    {
        var coin = Tables.Rows("#slot_" + slotId.ToString("D3") + "#fixed").FirstOrDefault(r => Tables.Long(r, 0) == 1104);
        int type = coin == null ? 0 : (int)Tables.Long(coin, 1);
        if (type <= 0) return new JsonObject();
        return new JsonObject { ["c"] = CollectLevel(type, a.CollectLevels.GetValueOrDefault(type)) };
    }

    /// <summary>The collect data of a level of the full collection: {"type": {"level": {"0": 0}}} (none at level 0).</summary>
    private static JsonObject CollectLevel(int type, int level)
    {
        var levels = new JsonObject();
        if (level > 0) levels[level.ToString()] = new JsonObject { ["0"] = 0 };
        return new JsonObject { [type.ToString()] = levels };
    }

    public static RpcHandler CollectUnlock(int slotId) => (session, data) =>
    {
        var a = session.Need();
        var (type, pages) = CollectPages(slotId);
        int index = (int?)data?["index"] ?? -1;
        var state = State(a);
        JsonObject answer = null;
        lock (state)
            AccountMethods.Store.Update(a, x =>
            {
                var cells = Cells(x, type, pages);
                int page = cells.FindIndex(c => c.Contains(-2));
                if (page < 0 || index < 0 || index >= cells[page].Count || cells[page][index] != -2) throw new RpcError(RpcServer.StatusBadRequest, "not a closed cell: " + index);
                long cost = Tables.Long(pages[page], 1), held = x.CollectTokens.TryGetValue(type, out var n) ? n : 0;
                if (held < cost) throw new RpcError(StatusNotEnoughCoins, "not enough tokens");
                x.CollectTokens[type] = held - cost;
                long value = (long)pages[page][2][index];
                long money = value > 0 && x.CollectDoubles.Remove(type) ? value * 2 : value;
                if (value == 0) x.CollectDoubles.Add(type);
                cells[page][index] = money > 0 ? money : value;
                x.Coins += Math.Max(0, money);
                var fixedOf = (int id) => (int)(Tables.Rows("#collect_" + type.ToString("D3") + "#fixed").FirstOrDefault(r => Tables.Long(r, 0) == id) is JsonArray r ? Tables.Long(r, 1) : 0);
                if (value == -1) state.CollectGames.Add(new[] { -1, fixedOf(1002) });
                if (!cells[page].Contains(-2)) state.CollectGames.Add(new[] { page, fixedOf(1000 * page + 2002) });
                if (cells.All(c => !c.Contains(-2))) { x.CollectPages.Remove(type); x.CollectDoubles.Remove(type); }
                state.SlotId = slotId;
                answer = new JsonObject
                {
                    ["r"] = money > 0 ? money : value,
                    ["pay"] = new JsonArray(new JsonArray(CollectToken, type, -cost)),
                    ["get"] = money > 0 ? new JsonArray(new JsonArray(Money, 0, money)) : new JsonArray(),
                };
                return answer;
            });
        return answer;
    };

    public static RpcHandler CollectSpin(int slotId) => (session, data) =>
    {
        var a = session.Need();
        var state = State(a);
        var machine = new Machine(slotId, true);
        var (type, _) = CollectPages(slotId);
        lock (state)
        {
            var game = state.CollectGames.FirstOrDefault(g => g[1] > 0) ?? throw new RpcError(StatusNoFreeSpin, "no collect game spins");
            if (--game[1] == 0) state.CollectGames.Remove(game);
            var grid = new int[machine.Rows * machine.Reels];
            lock (Random)
                for (int reel = 0; reel < machine.Reels; reel++)
                {
                    var strip = (JsonArray)Tables.Rows("#collect_" + type.ToString("D3") + "#wheel_client").First(r => Tables.Long(r, 0) == 1000 + (game[0] + 1) * 5 + reel + 1)[1];
                    int stop = Random.Next(strip.Count);
                    for (int row = 0; row < machine.Rows; row++) grid[row * machine.Reels + reel] = (int)strip[(stop + row) % strip.Count];
                }
            var answer = machine.Result(grid, state.LastBet > 0 ? state.LastBet : machine.TotalBet(1), true);
            answer.Remove("_scatters");
            return Pay(session, answer, 0);
        }
    };
}
