// Part of the game-server stand-in: the accounts (coins, level ...), kept in a JSON file.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer;

public class Account
{
    public int Aid { get; set; }
    public string Name { get; set; }
    /// <summary>Kept plain: the client sends md5(md5(pw) + salt), see PasswordHash.</summary>
    public string Password { get; set; }
    public string Uuid { get; set; }
    public int Device { get; set; }
    public string Nickname { get; set; }
    public string Message { get; set; } = "";
    public string Flag { get; set; } = "CASINO";
    public string Country { get; set; } = "TW";
    public long Coins { get; set; }
    public int Level { get; set; } = 1;
    public long Exp { get; set; }
    public int VipPoint { get; set; }
    public DateTime Created { get; set; }
    public DateTime LastLogin { get; set; }
    public int LoginDays { get; set; }
    /// <summary>Bonus stamps held (stamp id → count), the ones seen in their collection, the collections and books claimed.</summary>
    public Dictionary<int, long> Stamps { get; set; } = new();
    public List<int> StampsSeen { get; set; } = new();
    public List<int> StampCollectionsClaimed { get; set; } = new();
    public List<int> StampBooksClaimed { get; set; } = new();
    /// <summary>Collect tokens held (token type → count) and each type's collect page cells (CollectMethods.cs), the types whose double waits.</summary>
    public Dictionary<int, long> CollectTokens { get; set; } = new();
    public Dictionary<int, List<List<long>>> CollectPages { get; set; } = new();
    public List<int> CollectDoubles { get; set; } = new();
    /// <summary>The full collection (a collect table of levels, machine 55): token type → the level its tokens fill (0 on).</summary>
    public Dictionary<int, int> CollectLevels { get; set; } = new();
    /// <summary>The shop: when the running deal ends; the billing orders already delivered.</summary>
    public DateTime DealEnd { get; set; }
    public List<string> Orders { get; set; } = new();
    /// <summary>Bound by register.*: the mail, the phone (+country code and number), the custom account and its password as the client hashes it.</summary>
    public string Mail { get; set; }
    public string Phone { get; set; }
    public string CustomAccount { get; set; }
    public string CustomPassword { get; set; }
    /// <summary>The account's mails (MailMethods).</summary>
    public List<Mail> Mails { get; set; } = new();
    /// <summary>The news file as last delivered to the account: its announcements and marquee lines (News).</summary>
    public System.Text.Json.Nodes.JsonObject News { get; set; }
    // awards (AwardMethods): when each was last taken, the daily award's run of days, the start of the online count
    public DateTime DailyAwardTime { get; set; }
    public int DailyAwardDays { get; set; }
    public DateTime WheelAwardTime { get; set; }
    public DateTime OnlineAwardTime { get; set; }
    public DateTime HourAwardTime { get; set; }
    public DateTime ResurrectTime { get; set; }
    /// <summary>The aids this account added as friends, and the aids that added it and wait for its answer (friend.*).</summary>
    public List<int> Friends { get; set; } = new();
    public List<int> FriendChecks { get; set; } = new();
    /// <summary>The gift store exchanges (gift_store.*).</summary>
    public List<GiftRecord> GiftRecords { get; set; } = new();
    public bool Renamed { get; set; }
    /// <summary>What the account's spins gave: records, missions (ProfileMethods).</summary>
    public PlayRecord Play { get; set; }
    /// <summary>Popularize (PopularizeMethods): the inviter whose code it entered (0: none) and when; the points it earned its
    /// inviter not yet taken, all it earned, the last day counted; the points this account took from its members.</summary>
    public int Inviter { get; set; }
    public DateTime InvitedAt { get; set; }
    public int PopularizePoint { get; set; }
    public int PopularizeAccumulate { get; set; }
    public DateTime PopularizeDay { get; set; }
    public List<PopularizeBonus> PopularizeBonuses { get; set; } = new();
}

/// <summary>All accounts, loaded from and saved to one JSON file; thread-safe.</summary>
public class Accounts
{
    public const long StartCoins = 100000;
    /// <summary>As LoginData.GetMd5Password salts it.</summary>
    public const string PasswordSalt = "PASSWORD_SALT_PLACEHOLDER";

    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };
    private readonly object _lock = new();
    private readonly List<Account> _list;
    public string File { get; }

    public Accounts(string file)
    {
        File = Path.GetFullPath(file);
        _list = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<List<Account>>(System.IO.File.ReadAllText(File)) ?? new() : new();
    }

    public int Count { get { lock (_lock) return _list.Count; } }

    /// <summary>A copy of the list of accounts.</summary>
    public List<Account> All()
    {
        lock (_lock) return new List<Account>(_list);
    }

    public Account Find(string name)
    {
        lock (_lock) return _list.Find(a => a.Name == name);
    }

    /// <summary>The first account that matches, or null.</summary>
    public Account Find(Predicate<Account> match)
    {
        lock (_lock) return _list.Find(match);
    }

    /// <summary>The accounts that match, at this moment.</summary>
    public List<Account> Where(Func<Account, bool> match)
    {
        lock (_lock) return _list.Where(match).ToList();
    }

    /// <summary>A new guest account: random password, StartCoins, level 1.</summary>
    public Account CreateGuest(string uuid, int device)
    {
        lock (_lock)
        {
            int aid = _list.Count == 0 ? 10001 : _list.Max(a => a.Aid) + 1;
            var account = new Account
            {
                Aid = aid, Name = "guest" + aid, Password = Convert.ToHexString(RandomNumberGenerator.GetBytes(6)).ToLowerInvariant(),
                Uuid = uuid, Device = device, Nickname = "Guest" + aid, Coins = StartCoins, Created = DateTime.UtcNow,
            };
            _list.Add(account);
            SaveLocked();
            return account;
        }
    }

    /// <summary>Runs a change on an account and saves.</summary>
    public T Update<T>(Account account, Func<Account, T> change)
    {
        lock (_lock)
        {
            T result = change(account);
            SaveLocked();
            return result;
        }
    }

    private void SaveLocked()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(File));
        System.IO.File.WriteAllText(File, JsonSerializer.Serialize(_list, Options));
    }

    /// <summary>md5(md5(pw) + salt) in lower-case hex, as the client's LoginData.GetMd5Password.</summary>
    public static string PasswordHash(string password) => Md5(Md5(password) + PasswordSalt);

    private static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
}
