// Part of the game-server stand-in: the slot features of machines 17 to 25 beyond line, way and scatter wins and free
// spins, each reached from what the machine's tables hold (its symbol names, its feature tables), not from its number:
//   scan (symbols "SS" and "Scan_0".."Scan_9"): an SS on the board scans the reels from the left; each reel scanned shows
//     a scan symbol in its middle row, worth total bet × fixed (1005 + its number) / fixed 1, until the scan stops (the
//     rest under "0"): {conv: {"symbol id": [positions], "0": [positions]}, sm: money}
//   jackpot (fixed 1201, its c value when given: how many JackPot symbols win it): the jackpot of fixed 2001 (at bet rate 1) × total bet / fixed 1:
//     {jp: [[positions], 1, money]} (fixed 1202 = 1: {jp: money})
//   rank (slotN.rank {pay}): the biggest wins of the machine at that bet: [[aid, name, win] ...]
//   bird hunt (a #slot_NNN#free_money table): the free game runs until its bomb breaks or grows to 15; it starts with
//     fixed 1015~1018 birds A, B, C and bomb; each JackPot symbol of a free spin ({bomb: [positions]}) kills the next
//     group still there, paying its free_money money (by count) × total bet / fixed 1001; then, unless the game ends,
//     every group grows by one up to its limit.
//   coin pick (fixed 1501: how many reels from the left, each showing a Scatter or a Wild, one Scatter at least, start it):
//     coins are turned until three show one of the JPs of fixed 2001~2005; that JP (× total bet / fixed 1) is won:
//     {bonus: [[[positions], jp type, money], [the type of each coin turned]]} (fixed 1501's c value 1: under "b"); not on a board
//     whose scatters open the choice page (fixed 1801)
//   hat (fixed 1601 / 1602): the hat shown in the main / free game: {hat: id}
//   stars (fixed 1603: the most a free spin shows): cells of one symbol, not a Wild or Scatter, carry a star: {star: [positions]};
//     the free game collects them on a bar of 3 places for each multiplier row from fixed 1105 on: every 3 add its value to
//     the multiplier (1 at the start) of the free spins' line and scatter wins, this spin's own stars counted first
//   hold spin (symbol "HoldSS", fixed 1961~1963): each HoldSS of a main spin gets a value symbol (fixed 1963 + k, k drawn
//     by the weights of #ss_main row 1, worth fixed 1200 + k × total bet): {ho: [{"value symbol": ["position" ...]}]};
//     fixed 1962 of them start the hold spin ({hi: [fixed 1961]}) unless free spins came: each slotN.fgspin then draws
//     a main board, keeps the held SS, gives new ones values ({new: [positions]}, the rounds back to fixed 1961, else one
//     less); when the rounds run out or all cells hold one ({end: true}) all held values are won; the value symbols past
//     those of a fixed value (1200 + k) are the JPs of fixed 2001~ (× total bet / fixed 1); a value symbol a GM board shows is
//     held as it is. In free spins (fixed 1964) the big SS (reel 2's top cell, a value symbol past #ss_main's, worth fixed
//     1210 + k) covers fixed 1965 reels from reel 2: it is held with fixed 1964 SS or more outside it, which start the hold
//     spin there, the covered cells counting as held; without fixed 1965 (machine 49) a free spin's SS start it as a main
//     spin's do, played by the next slotN.fgspin rounds before the free spins go on
//   mini games (fixed 1951: how many "BonusA" or "BonusB" symbols start one, 1952: its free spins): game 1 (BonusA) or 2
//     (BonusB) by the symbol shown; when just fixed 1951 show, the other one on reel 1 decides: {free: [[positions], spins, game]};
//     a free spin showing fixed 1954 "SC" or more gives fixed 1953 re-spins ({respin: [[positions], n]}), played by slotN.fgspin
//     while pending: their wins come as "scatter" entries, fixed 1954 SC again add fixed 1953 more ({free: [[positions], n]});
//     in game 2 the re-spins collect their SC (those of a spin showing fixed 1211 or more): fixed 1211~1213 collected reach
//     levels 1~3, and the last re-spin pays fixed 1221 + ... + fixed (1220 + level) × total bet ({cm: money})
//   multiplier wilds (fixed 1230: the first symbol id, its c value the last): each pays as a Wild and multiplies the line
//     wins it makes by its id less the first one's, plus one (machine 18: Wild_B 15 × 1, Wild_2X 16 × 2 ... Wild_5X 19 × 5)
//   free spin symbols (fixed 1240: the first symbol id, its c value the last): fixed 1001 of them, any mixed, start the
//     free spins as scatters do (machine 18's FS_1~3)
//   wild reels (fixed 1232: the symbol, its c value the wild shown): each reel of a free spin showing that symbol turns all
//     wild, its wins counted so; the board keeps what was drawn: {conv: {"shown wild": [reels from 0]}} (machine 21's Wild_F)
//   poke hats (fixed 1091: how many "BIG" symbols start it): fixed 1093 pokes into hats hiding fixed 1301 money, 1302 multiplier
//     and 1303 poke hats (20 in all); a money hat holds total bet × fixed 1304 (b value ~ c value), won × the poke's number ×
//     (int)(fixed 1306 ^ the multiplier hats poked before); a poke hat gives 3 pokes more (the client's ResultType.POKE):
//     {big: [[positions], [[type: 0 money, 1 multiplier, 2 poke; money] ...]]}
//   combination (fixed 1320: the first symbol id, its c value the last): one of each of them on the board wins total bet ×
//     fixed 1321 (machine 17's SA~SE), in free spins too: {combin: [[positions], money]}
//   hat roller (fixed 1090: how many "BONUS" symbols start it): fixed 1092 spins of a board of fixed 9003 rows drawn from the
//     wheels 2001~ (0: no hat); a money hat (MONEY_k) stays where it lands and is won at the end: total bet × fixed (1200 + k):
//     {bonus: [[positions], [{"symbol id": [positions landed this spin]} ...]]}
using System.Text.Json.Nodes;

