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
        ["slot.out"] = SlotMethods.Out,
        ["slot.jp"] = SlotMethods.Jp,
        // bonus stamps and popularize
        ["stamp.collection"] = StampMethods.Collection,
        ["stamp.collection_reward"] = StampMethods.CollectionClaim,
        ["stamp.book_reward"] = StampMethods.BookClaim,
        // mail, announcements and the marquee (MailMethods.cs; mail.list, marquee.list, announcement.lobby above)
        ["mail.read"] = MailMethods.MailRead,
        ["mail.reward"] = MailMethods.MailReward,
        ["mail.del"] = MailMethods.MailDel,
        ["announcement.data"] = MailMethods.AnnouncementData,
        ["announcement.get"] = MailMethods.AnnouncementGet,
        ["announcement.bulletin"] = MailMethods.AnnouncementBulletin,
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
