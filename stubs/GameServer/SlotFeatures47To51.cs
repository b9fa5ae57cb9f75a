// Part of the game-server stand-in: the slot features of machines 47 to 51, each read from the machine's tables like
// those of SlotFeatures.cs:
//   choice page: fixed 1801 scatters on a main spin's board (or a free spin's: kept until the free spins end) let the
//   player pick a free game ("rs": 1; free spins only after the pick); slot.req {id} → [id, spins]: the free game of
//   #slot_NNN#free_info row id, its spins (n_spins) on the wheels of its n_group (1001 on when none); fixed 1802: the
//   mystery pick of a machine whose picks take the rows in order ([id, row id]); a free_info row's n_rows: the rows of
//   that free game's board.
// Machine 50:
//   bowl (fixed 1511): every Wild of a main or free spin's board goes into the account's bowl; the spin that brings it
//   to fixed 1511 empties it and plays the coin pick of SlotFeatures17To25.cs: {b: [[wild positions, jp type, money],
//   [each coin's type]]}.
//   more free spins (fixed 1821): fixed 1801 bonus symbols on a free spin's board add fixed 1821 spins (at most fixed
//   1003 times a free game) instead of winning a pick: {free: [[positions], spins]}.
//   dice climb (machine 51; fixed 1803: the pick that starts it, its c value the rounds): each round a #slot_NNN#dice_info
//   row at random, won: its n_pay × total bet, pushed (res.update); slot.req {id} → {"0": id, d: [[row id of each round]]}.
// Wild multiplier (machines 47, 48, 51; fixed 1831): a free spin whose board shows a Wild multiplies its line and way wins
//   by one of its free game's j_wild_multi (#slot_NNN#free_info, at random): "w"; fixed 1831's c value: the red envelopes a
//   free game gives (machine 47), each adding fixed 1011 spins too (the free spins after them: no "w").
//   A main spin's Wild likewise by one of #slot_NNN#main_info row 1's j_wild_multi, where the machine has it (48).
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    public const int StatusNoChoice = 34;

    private partial class PlayState
    {
        /// <summary>Choice page: a pick the player owes (its bet), and the picks won in free spins, given when they end.</summary>
        public long ChoiceBet;
        public int Choices;
    }

    /// <summary>A main spin's scatters that open the choice page ("rs").</summary>
    private static void Choice(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1801) <= 0 || grid.Count(x => x == machine.Scatter) < machine.Fixed(1801)) return;
        state.ChoiceBet = bet;
        state.Choices = 0;
        answer["rs"] = 1;
    }

    /// <summary>A free spin's scatters win a pick; the last free spin opens the choice page for one ("rs").</summary>
    private static void ChoiceAgain(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1801) <= 0 || machine.Fixed(1821) > 0) return;
        if (grid.Count(x => x == machine.Scatter) >= machine.Fixed(1801)) state.Choices++;
        if (state.FreeSpins > 0 || state.Choices == 0) return;
        state.Choices--;
        state.ChoiceBet = state.FreeBet;
        answer["rs"] = 1;
    }

    /// <summary>
    /// slot.req {id} → [id, spins]: the free game picked on the choice page of the machine last played, #slot_NNN#free_info
    /// row id. A machine whose picks name no row (fixed 1802: its mystery pick, the picks before it take the rows in their
    /// order, the mystery one a random row) answers [id, row id].
    /// </summary>
    public static JsonNode Choose(Session session, JsonNode data)
    {
        var a = session.Need();
        var state = State(a);
        lock (state)
        {
            if (state.ChoiceBet <= 0) throw new RpcError(StatusNoChoice, "no choice to make");
            int id = (int)((double?)data?["id"] ?? 0);
            var machine = new Machine(state.SlotId);
            string table = "#slot_" + state.SlotId.ToString("D3") + "#free_info";
            var rows = Tables.Rows(table);
            int mystery = machine.Fixed(1802);
            if (id > 0 && id == machine.Fixed(1803)) return DiceClimb(session, machine, state, id);
            JsonArray row;
            if (mystery <= 0) row = rows.FirstOrDefault(r => Tables.Long(r, 0) == id);
            else if (id == mystery) lock (Random) row = rows[Random.Next(rows.Count)];
            else row = id >= 1 && id < mystery && id <= rows.Count ? rows[id - 1] : null;
            if (row == null) throw new RpcError(StatusNoChoice, "not a choice: " + id);
            int spins = (int)Tables.Long(row, Tables.Column(table, "n_spins"));
            // the free game's wheels: n_group (id × 1000 + 1) when the table gives them, else 1001 on
            int group = Tables.Column(table, "n_group");
            state.FreeBet = state.ChoiceBet;
            state.ChoiceBet = 0;
            state.FreeType = group >= 0 ? (int)(Tables.Long(row, group) / 1000) : 1;
            state.FreeSpins = spins;
            state.FreeTimes = 0;
            // the free game's board rows: n_rows when the table gives them (machine 50)
            int rowsAt = Tables.Column(table, "n_rows");
            state.FreeRows = rowsAt >= 0 ? (int)Tables.Long(row, rowsAt) : 0;
            state.FreeInfo = Tables.Long(row, 0);
            return new JsonArray(id, mystery > 0 ? Tables.Long(row, 0) : spins);
        }
    }

    #region machine 50: the bowl's coin pick, more free spins

    private partial class PlayState
    {
        /// <summary>The Wilds in the bowl (fixed 1511 start its coin pick).</summary>
        public int Treasures;
    }

    /// <summary>The board's Wilds go into the bowl; the spin that fills it (fixed 1511) plays the coin pick ("b").</summary>
    private static void Bowl(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1511) <= 0) return;
        var wilds = Positions(grid, machine.Wild);
        state.Treasures += wilds.Count;
        if (state.Treasures < machine.Fixed(1511)) return;
        var turned = CoinTurns(machine, bet, out int won, out double money);
        if (turned == null) return;
        state.Treasures = 0;
        answer["b"] = new JsonArray(new JsonArray(wilds, won, (long)money), turned);
        AddWin(answer, money);
    }

    /// <summary>A free spin's bonus symbols (fixed 1801) add fixed 1821 spins, at most fixed 1003 times a free game ("free").</summary>
    private static void MoreFreeSpins(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1821) <= 0 || grid.Count(x => x == machine.Scatter) < machine.Fixed(1801) || state.FreeTimes >= machine.Fixed(1003)) return;
        state.FreeTimes++;
        state.FreeSpins += machine.Fixed(1821);
        answer["free"] = new JsonArray(Positions(grid, machine.Scatter), machine.Fixed(1821));
    }

    #endregion

    #region wild multiplier (machines 47, 48, 51)

    private partial class PlayState
    {
        /// <summary>The #free_info row of the free game picked on the choice page.</summary>
        public long FreeInfo;
    }

    /// <summary>A free spin's Wild multiplies its line and way wins by one of the free game's j_wild_multi ("w"); with fixed
    /// 1831's c value it is a red envelope adding fixed 1011 spins, at most that many a free game. A main spin's Wild (free:
    /// false) by one of #main_info row 1's, where the machine has one (48).</summary>
    private static void WildMultiplier(Machine machine, PlayState state, int[] grid, JsonObject answer, bool free = true)
    {
        if (machine.Fixed(1831) <= 0 || !grid.Contains(machine.Wild)) return;
        string table = "#slot_" + state.SlotId.ToString("D3") + (free ? "#free_info" : "#main_info");
        int at = Tables.Column(table, "j_wild_multi");
        var row = Tables.Rows(table).FirstOrDefault(r => Tables.Long(r, 0) == (free ? state.FreeInfo : 1));
        if (at < 0 || row == null || row[at] is not JsonArray multis || multis.Count == 0) return;
        // the red envelope (the client adds fixed 1011 spins for each "w"): at most fixed 1831's c value a free game
        if (free && machine.FixedC(1831) > 0)
        {
            if (state.FreeTimes >= machine.FixedC(1831)) return;
            state.FreeTimes++;
            state.FreeSpins += machine.Fixed(1011);
        }
        int w;
        lock (Random) w = (int)(double)multis[Random.Next(multis.Count)];
        answer["w"] = w;
        double won = 0;
        foreach (var key in new[] { "line", "way" })
        {
            if (answer[key] is not JsonArray wins) continue;
            foreach (var win in wins)
            {
                var entry = win.AsArray();
                double money = (double)entry[entry.Count - 1];
                entry[entry.Count - 1] = money * w;
                won += money * (w - 1);
            }
        }
        AddWin(answer, won);
    }

    #endregion

    #region machine 51's dice climb

    /// <summary>The dice climb picked on the choice page: fixed 1803's c value rounds, each a #dice_info row at random, paid
    /// its n_pay × the total bet of the pick's spin (pushed as res.update); the client reads the pick as [0], the rounds as d[0].</summary>
    private static JsonNode DiceClimb(Session session, Machine machine, PlayState state, int id)
    {
        string table = "#slot_" + state.SlotId.ToString("D3") + "#dice_info";
        var rows = Tables.Rows(table);
        if (rows.Count == 0) throw new RpcError(StatusNoChoice, "no dice climb: " + id);
        int pay = Tables.Column(table, "n_pay");
        var rounds = new JsonArray();
        long money = 0;
        for (int i = 0; i < machine.FixedC(1803); i++)
        {
            JsonArray row;
            lock (Random) row = rows[Random.Next(rows.Count)];
            rounds.Add(Tables.Long(row, 0));
            money += Tables.Long(row, pay) * state.ChoiceBet;
        }
        state.ChoiceBet = 0;
        long coins = AccountMethods.Store.Update(session.Account, x => x.Coins += money);
        session.Push("res.update", new JsonArray(new JsonArray(Money, 0, money)));
        RpcServer.Log($"{session.Account.Name} slot{state.SlotId} dice climb {rounds.ToJsonString()} win {money} coins {coins}");
        return new JsonObject { ["0"] = id, ["d"] = new JsonArray(rounds) };
    }

    #endregion
}