namespace GameServer;

public static partial class SlotMethods
{
    private partial class PlayState
    {
        /// <summary>Bird hunt: birds A, B, C and the bomb.</summary>
        public int[] Birds;
        /// <summary>Hold spin: the value symbol held at each position (null: none under way), the rounds left, its bet.</summary>
        public Dictionary<int, int> Held;
        /// <summary>Hold spin of the free spins: the cells under the big SS.</summary>
        public HashSet<int> Covered = new();
        public int HoldRounds;
        public long HeldBet;

        /// <summary>Mini games: the re-spins still to play.</summary>
        public int MiniReSpins;
    }

    /// <summary>After a main game spin's wins and free spins: the machine's own features.</summary>
    private static void MainFeatures(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        WildMultiplier(machine, state, grid, answer, false);
        Unlucky(machine, grid, bet, answer);
        Scan(machine, grid, bet, answer);
        Jackpot(machine, grid, bet, answer);
        Combination(machine, grid, bet, answer);
        FullBoard(machine, grid, bet, answer);
        Roulette(machine, state, grid, bet, answer);
        Coins(machine, grid, answer);
        CoinPick(machine, grid, bet, answer);
        Bowl(machine, state, grid, bet, answer);
        HoldSpin(machine, state, grid, bet, answer);
        if (machine.Fixed(1601) > 0) answer["hat"] = machine.Fixed(1601);
        PokeHats(machine, grid, bet, answer);
        HatRoller(machine, grid, bet, answer);
        BeadGame(machine, state, grid, bet, false, answer);
        LockedReSpin(machine, grid, answer);
        JpReSpin(machine, state, grid, bet, false, answer);
        LittleMary(machine, state, grid, bet, answer);
        HeldSpin(machine, state, grid, bet, answer);
        Choice(machine, state, grid, bet, answer);
        HoldAndSpin(machine, grid, bet, answer);
        TypedJackpot(machine, grid, bet, answer);
        MiniGame(machine, state, grid, bet, answer);
        TokenPick(machine, answer);
        GoldReels(machine, state, grid, bet, true, answer);
        BonusMultiplier(machine, grid, answer);
        LockWilds(machine, state, grid, answer);
        if (answer["free"] != null && BirdMoney(machine) != null)
        {
            state.FreeSpins = int.MaxValue;
            state.Birds = new int[4];
            for (int i = 0; i < 4; i++) state.Birds[i] = machine.Fixed(1015 + i);
        }
    }

