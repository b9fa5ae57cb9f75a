// Part of the game-server stand-in, run on this machine: serves src/Assets/_Web_/ over HTTP as the
// patch server the game downloads its files from (submit.txt, login_statusV2.txt, the tables ...),
// and the RPC port the game's CasinoConnector talks to (see RpcServer.cs, the method table below).
namespace GameServer;

public static class Program
{
    public static int HttpPort = 8080;
    public static int RpcPort = 9030;
    public static string DataFile = Path.Combine(AppContext.BaseDirectory, "accounts.json");

    /// <summary>The RPC methods: adding one is one line here; slotN.spin and slotN.fgspin are added for each machine of #slotset.</summary>
    public static readonly Dictionary<string, RpcHandler> Methods = new()
    {
        ["account.create"] = AccountMethods.Create,
        ["account.login"] = AccountMethods.Login,
        ["account.data"] = AccountMethods.Data,
        ["res.update"] = GameDataMethods.ResUpdate,
        ["profile.vip_timer"] = GameDataMethods.VipTimer,
        ["slot.data"] = GameDataMethods.SlotData,
        ["mail.list"] = GameDataMethods.MailList,
        ["wheel_award.data"] = GameDataMethods.WheelAward,
        ["online_award.data"] = GameDataMethods.OnlineAward,
        ["hour_award.data"] = GameDataMethods.HourAward,
        ["hour2_award.data"] = GameDataMethods.Hour2Award,
        ["marquee.list"] = GameDataMethods.MarqueeList,
        ["popularize.info"] = GameDataMethods.PopularizeInfo,
        ["popularize.data_page"] = GameDataMethods.PopularizeDataPage,
        ["mission.general_info"] = GameDataMethods.MissionGeneralInfo,
        ["ad.state"] = GameDataMethods.AdState,
        ["purchase.deal"] = GameDataMethods.PurchaseDeal,
        ["friend.fb"] = GameDataMethods.FriendFb,
        ["stamp.book"] = StampMethods.Book,
        ["mission.general_remain"] = GameDataMethods.MissionGeneralRemain,
        ["announcement.lobby"] = GameDataMethods.AnnouncementLobby,
        ["slot.gm"] = SlotMethods.Gm,
        ["slot.jp"] = SlotMethods.Jp,
        // bonus stamps and popularize
        ["stamp.collection"] = StampMethods.Collection,
        ["stamp.collection_reward"] = StampMethods.CollectionClaim,
        ["stamp.book_reward"] = StampMethods.BookClaim,
        // shop, deals and VIP
        ["purchase.list"] = ShopMethods.List,
        ["purchase.money"] = ShopMethods.MoneyList,
        ["purchase.package"] = ShopMethods.PackageList,
        ["purchase.receipt"] = ShopMethods.Receipt,
        ["ftue.iap"] = ShopMethods.FtueIap,
        // sign in, register and bind accounts; settings
        ["register.mail"] = RegisterMethods.Mail,
        ["register.mail_verify"] = RegisterMethods.MailVerify,
        ["register.mail_login"] = RegisterMethods.MailLogin,
        ["register.mail_login_verify"] = RegisterMethods.MailLoginVerify,
        ["register.phone"] = RegisterMethods.Phone,
        ["register.phone_verify"] = RegisterMethods.PhoneVerify,
        ["register.phone_resend"] = RegisterMethods.PhoneResend,
        ["register.phone_login"] = RegisterMethods.PhoneLogin,
        ["register.phone_login_verify"] = RegisterMethods.PhoneLoginVerify,
        ["register.phone_check"] = RegisterMethods.PhoneCheck,
        ["register.c_account"] = RegisterMethods.CustomAccount,
        ["register.c_account_login"] = RegisterMethods.CustomAccountLogin,
        ["account.ip_country"] = RegisterMethods.IpCountry,
        ["account.phone_country"] = RegisterMethods.PhoneCountry,
        ["sys.report"] = RegisterMethods.Report,
        // mail, announcements and the marquee (MailMethods.cs; mail.list, marquee.list, announcement.lobby above)
        ["mail.read"] = MailMethods.MailRead,
        ["mail.reward"] = MailMethods.MailReward,
        ["mail.del"] = MailMethods.MailDel,
        ["announcement.data"] = MailMethods.AnnouncementData,
        ["announcement.get"] = MailMethods.AnnouncementGet,
        ["announcement.bulletin"] = MailMethods.AnnouncementBulletin,
        // awards, out of coins (AwardMethods.cs)
        ["daily_award.data"] = AwardMethods.DailyData,
        ["daily_award.get"] = AwardMethods.DailyGet,
        ["wheel_award.get"] = AwardMethods.WheelGet,
        ["golden_wheel.data"] = AwardMethods.GoldenWheelData,
        ["online_award.get"] = AwardMethods.OnlineGet,
        ["hour_award.get"] = AwardMethods.HourGet,
        ["hour2_award.get"] = AwardMethods.Hour2Get,
        ["resurrect.check"] = AwardMethods.ResurrectCheck,
        ["resurrect.get"] = AwardMethods.ResurrectGet,
        ["announcement.nomoney"] = AwardMethods.NoMoney,
        // friends and the gift store (FriendMethods.cs, GiftStoreMethods.cs; friend.fb above)
        ["friend.data"] = FriendMethods.Data,
        ["friend.search"] = FriendMethods.Search,
        ["friend.add"] = FriendMethods.Add,
        ["friend.remove"] = FriendMethods.Remove,
        ["friend.check_data"] = FriendMethods.CheckData,
        ["friend.check_answer"] = FriendMethods.CheckAnswer,
        ["friend.fb_update"] = FriendMethods.FbUpdate,
        ["friend.fb_gift_get"] = FriendMethods.FbGiftGet,
        ["gift_store.data"] = GiftStoreMethods.Data,
        ["gift_store.list"] = GiftStoreMethods.List,
        ["gift_store.open"] = GiftStoreMethods.Open,
        ["gift_store.get"] = GiftStoreMethods.Get,
        ["gift_store.record"] = GiftStoreMethods.Record,
        // profile, rank, missions, achievements and win records (ProfileMethods)
        ["profile.info"] = ProfileMethods.Info,
        ["profile.name"] = ProfileMethods.Name,
        ["profile.fb_name"] = ProfileMethods.FbName,
        ["profile.flag"] = ProfileMethods.Flag,
        ["profile.msg"] = ProfileMethods.Msg,
        ["rank.money"] = ProfileMethods.RankMoney,
        ["rank.now_win"] = ProfileMethods.RankNowWin,
        ["rank.last_win"] = ProfileMethods.RankLastWin,
        ["rank.achievement"] = ProfileMethods.RankAchievement,
        ["mission.general_reward"] = ProfileMethods.DailyReward,
        ["mission.newbie_info"] = ProfileMethods.StarterInfo,
        ["mission.newbie_receive"] = ProfileMethods.StarterReceive,
        ["achievement.info"] = ProfileMethods.AchievementInfo,
        ["slot.win_record"] = ProfileMethods.WinRecord,
        ["ftue.set"] = ProfileMethods.FtueSet,
        // table games (roulette): table.ready, table.out, table.emoji and each game's <game>.* methods, see TableMethods.cs
        ["table.ready"] = TableMethods.Ready,
        ["table.out"] = TableMethods.Out,
        ["table.emoji"] = TableMethods.Emoji,
        ["roulette.info"] = TableMethods.Info("roulette"),
        ["roulette.result_history"] = TableMethods.ResultHistory("roulette"),
        ["roulette.bet"] = TableMethods.Bet("roulette"),
        ["roulette.rebet"] = TableMethods.ReBet("roulette"),
        ["roulette.cancel_bet"] = TableMethods.CancelBet("roulette"),
        ["roulette.cancel_all"] = TableMethods.CancelAll("roulette"),
        ["roulette.gm"] = TableMethods.Gm("roulette"),
        // the fish-shooting game (FishMethods.cs); its slot.out also ends the fish seat
        ["fish.bet"] = FishMethods.Bet,
        ["fish.fire"] = FishMethods.Fire,
        ["fish.atk"] = FishMethods.Atk,
        ["fish.weapon_type"] = FishMethods.WeaponType,
        ["fish.skill_check"] = FishMethods.SkillCheck,
        ["fish.skill_end"] = FishMethods.SkillEnd,
        ["slot.out"] = FishMethods.Out,
        // baccarat (3011) at the tables of TableMethods.cs, the game in BaccaratGame.cs
        ["baccarat.info"] = TableMethods.Info("baccarat"),
        ["baccarat.result_history"] = TableMethods.ResultHistory("baccarat"),
        ["baccarat.bet"] = TableMethods.Bet("baccarat"),
        ["baccarat.rebet"] = TableMethods.ReBet("baccarat"),
        ["baccarat.cancel"] = TableMethods.CancelAll("baccarat"),
        ["baccarat.gm"] = TableMethods.Gm("baccarat"),
        // sic bo (3001): its sicbo.* methods on TableMethods' round loop, see SicboGame.cs
        ["sicbo.info"] = TableMethods.Info("sicbo"),
        ["sicbo.result_history"] = TableMethods.ResultHistory("sicbo"),
        ["sicbo.bet"] = TableMethods.Bet("sicbo"),
        ["sicbo.rebet"] = TableMethods.ReBet("sicbo"),
        ["sicbo.cancel"] = TableMethods.CancelAll("sicbo"),
        ["sicbo.gm"] = TableMethods.Gm("sicbo"),
        // popularize (PopularizeMethods.cs; popularize.info and popularize.data_page above)
        ["popularize.data"] = PopularizeMethods.Data,
        ["popularize.counter"] = PopularizeMethods.Counter,
        ["popularize.input_code"] = PopularizeMethods.InputCode,
        ["popularize.get_point"] = PopularizeMethods.GetPoint,
        ["popularize.bonus_list"] = PopularizeMethods.BonusList,
        // slot machines 17 to 25: their own methods beyond slotN.spin / fgspin, see SlotFeatures17To25.cs
        ["slot18.rank"] = SlotMethods.Rank(18),
        // slot machines 47 to 51: the choice page's pick (SlotFeatures47To51.cs)
        ["slot.req"] = SlotMethods.Choose,
        // machine 54's collect page and collect game, the machine's data on entering (CollectMethods.cs)
        ["slot.in"] = SlotMethods.In,
        ["slot54.collect_unlock"] = SlotMethods.CollectUnlock(54),
        ["slot54.collect_spin"] = SlotMethods.CollectSpin(54),
    };

