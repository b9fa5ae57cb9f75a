// Part of the game-server stand-in: the slot features of machines 52 to 58, each reached from what the machine's tables
// hold, like those of SlotFeatures.cs:
//   full board (fixed 1701): a board of one symbol (wilds standing in) wins total bet × fixed 1701 on top of its line
//     wins: {fm: money}
//   roulette wheel (#slot_NNN#roulette, fixed 1101 scatters start it): a roulette row drawn (a GM board's first symbol beyond
//     the board names the first); a row of type 1 wins total bet × its type value; one of type 2 (re-spin) wins so too and
//     spins again (at most fixed 1102 times, then a type 1 row); type 3 (the cash game): type value notes, each total bet ×
//     1 ~ fixed 1105, {"n": money}; type 4 (the pot): the JP of level type value (fixed 2000 + it at the bet's rate):
//     bonus: [[positions], [[row id, "win" or {notes}] ...]]
//   coins (fixed 1103: the most on a board): coins drawn on the board's cells, each one collect token of type fixed 1104:
//     ct: {"type": coins}, the tokens in ext_get; a GM board's Coin symbols are its coins (no most)
//   full collection (#collect_NNN#collect of the coins' token type, rows of levels): the account keeps the coins' tokens
//     (Account.CollectTokens) and the level they fill (Account.CollectLevels); when they reach that level's row (n_tokens)
//     the spin plays the gold cash game: n_pick notes, each total bet × 1 ~ fixed 1105, the sum times a multiplier drawn
//     from the row's j_multiple, won in the spin's get; the level's tokens are taken (the page pays them after its game)
//     and the next level is the machine's collect data (after the last one the first again; slot.in serves it too):
//     collect: {level (0 on), notes: {"n": money}, mult, pay, c: {"type": {"level": {"0": 0}}}}
//   little Mary (wheel 201: the ring of blocks, wheels 101..104: the 4-reel bonus roller): wilds along a line, 3 to 5 of them
//     from either end, give fixed 998 + count lives (a board of wilds fixed 1004); each round lights a block of the ring and
//     stops the roller; 3 or more like symbols from the left win their pay × total bet / 5; each reel showing the lit
//     block's symbol wins fixed (1800 + its id), or else fixed 1006, × total bet (machines 31, 52); the Exit block costs a
//     life; rounds end with the lives or after fixed 1005; a machine with a Bonus symbol (13) starts it instead by 3 to 5
//     reels showing one (after its locked re-spin), its bonus block the Bonus, its ring wheel fixed 1018 and its roller's
//     wheels fixed 1017 + reel:
//     bonus: {m: [{index, slot, line: [[reels], win], mary: [symbol, [[reels], win]]} ...]}; the bonus block (a wild) lights
//     fixed 1016 more blocks (bonus and Exit blocks closed), each winning so on the round's roller:
//     mary: [symbol, [[closed blocks], [[block, [reels], win] ...]]]
//     the Nian block (fixed 1019, machine 13): see Nian (SlotFeatures10To16.cs)
//     a GM spin's symbols beyond its board light the rounds' blocks (the ring's first block of each symbol)
//   token pick (#slot_NNN#token rows 1001 + count - 3: the tokens one of the count free-spin symbols may show, machine 54):
//     free spins given, the picked symbol's tokens drawn from the row: free[2]: [token type, tokens]
//   tokens on symbols (#slot_NNN#token row 1: [id, token type, [tokens a symbol may carry], [symbols that may carry one]],
//     fixed 2401: the most on a board, machine 54): main and free spins draw 1 to that many on the board's cells; the account keeps
//     them (Account.CollectTokens): ct: {"type": {"tokens": [positions]}}, the tokens in ext_get
//   poke game (ids 1001 on, the client's CasinoGameType.POKE; slotN.spin {level}): a poke costs the level's total bet
//     (#slot_NNNN#fixed 1 × its #level#level_bet bet rate); a #poke#game card is drawn, whose reward (type 1: money) is
//     total bet × its quantity: {poke: card id, pay, get, ext_get, coins}
//   phoenix free game (fixed 2301, machine 58): each free spin collects the board's wilds (wild: [positions]; the client
//     counts them into its JP stages); each Bonus symbol raises the JP level by fixed 2302: bonus: [[positions], levels]
//     and each Free1 symbol (fixed 2303) gives one more free spin: free: [[positions], spins]
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private const int CollectToken = 17;

    private const int PokeGames = 1001;

    private static JsonNode Poke(Session session, int slotId, JsonNode data)
    {
        var a = session.Need();
        var machine = new Machine(slotId);
        long bet = machine.TotalBet((int?)data?["level"] ?? 1);
        if (bet <= 0) throw new RpcError(StatusBadBet, "not a bet level of machine " + slotId);
        if (bet > a.Coins) throw new RpcError(StatusNotEnoughCoins, "not enough coins");
        var cards = Tables.Rows("#poke#game");
        if (cards.Count == 0) throw new RpcError(RpcServer.StatusServerError, "no #poke#game cards");
        JsonArray card;
        lock (Random) card = cards[Random.Next(cards.Count)];
        State(a).SlotId = slotId;
        long win = Tables.Long(card, 3) == Money ? bet * Tables.Long(card, 4) : 0;
        var answer = new JsonObject
        {
            ["poke"] = Tables.Long(card, 0),
            ["pay"] = new JsonArray(new JsonArray(Money, 0, -bet)),
            ["get"] = win > 0 ? new JsonArray(new JsonArray(Money, 0, win)) : new JsonArray(),
            ["ext_get"] = new JsonArray(),
        };
        return Pay(session, answer, bet);
    }

    private static void FullBoard(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        if (machine.Fixed(1701) <= 0) return;
        var symbols = grid.Where(x => x != machine.Wild).Distinct().Count();
        if (symbols > 1) return;
        double money = (double)bet * machine.Fixed(1701);
        answer["fm"] = (long)money;
        AddWin(answer, money);
    }

    private static void Roulette(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        var rows = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#roulette");
        int start = machine.Fixed(1101);
        if (rows.Count == 0 || start <= 0 || grid.Count(x => x == machine.Scatter) < start) return;
        // a GM board's first symbol beyond the board names the first row
        var forced = state.Forced?.Count > 0 ? rows.FirstOrDefault(r => Tables.Long(r, 0) == state.Forced[0]) : null;
        state.Forced = null;
        var played = new JsonArray();
        double total = 0;
        for (int round = 0; ; round++)
        {
            JsonArray row = round == 0 ? forced : null;
            if (row == null) lock (Random) row = rows[Random.Next(rows.Count)];
            if (Tables.Long(row, 1) == 2 && round >= machine.Fixed(1102)) row = rows.First(r => Tables.Long(r, 1) == 1);
            long type = Tables.Long(row, 1), value = Tables.Long(row, 2);
            // money and re-spin rows: total bet × the type value; the pot: the JP of that level (fixed 2000 + it at the bet's rate)
            double win = Math.Round(type == 4 ? (double)machine.Fixed(2000 + (int)value) * bet / Math.Max(1, machine.Fixed(1)) : (double)bet * value);
            JsonNode money = win.ToString();
            if (type == 3)
            {
                // the cash game: type value notes, each total bet × 1 ~ fixed 1105
                var notes = new JsonObject();
                win = 0;
                for (int i = 0; i < value; i++)
                {
                    long note;
                    lock (Random) note = bet * Random.Next(1, Math.Max(1, machine.Fixed(1105)) + 1);
                    notes[i.ToString()] = note;
                    win += note;
                }
                money = notes;
            }
            total += win;
            played.Add(new JsonArray(Tables.Long(row, 0), money));
            if (type != 2) break;
        }
        answer["bonus"] = new JsonArray(Positions(grid, machine.Scatter), played);
        AddWin(answer, total);
    }

    private static void Coins(Machine machine, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1103) <= 0) return;
        int coin = SymbolId(machine, "Coin"), coins = grid.Count(x => x == coin);
        if (coins == 0) lock (Random) coins = Random.Next(machine.Fixed(1103) + 1);
        if (coins == 0) return;
        string type = machine.Fixed(1104).ToString();
        answer["ct"] = new JsonObject { [type] = coins };
        answer["ext_get"] = new JsonArray(new JsonArray(CollectToken, machine.Fixed(1104), coins));
    }

    /// <summary>The full collection: the coins' tokens kept by the account, the gold cash game of the level they reach.</summary>
    private static void FullCollection(Session session, Machine machine, long bet, JsonObject answer)
    {
        int type = machine.Fixed(1104);
        if (type <= 0 || answer["ct"]?[type.ToString()] is not JsonValue coins) return;
        var levels = Tables.Rows("#collect_" + type.ToString("D3") + "#collect");
        JsonArray picked = null;
        var collect = AccountMethods.Store.Update(session.Account, x =>
        {
            long tokens = x.CollectTokens[type] = x.CollectTokens.GetValueOrDefault(type) + (int)coins;
            int level = x.CollectLevels.GetValueOrDefault(type);
            var row = levels.FirstOrDefault(r => Tables.Long(r, 0) == level + 1);
            if (row == null || tokens < Tables.Long(row, 1)) return null;
            x.CollectTokens[type] = tokens - Tables.Long(row, 1);
            x.CollectLevels[type] = (level + 1) % levels.Count;
            picked = row;
            return new JsonObject
            {
                ["level"] = level,
                ["pay"] = new JsonArray(new JsonArray(CollectToken, type, -Tables.Long(row, 1))),
                ["c"] = CollectLevel(type, x.CollectLevels[type]),
            };
        });
        if (collect == null) return;
        var notes = new JsonObject();
        double win = 0;
        long mult;
        lock (Random)
        {
            for (int i = 0; i < Tables.Long(picked, 2); i++)
            {
                long note = bet * Random.Next(1, Math.Max(1, machine.Fixed(1105)) + 1);
                notes[i.ToString()] = note;
                win += note;
            }
            mult = (long)picked[3][Random.Next(picked[3].AsArray().Count)];
        }
        collect["notes"] = notes;
        collect["mult"] = mult;
        answer["collect"] = collect;
        AddWin(answer, win * mult);
    }

    private static void LittleMary(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer) => machine.LittleMary(state, grid, bet, answer);

    private partial class Machine
    {
        /// <summary>The total bet of a bet level: fixed 1 × the #level#level_bet row's bet rate (0 when no such level).</summary>
        public long TotalBet(int level) => (long)Math.Round(Number(Find(_prefix + "fixed", 1), 1) * Number(Find("#level#level_bet", level), 1));

        public void LittleMary(PlayState state, int[] grid, long bet, JsonObject answer)
        {
            var ring = Find(_prefix + "wheel_client", Fixed(1018) > 0 ? Fixed(1018) : 201)?[1] as JsonArray;
            int exit = SymbolId(this, "Exit");
            if (ring == null || Wild == 0) return;
            int lives = grid.All(x => x == Wild) ? Fixed(1004) : 0;
            if (Bonus != 0)
            {
                // the reels showing a Bonus (after the locked reels' re-spin): 3 to 5 of them give fixed 998 + count lives
                var shown = answer["bonus"]?["r"]?[1] is JsonArray again ? again.Select(x => (int)x).ToArray() : grid;
                int reels = Enumerable.Range(0, Reels).Count(reel => Enumerable.Range(0, Rows).Any(row => shown[row * Reels + reel] == Bonus));
                lives = reels >= 3 ? Fixed(998 + reels) : 0;
            }
            else if (lives == 0)
                foreach (var lineRow in Tables.Rows(_prefix + "line"))
                {
                    var cells = LineCells((int)Tables.Long(lineRow, 1));
                    if (cells == null) continue;
                    int left = cells.TakeWhile(c => grid[c] == Wild).Count(), right = cells.Reverse().TakeWhile(c => grid[c] == Wild).Count();
                    if (Math.Max(left, right) >= 3) lives += Fixed(998 + Math.Max(left, right));
                }
            if (lives <= 0) return;
            var pays = Tables.Rows(_prefix + "pay");
            var rounds = new JsonArray();
            double total = 0;
            while (lives > 0 && rounds.Count < Math.Max(1, Fixed(1005)))
            {
                var board = new int[4];
                int index;
                lock (Random)
                {
                    for (int reel = 0; reel < 4; reel++)
                    {
                        var strip = (JsonArray)Find(_prefix + "wheel_client", (Fixed(1017) > 0 ? Fixed(1017) : 100) + 1 + reel)[1];
                        board[reel] = (int)strip[Random.Next(strip.Count)];
                    }
                    index = Random.Next(ring.Count);
                }
                // a GM spin's symbols beyond its board light the rounds' blocks, each the ring's first block of that symbol
                if (state.Forced?.Count > 0)
                {
                    int at = ring.Select(x => (int)x).ToList().IndexOf(state.Forced[0]);
                    state.Forced.RemoveAt(0);
                    if (at >= 0) index = at;
                }
                int symbol = (int)ring[index];
                var round = new JsonObject { ["index"] = index, ["slot"] = new JsonArray(board.Select(x => (JsonNode)x).ToArray()) };
                var (count, paid) = LineWin(board, new[] { 0, 1, 2, 3 }, pays);
                double lineWin = count >= 3 ? Math.Round(bet * Pay(pays, paid, count) / 5) : 0;
                if (lineWin > 0) round["line"] = new JsonArray(new JsonArray(Enumerable.Range(0, count).Select(x => (JsonNode)x).ToArray()), lineWin);
                var same = Enumerable.Range(0, 4).Where(r => board[r] == symbol).ToList();
                double maryWin = (double)bet * MaryPay(symbol) * same.Count;
                if (symbol != BonusBlockSymbol && symbol != exit && maryWin > 0)
                    round["mary"] = new JsonArray(symbol, new JsonArray(new JsonArray(same.Select(x => (JsonNode)x).ToArray()), maryWin));
                else maryWin = 0;
                if (symbol == BonusBlockSymbol) maryWin = BonusBlock(ring, board, bet, exit, round);
                if (symbol == Fixed(1019)) maryWin = Nian(ring, board, bet, exit, round);
                // a bonus block whose extra rounds win nothing is passed over, its line too
                if (symbol == BonusBlockSymbol && maryWin == 0) { lineWin = 0; round.Remove("line"); }
                if (symbol == exit) lives--;
                total += lineWin + maryWin;
                rounds.Add(round);
            }
            if (answer["bonus"] is JsonObject bonus) bonus["m"] = rounds;
            else answer["bonus"] = new JsonObject { ["m"] = rounds };
            AddWin(answer, total);
        }

        /// <summary>The ring's block that lights fixed 1016 more: the Bonus symbol's (machine 13), else the wild's.</summary>
        private int BonusBlockSymbol => Bonus != 0 ? Bonus : Wild;

        private int MaryPay(int symbol) => Fixed(1800 + symbol) > 0 ? Fixed(1800 + symbol) : Fixed(1006);

        /// <summary>The bonus block's fixed 1016 extra rounds: each lights a block (not a bonus or Exit one, which close) and
        /// wins as a round's block on the round's roller: mary: [symbol, [[closed blocks], [[block, [reels], win] ...]]].</summary>
        private double BonusBlock(JsonArray ring, int[] board, long bet, int exit, JsonObject round)
        {
            var closed = Enumerable.Range(0, ring.Count).Where(i => (int)ring[i] == BonusBlockSymbol || (int)ring[i] == exit).ToList();
            var open = Enumerable.Range(0, ring.Count).Except(closed).ToList();
            var extras = new JsonArray();
            double win = 0;
            for (int k = 0; k < Fixed(1016) && open.Count > 0; k++)
            {
                int block;
                lock (Random) block = open[Random.Next(open.Count)];
                var same = Enumerable.Range(0, 4).Where(r => board[r] == (int)ring[block]).ToList();
                double money = (double)bet * MaryPay((int)ring[block]) * same.Count;
                extras.Add(money > 0 ? new JsonArray(block, new JsonArray(same.Select(x => (JsonNode)x).ToArray()), money) : new JsonArray(block));
                win += money;
            }
            round["mary"] = new JsonArray(BonusBlockSymbol, new JsonArray(new JsonArray(closed.Select(x => (JsonNode)x).ToArray()), extras));
            return win;
        }
    }

    /// <summary>Tokens on symbols (#slot_NNN#token row 1, at most fixed 2401 on a board), added to the account's tokens of the type.</summary>
    private static void SymbolTokens(Session session, Machine machine, int[] grid, JsonObject answer)
    {
        var row = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#token").FirstOrDefault(r => Tables.Long(r, 0) == 1);
        if (row == null || machine.Fixed(2401) <= 0 || row[2] is not JsonArray tokens || row[3] is not JsonArray symbols) return;
        var cells = Enumerable.Range(0, grid.Length).Where(i => symbols.Any(s => (int)s == grid[i])).ToList();
        var ct = new JsonObject();
        long total = 0;
        lock (Random)
            for (int n = Random.Next(1, machine.Fixed(2401) + 1); n > 0 && cells.Count > 0; n--)
            {
                int cell = cells[Random.Next(cells.Count)];
                cells.Remove(cell);
                string num = ((long)tokens[Random.Next(tokens.Count)]).ToString();
                if (ct[num] is not JsonArray at) ct[num] = at = new JsonArray();
                at.Add(cell);
                total += long.Parse(num);
            }
        if (total == 0) return;
        int type = (int)Tables.Long(row, 1);
        AccountMethods.Store.Update(session.Account, x => x.CollectTokens[type] = x.CollectTokens.GetValueOrDefault(type) + total);
        answer["ct"] = new JsonObject { [type.ToString()] = ct };
        if (answer["ext_get"] is not JsonArray ext) answer["ext_get"] = ext = new JsonArray();
        ext.Add(new JsonArray(CollectToken, type, total));
    }

    /// <summary>The tokens the picked free-spin symbol shows (free[2]), when the machine has a token row for the count.</summary>
    private static void TokenPick(Machine machine, JsonObject answer)
    {
        if (answer["free"] is not JsonArray free) return;
        var row = Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#token").FirstOrDefault(r => Tables.Long(r, 0) == 1001 + free[0].AsArray().Count - 3);
        if (row == null || row[2] is not JsonArray tokens || tokens.Count == 0) return;
        int pick;
        lock (Random) pick = Random.Next(tokens.Count);
        free.Add(new JsonArray(Tables.Long(row, 1), (long)tokens[pick]));
    }

    /// <summary>The phoenix free game's wild collection, JP levels and extra spins (fixed 2301), after a free spin's wins.</summary>
    private static void PhoenixCollect(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(2301) <= 0) return;
        var wilds = Positions(grid, machine.Wild);
        if (wilds.Count > 0) answer["wild"] = wilds;
        var levels = Positions(grid, machine.Bonus);
        if (machine.Bonus != 0 && machine.Fixed(2302) > 0 && levels.Count > 0)
            answer["bonus"] = new JsonArray(levels, levels.Count * machine.Fixed(2302));
        var more = Positions(grid, SymbolId(machine, "Free1"));
        if (machine.Fixed(2303) <= 0 || more.Count == 0) return;
        state.FreeSpins += more.Count;
        answer["free"] = new JsonArray(more, more.Count);
    }
}