    /// <summary>After a free spin's wins: the machine's own features.</summary>
    private static void FreeFeatures(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (state.Birds != null) BirdHunt(machine, state, grid, answer);
        JpReSpin(machine, state, grid, state.FreeBet, true, answer);
        if (machine.Fixed(1602) > 0) answer["hat"] = machine.Fixed(1602);
        Stars(machine, state, grid, answer);
        Combination(machine, grid, state.FreeBet, answer);
        BeadGame(machine, state, grid, state.FreeBet, true, answer);
        WildMultiplier(machine, state, grid, answer);
        ChoiceAgain(machine, state, grid, answer);
        Bowl(machine, state, grid, state.FreeBet, answer);
        MoreFreeSpins(machine, state, grid, answer);
        HoldAndSpin(machine, grid, state.FreeBet, answer);
        DragonSpin(machine, state, grid, answer);
        MiniGameSpin(machine, state, grid, answer);
        GoldReels(machine, state, grid, state.FreeBet, false, answer);
        FreeHeldSpin(machine, state, grid, answer);
        HoldSpin(machine, state, grid, state.FreeBet, answer, true);
        PhoenixCollect(machine, state, grid, answer);
    }

    private static void MiniGame(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        int need = machine.Fixed(1951), a = SymbolId(machine, "BonusA"), b = SymbolId(machine, "BonusB");
        if (need <= 0 || a == 0 || b == 0) return;
        int countA = grid.Count(x => x == a), countB = grid.Count(x => x == b);
        Func<int, bool> onReelOne = symbol => Enumerable.Range(0, machine.Rows).Any(row => grid[row * machine.Reels] == symbol);
        int game;
        if (countA >= need) game = countA == need && onReelOne(b) ? 2 : 1;
        else if (countB >= need) game = countB == need && onReelOne(a) ? 1 : 2;
        else return;
        var at = Positions(grid, a);
        foreach (var i in Positions(grid, b)) at.Add(i.DeepClone());
        state.FreeSpins = machine.Fixed(1952);
        state.FreeTimes = 0;
        state.FreeBet = bet;
        state.FreeType = game;
        state.MiniReSpins = 0;
        answer["free"] = new JsonArray(at, state.FreeSpins, game);
    }

    private static void MiniGameSpin(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        int sc = SymbolId(machine, "SC"), need = machine.Fixed(1954), times = machine.Fixed(1953);
        if (machine.Fixed(1951) <= 0 || sc == 0 || need <= 0 || times <= 0) return;
        var at = Positions(grid, sc);
        bool reSpin = state.MiniReSpins > 0;
        if (!reSpin)
        {
            if (at.Count < need) return;
            state.Collected = 0;
            state.MiniReSpins = state.ReSpins = times;
            answer["respin"] = new JsonArray(at, times);
            return;
        }
        state.MiniReSpins--;
        if (answer["way"] is JsonArray ways)
        {
            answer.Remove("way");
            var wins = answer["scatter"] as JsonArray ?? new JsonArray();
            foreach (var way in ways) wins.Add(way.DeepClone());
            answer["scatter"] = wins;
        }
        if (state.FreeType == 2 && at.Count >= machine.Fixed(1211)) state.Collected += at.Count;
        if (at.Count >= need)
        {
            state.MiniReSpins += times;
            state.ReSpins += times;
            answer["free"] = new JsonArray(at, times);
        }
        if (state.MiniReSpins > 0 || state.FreeType != 2) return;
        double money = 0;
        for (int level = 1; level <= 3 && machine.Fixed(1210 + level) > 0 && state.Collected >= machine.Fixed(1210 + level); level++)
            money += machine.Fixed(1220 + level) * (double)state.FreeBet;
        if (money <= 0) return;
        answer["cm"] = (long)money;
        AddWin(answer, money);
    }