    static Program()
    {
        foreach (var row in Tables.Rows("#slotset"))
        {
            int id = (int)Tables.Long(row, 0);
            Methods["slot" + id + ".spin"] = SlotMethods.Spin(id);
            Methods["slot" + id + ".fgspin"] = SlotMethods.FreeSpin(id);
        }
    }

    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--http-port") HttpPort = int.Parse(args[i + 1]);
            else if (args[i] == "--rpc-port") RpcPort = int.Parse(args[i + 1]);
            else if (args[i] == "--data") DataFile = args[i + 1];
        }
        AccountMethods.Store = new Accounts(DataFile);
        var web = new PatchServer(FindWebFolder(), HttpPort);
        Tables.WebRoot = web.Root;
        var rpc = new RpcServer(RpcPort, Methods);
        web.Start();
        rpc.Start();
        Console.WriteLine($"patch server on http://127.0.0.1:{HttpPort}/ serving {web.Root}");
        Console.WriteLine($"rpc on 127.0.0.1:{RpcPort}, {Methods.Count} methods, {AccountMethods.Store.Count} accounts in {AccountMethods.Store.File}");
        Console.WriteLine("press Ctrl+C to stop");
        var quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
        quit.Wait();
        rpc.Stop();
        web.Stop();
    }

    /// <summary>The repository's src/Assets/_Web_/, found upward from the program's folder.</summary>
    public static string FindWebFolder()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string web = Path.Combine(dir.FullName, "src", "Assets", "_Web_");
            if (Directory.Exists(web)) return web;
        }
        throw new DirectoryNotFoundException("src/Assets/_Web_ not found above " + AppContext.BaseDirectory);
    }
}