    private static void Scan(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int ss = SymbolId(machine, "SS");
        if (ss == 0 || SymbolId(machine, "Scan_1") == 0 || !grid.Contains(ss)) return;
        var conv = new JsonObject();
        double money = 0;
        bool stopped = false;
        for (int reel = 0; reel < machine.Reels; reel++)
        {
            int number;
            lock (Random)
            {
                if (reel > 0 && Random.Next(4) == 0) stopped = true;
                number = Random.Next(1, 10);
            }
            int cell = machine.Reels * (machine.Rows / 2) + reel;
            string key = stopped ? "0" : SymbolId(machine, "Scan_" + number).ToString();
            if (!(conv[key] is JsonArray at)) conv[key] = at = new JsonArray();
            at.Add(cell);
            if (!stopped) money += Math.Round(bet * (double)machine.Fixed(1005 + number) / Math.Max(1, machine.Fixed(1)));
        }
        answer["conv"] = conv;
        answer["sm"] = (long)money;
        AddWin(answer, money);
    }

    private static void Jackpot(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        // its c value when given (machine 17: the b value is MONEY_1's, see the hat roller)
        int count = machine.FixedC(1201) > 0 ? machine.FixedC(1201) : machine.Fixed(1201);
        if (count <= 0 || machine.JackPot == 0 || grid.Count(x => x == machine.JackPot) < count) return;
        double money = Math.Round((double)machine.Fixed(2001) * bet / Math.Max(1, machine.Fixed(1)));
        // fixed 1202 = 1: the machine reads the money alone ({jp: money})
        answer["jp"] = machine.Fixed(1202) == 1 ? JsonValue.Create((long)money) : new JsonArray(Positions(grid, machine.JackPot), 1, (long)money);
        AddWin(answer, money);
    }

    private static void Combination(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int first = machine.Fixed(1320), last = machine.FixedC(1320);
        if (first <= 0) return;
        var at = new JsonArray();
        for (int symbol = first; symbol <= last; symbol++)
        {
            int cell = Array.IndexOf(grid, symbol);
            if (cell < 0) return;
            at.Add(cell);
        }
        double money = (double)bet * machine.Fixed(1321);
        answer["combin"] = new JsonArray(at, (long)money);
        AddWin(answer, money);
    }

    private static void CoinPick(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int reels = machine.Fixed(1501);
        if (reels <= 0) return;
        var at = new JsonArray();
        for (int reel = 0; reel < reels; reel++)
        {
            int before = at.Count;
            for (int row = 0; row < machine.Rows; row++)
            {
                int cell = row * machine.Reels + reel;
                if (grid[cell] == machine.Scatter || grid[cell] == machine.Wild) at.Add(cell);
            }
            if (at.Count == before) return;
        }
        if (!at.Any(x => grid[(int)x] == machine.Scatter)) return;
        if (machine.Fixed(1801) > 0 && grid.Count(x => x == machine.Scatter) >= machine.Fixed(1801)) return;
        var turned = CoinTurns(machine, bet, out int won, out double money);
        if (turned == null) return;
        answer[machine.FixedC(1501) == 1 ? "b" : "bonus"] = new JsonArray(new JsonArray(at, won, (long)money), turned);
        AddWin(answer, money);
    }

    /// <summary>The coins of a coin pick turned one by one, each a JP type of fixed 2001~2005, until three show one: that JP
    /// is won, fixed 2000 + type × bet / fixed 1 (null when the machine has no JP).</summary>
    private static JsonArray CoinTurns(Machine machine, long bet, out int won, out double money)
    {
        won = 0;
        money = 0;
        var types = Enumerable.Range(1, 5).Where(t => machine.Fixed(2000 + t) > 0).ToList();
        if (types.Count == 0) return null;
        var shown = new Dictionary<int, int>();
        var turned = new JsonArray();
        while (true)
        {
            lock (Random) won = types[Random.Next(types.Count)];
            shown[won] = shown.GetValueOrDefault(won) + 1;
            turned.Add(won);
            if (shown[won] == 3) break;
        }
        money = Math.Round((double)machine.Fixed(2000 + won) * bet / Math.Max(1, machine.Fixed(1)));
        return turned;
    }

    private static void Stars(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        if (machine.Fixed(1603) <= 0) return;
        int cell;
        lock (Random) cell = Random.Next(grid.Length);
        int symbol = grid[cell];
        if (symbol != machine.Wild && symbol != machine.Scatter && symbol != machine.JackPot)
        {
            var stars = Positions(grid, symbol).Take(machine.Fixed(1603)).Select(x => x.DeepClone()).ToArray();
            answer["star"] = new JsonArray(stars);
            int bars = 0;
            while (machine.Fixed(1105 + bars) > 0) bars++;
            state.Collected = Math.Min(3 * bars, state.Collected + stars.Length);
        }
        double times = 1;
        for (int k = 1; k <= state.Collected / 3; k++) times += machine.Fixed(1104 + k);
        if (times <= 1) return;
        foreach (var line in answer["line"]?.AsArray() ?? new JsonArray()) line[2] = Math.Round((double)line[2] * times);
        foreach (var scatter in answer["scatter"]?.AsArray() ?? new JsonArray()) scatter[1] = Math.Round((double)scatter[1] * times);
        if (answer["get"] is JsonArray get && get.Count > 0) get[0][2] = (long)Math.Round((long)get[0][2] * times);
    }

    private static void HeldSpin(Machine machine, PlayState state, int[] grid, long bet, JsonObject answer)
    {
        state.Held = null;
        int ss = SymbolId(machine, "HoldSS");
        if (ss == 0 || machine.Fixed(1962) <= 0) return;
        var held = new Dictionary<int, int>();
        for (int i = 0; i < grid.Length; i++)
        {
            if (grid[i] == ss) held[i] = HoldValue(machine);
            else if (IsHoldValue(machine, grid[i], false)) held[i] = grid[i];
        }
        if (held.Count == 0) return;
        answer["ho"] = new JsonArray(HoldPositions(held, held.Keys));
        if (held.Count < machine.Fixed(1962) || answer["free"] != null) return;
        state.Held = held;
        state.Covered = new HashSet<int>();
        state.HoldRounds = machine.Fixed(1961);
        state.HeldBet = bet;
        answer["hi"] = new JsonArray(machine.Fixed(1961));
    }

    /// <summary>A round of the hold spin under way (slotN.fgspin): {slot, ho, new, end, get}.</summary>
    private static JsonNode HoldSpinRound(Session session, Machine machine, PlayState state)
    {
        int ss = SymbolId(machine, "HoldSS");
        var grid = machine.Draw(0, TakeForced(state, machine.Rows * machine.Reels));
        var fresh = new List<int>();
        for (int i = 0; i < grid.Length; i++)
        {
            if (state.Covered.Contains(i)) grid[i] = 0;
            else if (!state.Held.ContainsKey(i) && grid[i] == ss)
            {
                state.Held[i] = HoldValue(machine);
                fresh.Add(i);
            }
            if (state.Held.ContainsKey(i)) grid[i] = state.Held[i];
        }
        var answer = new JsonObject
        {
            ["slot"] = new JsonArray(grid.Select(x => (JsonNode)x).ToArray()),
            ["ho"] = new JsonArray(HoldPositions(state.Held, state.Held.Keys)),
            ["new"] = new JsonArray(fresh.Select(x => (JsonNode)x).ToArray()),
            ["get"] = new JsonArray(),
        };
        state.HoldRounds = fresh.Count > 0 ? machine.Fixed(1961) : state.HoldRounds - 1;
        if (state.HoldRounds <= 0 || state.Held.Count + state.Covered.Count == grid.Length)
        {
            double money = state.Held.Values.Sum(v => HoldWorth(machine, v, state.HeldBet));
            answer["end"] = true;
            AddWin(answer, Math.Round(money));
            state.Held = null;
        }
        return Pay(session, answer, 0);
    }

    /// <summary>A free spin's hold spin (fixed 1964): the big SS and the SS outside it; fixed 1964 of those start it.</summary>
    private static void FreeHeldSpin(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        int ss = SymbolId(machine, "HoldSS");
        if (ss == 0 || machine.Fixed(1964) <= 0 || state.Held != null) return;
        // no big SS (machine 49): a free spin's SS are held as a main spin's, at the free spins' bet
        if (machine.Fixed(1965) <= 0)
        {
            HeldSpin(machine, state, grid, state.FreeBet, answer);
            return;
        }
        var covered = new HashSet<int>();
        for (int row = 0; row < machine.Rows; row++)
            for (int reel = 1; reel <= machine.Fixed(1965) && reel < machine.Reels; reel++) covered.Add(row * machine.Reels + reel);
        var held = new Dictionary<int, int>();
        for (int i = 0; i < grid.Length; i++)
        {
            if (covered.Contains(i)) continue;
            if (grid[i] == ss) held[i] = HoldValue(machine);
            else if (IsHoldValue(machine, grid[i], false)) held[i] = grid[i];
        }
        int outside = held.Count;
        if (IsHoldValue(machine, grid[1], true))
        {
            held[1] = grid[1];
            covered.Remove(1);
        }
        if (held.Count == 0) return;
        answer["ho"] = new JsonArray(HoldPositions(held, held.Keys));
        if (outside < machine.Fixed(1964) || !held.ContainsKey(1) || answer["free"] != null) return;
        state.Held = held;
        state.Covered = covered;
        state.HoldRounds = machine.Fixed(1961);
        state.HeldBet = state.FreeBet;
        answer["hi"] = new JsonArray(machine.Fixed(1961));
    }

    /// <summary>#ss_main row 1's weights: one for each value symbol of the main game (fixed 1963 + k).</summary>
    private static JsonArray HoldWeights(Machine machine) =>
        Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#ss_main").FirstOrDefault(r => Tables.Long(r, 0) == 1)?[1] as JsonArray ?? new JsonArray();

    /// <summary>Whether a symbol is a value symbol of the main game (big: of the free game's big SS, the next as many).</summary>
    private static bool IsHoldValue(Machine machine, int symbol, bool big)
    {
        int k = symbol - machine.Fixed(1963), count = HoldWeights(machine).Count;
        return machine.Fixed(1963) > 0 && (big ? k >= count && k < 2 * count : k >= 0 && k < count);
    }

    /// <summary>A value symbol's worth: fixed 1200 + k (the big SS's 1210 + k) × total bet; past those, JP 1, 2 ... of fixed
    /// 2001~ × total bet / fixed 1.</summary>
    private static double HoldWorth(Machine machine, int symbol, long bet)
    {
        int k = symbol - machine.Fixed(1963), count = HoldWeights(machine).Count, at = k >= count ? 1210 : 1200;
        k %= count;
        int values = 0;
        while (machine.Fixed(at + values) > 0) values++;
        if (k < values) return (double)machine.Fixed(at + k) * bet;
        return Math.Round((double)machine.Fixed(2001 + k - values) * bet / Math.Max(1, machine.Fixed(1)));
    }

    /// <summary>A held SS's value symbol: fixed 1963 + k, k drawn by the weights of #ss_main row 1.</summary>
    private static int HoldValue(Machine machine)
    {
        var weights = HoldWeights(machine);
        int k = 0;
        if (weights.Count > 0)
        {
            int pick;
            lock (Random) pick = Random.Next((int)weights.Sum(w => (long)w));
            while (pick >= (long)weights[k]) pick -= (int)(long)weights[k++];
        }
        return machine.Fixed(1963) + k;
    }

    /// <summary>{"value symbol": ["position" ...]} of the held SS.</summary>
    private static JsonObject HoldPositions(Dictionary<int, int> held, IEnumerable<int> at)
    {
        var ho = new JsonObject();
        foreach (var i in at.OrderBy(x => x))
        {
            string key = held[i].ToString();
            if (!(ho[key] is JsonArray list)) ho[key] = list = new JsonArray();
            list.Add(i.ToString());
        }
        return ho;
    }

    /// <summary>slotN.rank {pay} → [[aid, name, win] ...]: the biggest wins kept of machine N at that total bet.</summary>
    public static RpcHandler Rank(int slotId) => (session, data) =>
    {
        session.Need();
        long bet = (long)((double?)data?["pay"] ?? 0);
        var list = new JsonArray();
        var wins = AccountMethods.Store.All().SelectMany(a => (a.Play?.Wins ?? new()).Where(w => w.Slot == slotId && w.Bet == bet).Select(w => (a, w)));
        foreach (var (a, w) in wins.OrderByDescending(x => x.w.Win).Take(ProfileMethods.ListSize))
            list.Add(new JsonArray(a.Aid, a.Nickname, w.Win));
        return list;
    };

    private static void BirdHunt(Machine machine, PlayState state, int[] grid, JsonObject answer)
    {
        var bombs = Positions(grid, machine.JackPot);
        if (bombs.Count == 0) return;
        answer["bomb"] = bombs;
        var table = BirdMoney(machine);
        int kills = bombs.Count;
        double money = 0;
        for (int i = 0; i < 4 && kills > 0; i++)
        {
            if (state.Birds[i] == 0) continue;
            kills--;
            var moneys = (JsonArray)table[2 + 2 * i];
            money += Tables.Long(moneys, state.Birds[i]) * ((double)state.FreeBet / Math.Max(1, machine.Fixed(1001)));
            state.Birds[i] = 0;
        }
        AddWin(answer, Math.Round(money));
        if (state.Birds[3] == 15 || state.Birds[3] == 0)
        {
            state.FreeSpins = 0;
            state.Birds = null;
            return;
        }
        for (int i = 0; i < 4; i++) state.Birds[i] = Math.Min(state.Birds[i] + 1, (int)Tables.Long(table, 1 + 2 * i));
    }

    /// <summary>Row 1 of the machine's #free_money table (limit, money by count: birds A, B, C, bomb), or null.</summary>
    private static JsonArray BirdMoney(Machine machine) =>
        Tables.Rows("#slot_" + machine.Id.ToString("D3") + "#free_money").FirstOrDefault(r => Tables.Long(r, 0) == 1);

    /// <summary>The id of the symbol of that name in the machine's #symbol table (0 when none).</summary>
    private static int SymbolId(Machine machine, string name)
    {
        string table = "#slot_" + machine.Id.ToString("D3") + "#symbol";
        int at = Tables.Column(table, "str_name");
        if (at < 0) at = 3;
        foreach (var row in Tables.Rows(table))
            if (row.Count > at && (string)row[at] == name) return (int)Tables.Long(row, 0);
        return 0;
    }

    /// <summary>Adds money to the answer's win ("get").</summary>
    private static void AddWin(JsonObject answer, double money)
    {
        if (money <= 0) return;
        long win = answer["get"] is JsonArray get && get.Count > 0 ? (long)get[0][2] : 0;
        answer["get"] = new JsonArray(new JsonArray(Money, 0, win + (long)money));
    }

    private static void PokeHats(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int big = SymbolId(machine, "BIG");
        if (machine.Fixed(1091) <= 0 || big == 0 || grid.Count(x => x == big) < machine.Fixed(1091)) return;
        // the hats by type (0 money, 1 multiplier, 2 poke), drawn one by one without putting back
        var hats = new List<int>();
        for (int type = 0; type < 3; type++) hats.AddRange(Enumerable.Repeat(type, machine.Fixed(1301 + type)));
        int pokes = machine.Fixed(1093), multipliers = 0;
        var poked = new JsonArray();
        double total = 0;
        for (int n = 1; n <= pokes && hats.Count > 0; n++)
        {
            int at;
            lock (Random) at = Random.Next(hats.Count);
            int type = hats[at];
            hats.RemoveAt(at);
            long money = 0;
            if (type == 0)
            {
                lock (Random) money = bet * Random.Next(machine.Fixed(1304), Math.Max(machine.Fixed(1304), machine.FixedC(1304)) + 1);
                total += (double)money * n * (multipliers == 0 ? 1 : (int)Math.Pow(machine.FixedB(1306), multipliers));
            }
            else if (type == 1) multipliers++;
            else pokes += 3;
            poked.Add(new JsonArray(type, money));
        }
        answer["big"] = new JsonArray(Positions(grid, big), poked);
        AddWin(answer, total);
    }

    private static void HatRoller(Machine machine, int[] grid, long bet, JsonObject answer)
    {
        int symbol = SymbolId(machine, "BONUS");
        if (machine.Fixed(1090) <= 0 || symbol == 0 || grid.Count(x => x == symbol) < machine.Fixed(1090)) return;
        var board = new Machine(machine.Id, true);
        var held = new int[board.Rows * board.Reels];
        var spins = new JsonArray();
        for (int spin = 0; spin < machine.Fixed(1092); spin++)
        {
            var drawn = board.Draw(2000, new List<int>());
            var landed = new JsonObject();
            for (int at = 0; at < held.Length; at++)
            {
                if (held[at] != 0 || drawn[at] == 0) continue;
                held[at] = drawn[at];
                string key = drawn[at].ToString();
                if (!(landed[key] is JsonArray cells)) landed[key] = cells = new JsonArray();
                cells.Add(at);
            }
            spins.Add(landed);
        }
        answer["bonus"] = new JsonArray(Positions(grid, symbol), spins);
        AddWin(answer, held.Where(x => x != 0).Sum(x => bet * machine.FixedB(1183 + x)));
    }

    private partial class Machine
    {
        /// <summary>#slot_NNN#fixed b_value of a row as it is (a fraction too).</summary>
        public double FixedB(int id) => Number(Find(_prefix + "fixed", id), 1);

        /// <summary>Multiplier wilds: the board with each of them turned into the Wild, its multiplier noted by position.</summary>
        private int[] MultiplierWilds(int[] grid, Dictionary<int, int> multipliers)
        {
            int first = Fixed(1230), last = (int)Number(Find(_prefix + "fixed", 1230), 3);
            if (first <= 0 && WildTimes.Count == 0) return grid;
            var board = (int[])grid.Clone();
            for (int i = 0; i < board.Length; i++)
            {
                // wilds named WildN (fixed 1750, machine 37) multiply by N
                if (WildTimes.TryGetValue(board[i], out int times)) multipliers[i] = times;
                else if (first > 0 && board[i] >= first && board[i] <= last) multipliers[i] = board[i] - first + 1;
                else continue;
                board[i] = Wild;
            }
            return board;
        }

        /// <summary>Whether a symbol starts free spins: the Scatter, or one of the free spin symbols of fixed 1240 (the first id,
        /// its c value the last: machine 18's FS_1~3), counted together.</summary>
        public bool StartsFree(int symbol) =>
            Fixed(1240) > 0 ? symbol >= Fixed(1240) && symbol <= (int)Number(Find(_prefix + "fixed", 1240), 3) : symbol == Scatter;

        /// <summary>The positions of the symbols that start free spins.</summary>
        public JsonArray FreePositions(int[] grid)
        {
            var list = new JsonArray();
            for (int i = 0; i < grid.Length; i++) if (StartsFree(grid[i])) list.Add(i);
            return list;
        }

        /// <summary>Wild reels: each reel of the board showing fixed 1232 turns all Wild in the turned board, noted under its c value.</summary>
        public void WildReels(int[] grid, int[] turned, JsonObject converted)
        {
            if (Fixed(1232) <= 0) return;
            var reels = new JsonArray();
            for (int reel = 0; reel < Reels; reel++)
            {
                bool shows = false;
                for (int row = 0; row < Rows; row++) shows |= grid[row * Reels + reel] == Fixed(1232);
                if (!shows) continue;
                reels.Add(reel);
                for (int row = 0; row < Rows; row++) turned[row * Reels + reel] = Wild;
            }
            if (reels.Count > 0) converted[((int)Number(Find(_prefix + "fixed", 1232), 3)).ToString()] = reels;
        }
    }
}
