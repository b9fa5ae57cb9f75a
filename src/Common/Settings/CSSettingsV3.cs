/*
 * Exposes configuration tables from the TableManager base class through static members, so callers
 * reach them without an instance. There are two ways in. The Slot helper methods build a composite
 * key from a slot number and a sub-table suffix, call GetTable on every call, and read one cell by
 * row (formId) and column name. The named properties look up a fixed key once and keep the result
 * in a matching private static property, which later calls return. Keys passed to GetTable start
 * with '#', are lower case with underscores, and pad numbers to three digits, so slot 7 yields
 * '#slot_007' and '#slot_007#symbol'. No table data is loaded or parsed here; every table comes
 * from GetTable in the base class.
 */
namespace Common.Settings
{
    using Common.Settings.TablesV3;
    using Engine.TableV3;
    using System;

    /// <summary>
    /// The constructor is the only instance member; every other member is static and either calls
    /// the base class's GetTable or reads a cache filled from it.
    /// </summary>
    public class CSSettingsV3 : TableManager
    {
        public CSSettingsV3()
        {
        }

        /// <summary>
        /// Used to reset the table manager for this class specifically.
        /// </summary>
        public static void Reset()
        {
            // Passes this class as the type argument to the base class's generic Reset. This
            // method does not assign any of the cached table properties below itself.
            Reset<CSSettingsV3>();
        }

        /// <summary>
        /// Reads the 'BValue' cell for one form in a slot's '#fixed' sub-table. The slot number is
        /// formatted with "D3", which pads to at least three digits: slotID 12 gives
        /// '#slot_012#fixed', and slotID 1234 stays '#slot_1234#fixed' because D3 is only a minimum
        /// width. The table is looked up again on every call and is never cached.
        /// </summary>
        public static float SlotFixedBvalue(int slotID, int formId)
        {
            // The key must match the base class's table name exactly; the '#fixed' suffix makes
            // this a different table from the top-level '#fixed' returned by the Fixed property.
            ITable table = GetTable("#slot_" + slotID.ToString("D3") + "#fixed");
            // formId picks the row and "BValue" picks the column. The cell is then cast to float,
            // so what the cast accepts depends on the cell type the row indexer returns. No check
            // is made for a missing table, row or column, so whatever GetTable or the indexers do
            // in that case reaches the caller unchanged.
            float num2 = (float) table[formId]["BValue"];
            return num2;
        }

        /// <summary>
        /// Uses the same key and row as SlotFixedBvalue but reads the 'CValue' column. Reading both
        /// values for one form therefore costs two GetTable calls with identical keys, because
        /// neither method keeps the table.
        /// </summary>
        public static float SlotFixedCvalue(int slotID, int formId)
        {
            // This key is built the same way as in SlotFixedBvalue; if the key format changes,
            // both methods have to change together.
            ITable table = GetTable("#slot_" + slotID.ToString("D3") + "#fixed");
            float num2 = (float) table[formId]["CValue"];
            return num2;
        }

        /// <summary>
        /// Returns a slot's whole '#symbol' sub-table; for example, slotID 5 gives
        /// '#slot_005#symbol'. SlotSymbolContinuousPic goes through this method, so a change to the
        /// key format here affects both.
        /// </summary>
        public static ITable SlotSymbolTable(int slotID)
        {
            return GetTable("#slot_" + slotID.ToString("D3") + "#symbol");
        }

        /// <summary>
        /// Gets the 'continuous_pic' cell of row formId from the slot's symbol table and casts it
        /// to Json. A fresh GetTable lookup happens on every call.
        /// </summary>
        public static Json SlotSymbolContinuousPic(int slotID, int formId)
        {
            ITable table = SlotSymbolTable(slotID);
            // The explicit cast to Json throws if the cell holds a value of another type, so
            // callers can rely on a non-Json value never being returned silently.
            Json json2 = (Json) table[formId]["continuous_pic"];
            return json2;
        }

        /// <summary>
        /// Returns a slot's '#bet_setting' sub-table; for example, slotID 21 gives
        /// '#slot_021#bet_setting'. SlotBetShow and SlotBetSpecail both go through this method to
        /// reach their cells.
        /// </summary>
        public static ITable SlotBetSettingTable(int slotID)
        {
            return GetTable("#slot_" + slotID.ToString("D3") + "#bet_setting");
        }

        /// <summary>
        /// Reads the 'bet_show' cell of row formId from the slot's bet-setting table, cast to Json.
        /// </summary>
        public static Json SlotBetShow(int slotID, int formId)
        {
            ITable table = SlotBetSettingTable(slotID);
            Json json2 = (Json) table[formId]["bet_show"];
            return json2;
        }

        /// <summary>
        /// Reads the 'bet_specail' cell of row formId. The column name is passed exactly as spelled
        /// here, so the string must match the column name held by the table, whatever the method is
        /// called.
        /// </summary>
        public static Json SlotBetSpecail(int slotID, int formId)
        {
            ITable table = SlotBetSettingTable(slotID);
            Json json2 = (Json) table[formId]["bet_specail"];
            return json2;
        }

        /// <summary>
        /// Inside this class, an expression such as String.Format binds to this property rather
        /// than to System.String, because member lookup finds the property first. Use the keyword
        /// string in such expressions.
        /// </summary>
        public static StringTable String
        {
            get
            {
                // On first access _string is null, so GetTable("#string") runs and its result is
                // cast to StringTable. An explicit reference cast like this throws
                // InvalidCastException if the table stored under that key is of another type. If
                // GetTable yields null, null is stored, so the lookup runs again on the next
                // access rather than being cached.
                StringTable table = (StringTable) _string ?? (StringTable) GetTable("#string");
                // Writes the value back even when it came from the cache; that reassigns the same
                // reference and changes nothing. Only the first non-null result actually fills the
                // cache.
                _string = (StringTable) table;
                return table;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as String, with the key '#basic'. Once _basic holds a table,
        /// this property keeps returning that instance, and GetTable is not consulted again.
        /// </summary>
        public static BasicTable Basic
        {
            get
            {
                BasicTable table = (BasicTable) _basic ?? (BasicTable) GetTable("#basic");
                _basic = (BasicTable) table;
                return table;
            }
        }

        /// <summary>
        /// '#fixed' names a top-level table. It is a different key from the per-slot
        /// '#slot_NNN#fixed' tables read by SlotFixedBvalue and SlotFixedCvalue, so the two are not
        /// interchangeable.
        /// </summary>
        public static FixedTable Fixed
        {
            get
            {
                FixedTable table = (FixedTable) _fixed ?? (FixedTable) GetTable("#fixed");
                _fixed = (FixedTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#line' table once and caches it in _line.
        /// </summary>
        public static LineTable Line
        {
            get
            {
                LineTable table = (LineTable) _line ?? (LineTable) GetTable("#line");
                _line = (LineTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#level' table once and caches it in _level.
        /// </summary>
        public static LevelTable Level
        {
            get
            {
                LevelTable table = (LevelTable) _level ?? (LevelTable) GetTable("#level");
                _level = (LevelTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the top-level key '#slot_003', written with the same three-digit padding the Slot
        /// helpers use. The helpers add a '#suffix' to their keys, so they reach different tables
        /// and never read or fill this cache.
        /// </summary>
        public static Slot003Table Slot003
        {
            get
            {
                Slot003Table table = (Slot003Table) _slot003 ?? (Slot003Table) GetTable("#slot_003");
                _slot003 = (Slot003Table) table;
                return table;
            }
        }

        /// <summary>
        /// The slot properties are not declared in numeric order, and each one stands alone. The
        /// number in each key always matches the number in the property name; for example, Slot002
        /// reads '#slot_002'.
        /// </summary>
        public static Slot002Table Slot002
        {
            get
            {
                Slot002Table table = (Slot002Table) _slot002 ?? (Slot002Table) GetTable("#slot_002");
                _slot002 = (Slot002Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads '#slot_001' through its own cache, _slot001. None of the slot properties shares a
        /// backing property or a key with another.
        /// </summary>
        public static Slot001Table Slot001
        {
            get
            {
                Slot001Table table = (Slot001Table) _slot001 ?? (Slot001Table) GetTable("#slot_001");
                _slot001 = (Slot001Table) table;
                return table;
            }
        }

        public static Slot004Table Slot004
        {
            get
            {
                Slot004Table table = (Slot004Table) _slot004 ?? (Slot004Table) GetTable("#slot_004");
                _slot004 = (Slot004Table) table;
                return table;
            }
        }

        public static Slot005Table Slot005
        {
            get
            {
                Slot005Table table = (Slot005Table) _slot005 ?? (Slot005Table) GetTable("#slot_005");
                _slot005 = (Slot005Table) table;
                return table;
            }
        }

        public static Slot007Table Slot007
        {
            get
            {
                Slot007Table table = (Slot007Table) _slot007 ?? (Slot007Table) GetTable("#slot_007");
                _slot007 = (Slot007Table) table;
                return table;
            }
        }

        public static Slot006Table Slot006
        {
            get
            {
                Slot006Table table = (Slot006Table) _slot006 ?? (Slot006Table) GetTable("#slot_006");
                _slot006 = (Slot006Table) table;
                return table;
            }
        }

        public static Slot009Table Slot009
        {
            get
            {
                Slot009Table table = (Slot009Table) _slot009 ?? (Slot009Table) GetTable("#slot_009");
                _slot009 = (Slot009Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#poke' table. Non-slot tables use the same lazy pattern, differing only in
        /// key, type and backing property.
        /// </summary>
        public static PokeTable Poke
        {
            get
            {
                PokeTable table = (PokeTable) _poke ?? (PokeTable) GetTable("#poke");
                _poke = (PokeTable) table;
                return table;
            }
        }

        public static HappyTable Happy
        {
            get
            {
                HappyTable table = (HappyTable) _happy ?? (HappyTable) GetTable("#happy");
                _happy = (HappyTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#shop' table once; later changes to what GetTable would return for '#shop'
        /// are not seen here while _shop is set.
        /// </summary>
        public static ShopTable Shop
        {
            get
            {
                ShopTable table = (ShopTable) _shop ?? (ShopTable) GetTable("#shop");
                _shop = (ShopTable) table;
                return table;
            }
        }

        public static Slot008Table Slot008
        {
            get
            {
                Slot008Table table = (Slot008Table) _slot008 ?? (Slot008Table) GetTable("#slot_008");
                _slot008 = (Slot008Table) table;
                return table;
            }
        }

        public static Slot010Table Slot010
        {
            get
            {
                Slot010Table table = (Slot010Table) _slot010 ?? (Slot010Table) GetTable("#slot_010");
                _slot010 = (Slot010Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#sound' table and keeps it in _sound.
        /// </summary>
        public static SoundTable Sound
        {
            get
            {
                SoundTable table = (SoundTable) _sound ?? (SoundTable) GetTable("#sound");
                _sound = (SoundTable) table;
                return table;
            }
        }

        public static Slot011Table Slot011
        {
            get
            {
                Slot011Table table = (Slot011Table) _slot011 ?? (Slot011Table) GetTable("#slot_011");
                _slot011 = (Slot011Table) table;
                return table;
            }
        }

        public static MailTable Mail
        {
            get
            {
                MailTable table = (MailTable) _mail ?? (MailTable) GetTable("#mail");
                _mail = (MailTable) table;
                return table;
            }
        }

        /// <summary>
        /// '#actvity' here and '#activity' in the next property are two separate keys, each with
        /// its own table type and cache. The property a caller picks decides which table it gets.
        /// </summary>
        public static ActvityTable Actvity
        {
            get
            {
                ActvityTable table = (ActvityTable) _actvity ?? (ActvityTable) GetTable("#actvity");
                _actvity = (ActvityTable) table;
                return table;
            }
        }

        /// <summary>
        /// This property is separate from Actvity above, with its own key, its own type and its own
        /// backing property _activity.
        /// </summary>
        public static ActivityTable Activity
        {
            get
            {
                ActivityTable table = (ActivityTable) _activity ?? (ActivityTable) GetTable("#activity");
                _activity = (ActivityTable) table;
                return table;
            }
        }

        /// <summary>
        /// '#slotset' is a single top-level table with no slot number in its key. It is unrelated
        /// to the per-slot keys that the Slot helper methods build.
        /// </summary>
        public static SlotsetTable Slotset
        {
            get
            {
                SlotsetTable table = (SlotsetTable) _slotset ?? (SlotsetTable) GetTable("#slotset");
                _slotset = (SlotsetTable) table;
                return table;
            }
        }

        /// <summary>
        /// The property name is camel case, but the key uses an underscore: '#fb_share'.
        /// ProbabilityForm, BonusStore, CollectList and StampBook follow the same pattern, so a new
        /// multi-word table needs its key written in this form.
        /// </summary>
        public static FbShareTable FbShare
        {
            get
            {
                FbShareTable table = (FbShareTable) _fbShare ?? (FbShareTable) GetTable("#fb_share");
                _fbShare = (FbShareTable) table;
                return table;
            }
        }

        public static Slot013Table Slot013
        {
            get
            {
                Slot013Table table = (Slot013Table) _slot013 ?? (Slot013Table) GetTable("#slot_013");
                _slot013 = (Slot013Table) table;
                return table;
            }
        }

        public static Slot012Table Slot012
        {
            get
            {
                Slot012Table table = (Slot012Table) _slot012 ?? (Slot012Table) GetTable("#slot_012");
                _slot012 = (Slot012Table) table;
                return table;
            }
        }

        public static Slot014Table Slot014
        {
            get
            {
                Slot014Table table = (Slot014Table) _slot014 ?? (Slot014Table) GetTable("#slot_014");
                _slot014 = (Slot014Table) table;
                return table;
            }
        }

        public static Slot015Table Slot015
        {
            get
            {
                Slot015Table table = (Slot015Table) _slot015 ?? (Slot015Table) GetTable("#slot_015");
                _slot015 = (Slot015Table) table;
                return table;
            }
        }

        public static Slot016Table Slot016
        {
            get
            {
                Slot016Table table = (Slot016Table) _slot016 ?? (Slot016Table) GetTable("#slot_016");
                _slot016 = (Slot016Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#name' table. Like String, this property takes precedence over any same-named
        /// type in expressions inside this class.
        /// </summary>
        public static NameTable Name
        {
            get
            {
                NameTable table = (NameTable) _name ?? (NameTable) GetTable("#name");
                _name = (NameTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#mission' table once and caches it in _mission.
        /// </summary>
        public static MissionTable Mission
        {
            get
            {
                MissionTable table = (MissionTable) _mission ?? (MissionTable) GetTable("#mission");
                _mission = (MissionTable) table;
                return table;
            }
        }

        public static Slot017Table Slot017
        {
            get
            {
                Slot017Table table = (Slot017Table) _slot017 ?? (Slot017Table) GetTable("#slot_017");
                _slot017 = (Slot017Table) table;
                return table;
            }
        }

        public static Slot018Table Slot018
        {
            get
            {
                Slot018Table table = (Slot018Table) _slot018 ?? (Slot018Table) GetTable("#slot_018");
                _slot018 = (Slot018Table) table;
                return table;
            }
        }

        public static Slot020Table Slot020
        {
            get
            {
                Slot020Table table = (Slot020Table) _slot020 ?? (Slot020Table) GetTable("#slot_020");
                _slot020 = (Slot020Table) table;
                return table;
            }
        }

        public static Slot019Table Slot019
        {
            get
            {
                Slot019Table table = (Slot019Table) _slot019 ?? (Slot019Table) GetTable("#slot_019");
                _slot019 = (Slot019Table) table;
                return table;
            }
        }

        public static Slot021Table Slot021
        {
            get
            {
                Slot021Table table = (Slot021Table) _slot021 ?? (Slot021Table) GetTable("#slot_021");
                _slot021 = (Slot021Table) table;
                return table;
            }
        }

        /// <summary>
        /// Game tables whose keys carry no number, such as '#sicbo', '#baccarat', '#roulette' and
        /// '#mahjongbingo', are read and cached in the same way as the slot tables.
        /// </summary>
        public static SicboTable Sicbo
        {
            get
            {
                SicboTable table = (SicboTable) _sicbo ?? (SicboTable) GetTable("#sicbo");
                _sicbo = (SicboTable) table;
                return table;
            }
        }

        public static BaccaratTable Baccarat
        {
            get
            {
                BaccaratTable table = (BaccaratTable) _baccarat ?? (BaccaratTable) GetTable("#baccarat");
                _baccarat = (BaccaratTable) table;
                return table;
            }
        }

        public static Slot022Table Slot022
        {
            get
            {
                Slot022Table table = (Slot022Table) _slot022 ?? (Slot022Table) GetTable("#slot_022");
                _slot022 = (Slot022Table) table;
                return table;
            }
        }

        public static EmoticonsTable Emoticons
        {
            get
            {
                EmoticonsTable table = (EmoticonsTable) _emoticons ?? (EmoticonsTable) GetTable("#emoticons");
                _emoticons = (EmoticonsTable) table;
                return table;
            }
        }

        /// <summary>
        /// The property is named ProbabilityForm and reads the key '#probability_form'. Its type is
        /// cast explicitly, so a table of another type registered under this key fails at the first
        /// access.
        /// </summary>
        public static ProbabilityFormTable ProbabilityForm
        {
            get
            {
                ProbabilityFormTable table = (ProbabilityFormTable) _probabilityForm ?? (ProbabilityFormTable) GetTable("#probability_form");
                _probabilityForm = (ProbabilityFormTable) table;
                return table;
            }
        }

        public static Slot028Table Slot028
        {
            get
            {
                Slot028Table table = (Slot028Table) _slot028 ?? (Slot028Table) GetTable("#slot_028");
                _slot028 = (Slot028Table) table;
                return table;
            }
        }

        /// <summary>
        /// '#mahjongbingo' is written as one word in both the key and the property name, with no
        /// underscore.
        /// </summary>
        public static MahjongbingoTable Mahjongbingo
        {
            get
            {
                MahjongbingoTable table = (MahjongbingoTable) _mahjongbingo ?? (MahjongbingoTable) GetTable("#mahjongbingo");
                _mahjongbingo = (MahjongbingoTable) table;
                return table;
            }
        }

        public static Slot025Table Slot025
        {
            get
            {
                Slot025Table table = (Slot025Table) _slot025 ?? (Slot025Table) GetTable("#slot_025");
                _slot025 = (Slot025Table) table;
                return table;
            }
        }

        public static Slot023Table Slot023
        {
            get
            {
                Slot023Table table = (Slot023Table) _slot023 ?? (Slot023Table) GetTable("#slot_023");
                _slot023 = (Slot023Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#achievement' table and caches it in _achievement.
        /// </summary>
        public static AchievementTable Achievement
        {
            get
            {
                AchievementTable table = (AchievementTable) _achievement ?? (AchievementTable) GetTable("#achievement");
                _achievement = (AchievementTable) table;
                return table;
            }
        }

        public static Slot029Table Slot029
        {
            get
            {
                Slot029Table table = (Slot029Table) _slot029 ?? (Slot029Table) GetTable("#slot_029");
                _slot029 = (Slot029Table) table;
                return table;
            }
        }

        public static Slot024Table Slot024
        {
            get
            {
                Slot024Table table = (Slot024Table) _slot024 ?? (Slot024Table) GetTable("#slot_024");
                _slot024 = (Slot024Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#notification' table and caches it in _notification.
        /// </summary>
        public static NotificationTable Notification
        {
            get
            {
                NotificationTable table = (NotificationTable) _notification ?? (NotificationTable) GetTable("#notification");
                _notification = (NotificationTable) table;
                return table;
            }
        }

        public static Slot027Table Slot027
        {
            get
            {
                Slot027Table table = (Slot027Table) _slot027 ?? (Slot027Table) GetTable("#slot_027");
                _slot027 = (Slot027Table) table;
                return table;
            }
        }

        /// <summary>
        /// '#fish_001' uses the same three-digit suffix style as the slot keys but a different
        /// prefix. The Slot helper methods build only '#slot_' keys, so they cannot reach this
        /// table.
        /// </summary>
        public static Fish001Table Fish001
        {
            get
            {
                Fish001Table table = (Fish001Table) _fish001 ?? (Fish001Table) GetTable("#fish_001");
                _fish001 = (Fish001Table) table;
                return table;
            }
        }

        public static Slot026Table Slot026
        {
            get
            {
                Slot026Table table = (Slot026Table) _slot026 ?? (Slot026Table) GetTable("#slot_026");
                _slot026 = (Slot026Table) table;
                return table;
            }
        }

        public static Slot030Table Slot030
        {
            get
            {
                Slot030Table table = (Slot030Table) _slot030 ?? (Slot030Table) GetTable("#slot_030");
                _slot030 = (Slot030Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#roulette' table and caches it in _roulette.
        /// </summary>
        public static RouletteTable Roulette
        {
            get
            {
                RouletteTable table = (RouletteTable) _roulette ?? (RouletteTable) GetTable("#roulette");
                _roulette = (RouletteTable) table;
                return table;
            }
        }

        public static Slot035Table Slot035
        {
            get
            {
                Slot035Table table = (Slot035Table) _slot035 ?? (Slot035Table) GetTable("#slot_035");
                _slot035 = (Slot035Table) table;
                return table;
            }
        }

        public static Slot032Table Slot032
        {
            get
            {
                Slot032Table table = (Slot032Table) _slot032 ?? (Slot032Table) GetTable("#slot_032");
                _slot032 = (Slot032Table) table;
                return table;
            }
        }

        public static Slot036Table Slot036
        {
            get
            {
                Slot036Table table = (Slot036Table) _slot036 ?? (Slot036Table) GetTable("#slot_036");
                _slot036 = (Slot036Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#rank' table and caches it in _rank.
        /// </summary>
        public static RankTable Rank
        {
            get
            {
                RankTable table = (RankTable) _rank ?? (RankTable) GetTable("#rank");
                _rank = (RankTable) table;
                return table;
            }
        }

        public static Slot037Table Slot037
        {
            get
            {
                Slot037Table table = (Slot037Table) _slot037 ?? (Slot037Table) GetTable("#slot_037");
                _slot037 = (Slot037Table) table;
                return table;
            }
        }

        public static Slot038Table Slot038
        {
            get
            {
                Slot038Table table = (Slot038Table) _slot038 ?? (Slot038Table) GetTable("#slot_038");
                _slot038 = (Slot038Table) table;
                return table;
            }
        }

        public static Slot033Table Slot033
        {
            get
            {
                Slot033Table table = (Slot033Table) _slot033 ?? (Slot033Table) GetTable("#slot_033");
                _slot033 = (Slot033Table) table;
                return table;
            }
        }

        public static Slot039Table Slot039
        {
            get
            {
                Slot039Table table = (Slot039Table) _slot039 ?? (Slot039Table) GetTable("#slot_039");
                _slot039 = (Slot039Table) table;
                return table;
            }
        }

        public static Slot034Table Slot034
        {
            get
            {
                Slot034Table table = (Slot034Table) _slot034 ?? (Slot034Table) GetTable("#slot_034");
                _slot034 = (Slot034Table) table;
                return table;
            }
        }

        public static Slot041Table Slot041
        {
            get
            {
                Slot041Table table = (Slot041Table) _slot041 ?? (Slot041Table) GetTable("#slot_041");
                _slot041 = (Slot041Table) table;
                return table;
            }
        }

        public static Slot044Table Slot044
        {
            get
            {
                Slot044Table table = (Slot044Table) _slot044 ?? (Slot044Table) GetTable("#slot_044");
                _slot044 = (Slot044Table) table;
                return table;
            }
        }

        public static Slot031Table Slot031
        {
            get
            {
                Slot031Table table = (Slot031Table) _slot031 ?? (Slot031Table) GetTable("#slot_031");
                _slot031 = (Slot031Table) table;
                return table;
            }
        }

        public static Slot040Table Slot040
        {
            get
            {
                Slot040Table table = (Slot040Table) _slot040 ?? (Slot040Table) GetTable("#slot_040");
                _slot040 = (Slot040Table) table;
                return table;
            }
        }

        public static Slot042Table Slot042
        {
            get
            {
                Slot042Table table = (Slot042Table) _slot042 ?? (Slot042Table) GetTable("#slot_042");
                _slot042 = (Slot042Table) table;
                return table;
            }
        }

        public static Slot045Table Slot045
        {
            get
            {
                Slot045Table table = (Slot045Table) _slot045 ?? (Slot045Table) GetTable("#slot_045");
                _slot045 = (Slot045Table) table;
                return table;
            }
        }

        public static Slot048Table Slot048
        {
            get
            {
                Slot048Table table = (Slot048Table) _slot048 ?? (Slot048Table) GetTable("#slot_048");
                _slot048 = (Slot048Table) table;
                return table;
            }
        }

        public static Slot049Table Slot049
        {
            get
            {
                Slot049Table table = (Slot049Table) _slot049 ?? (Slot049Table) GetTable("#slot_049");
                _slot049 = (Slot049Table) table;
                return table;
            }
        }

        public static Slot050Table Slot050
        {
            get
            {
                Slot050Table table = (Slot050Table) _slot050 ?? (Slot050Table) GetTable("#slot_050");
                _slot050 = (Slot050Table) table;
                return table;
            }
        }

        public static Slot047Table Slot047
        {
            get
            {
                Slot047Table table = (Slot047Table) _slot047 ?? (Slot047Table) GetTable("#slot_047");
                _slot047 = (Slot047Table) table;
                return table;
            }
        }

        public static Slot051Table Slot051
        {
            get
            {
                Slot051Table table = (Slot051Table) _slot051 ?? (Slot051Table) GetTable("#slot_051");
                _slot051 = (Slot051Table) table;
                return table;
            }
        }

        public static Slot052Table Slot052
        {
            get
            {
                Slot052Table table = (Slot052Table) _slot052 ?? (Slot052Table) GetTable("#slot_052");
                _slot052 = (Slot052Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads '#bonus_store', with an underscore in the key where the property name is camel
        /// case.
        /// </summary>
        public static BonusStoreTable BonusStore
        {
            get
            {
                BonusStoreTable table = (BonusStoreTable) _bonusStore ?? (BonusStoreTable) GetTable("#bonus_store");
                _bonusStore = (BonusStoreTable) table;
                return table;
            }
        }

        /// <summary>
        /// '#collect_054' and Slot054's '#slot_054' share a number but are different keys, with
        /// different table types and separate caches.
        /// </summary>
        public static Collect054Table Collect054
        {
            get
            {
                Collect054Table table = (Collect054Table) _collect054 ?? (Collect054Table) GetTable("#collect_054");
                _collect054 = (Collect054Table) table;
                return table;
            }
        }

        public static Slot054Table Slot054
        {
            get
            {
                Slot054Table table = (Slot054Table) _slot054 ?? (Slot054Table) GetTable("#slot_054");
                _slot054 = (Slot054Table) table;
                return table;
            }
        }

        public static Slot043Table Slot043
        {
            get
            {
                Slot043Table table = (Slot043Table) _slot043 ?? (Slot043Table) GetTable("#slot_043");
                _slot043 = (Slot043Table) table;
                return table;
            }
        }

        /// <summary>
        /// '#collect_list' is a single table with no number in its key. It stands alongside the
        /// numbered Collect tables (001, 002, 054) but is fetched independently of them.
        /// </summary>
        public static CollectListTable CollectList
        {
            get
            {
                CollectListTable table = (CollectListTable) _collectList ?? (CollectListTable) GetTable("#collect_list");
                _collectList = (CollectListTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads '#collect_001', with the same zero padding as the slot keys.
        /// </summary>
        public static Collect001Table Collect001
        {
            get
            {
                Collect001Table table = (Collect001Table) _collect001 ?? (Collect001Table) GetTable("#collect_001");
                _collect001 = (Collect001Table) table;
                return table;
            }
        }

        public static Slot055Table Slot055
        {
            get
            {
                Slot055Table table = (Slot055Table) _slot055 ?? (Slot055Table) GetTable("#slot_055");
                _slot055 = (Slot055Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads '#stamp_book', with an underscore in the key where the property name is camel
        /// case.
        /// </summary>
        public static StampBookTable StampBook
        {
            get
            {
                StampBookTable table = (StampBookTable) _stampBook ?? (StampBookTable) GetTable("#stamp_book");
                _stampBook = (StampBookTable) table;
                return table;
            }
        }

        /// <summary>
        /// Reads the '#package' table once and caches it in _package.
        /// </summary>
        public static PackageTable Package
        {
            get
            {
                PackageTable table = (PackageTable) _package ?? (PackageTable) GetTable("#package");
                _package = (PackageTable) table;
                return table;
            }
        }

        public static Slot056Table Slot056
        {
            get
            {
                Slot056Table table = (Slot056Table) _slot056 ?? (Slot056Table) GetTable("#slot_056");
                _slot056 = (Slot056Table) table;
                return table;
            }
        }

        /// <summary>
        /// Reads '#collect_002'. Like every getter here, it casts explicitly to its own table type.
        /// </summary>
        public static Collect002Table Collect002
        {
            get
            {
                Collect002Table table = (Collect002Table) _collect002 ?? (Collect002Table) GetTable("#collect_002");
                _collect002 = (Collect002Table) table;
                return table;
            }
        }

        public static Slot058Table Slot058
        {
            get
            {
                Slot058Table table = (Slot058Table) _slot058 ?? (Slot058Table) GetTable("#slot_058");
                _slot058 = (Slot058Table) table;
                return table;
            }
        }

        /// <summary>
        /// This is the last of the public table properties; its backing property, _slot053, is the
        /// final one declared below.
        /// </summary>
        public static Slot053Table Slot053
        {
            get
            {
                Slot053Table table = (Slot053Table) _slot053 ?? (Slot053Table) GetTable("#slot_053");
                _slot053 = (Slot053Table) table;
                return table;
            }
        }

        /// <summary>
        /// The caches are private static auto-properties, one for each public table property and
        /// typed to match it. Each stays null until its getter stores a table. In this class, each
        /// one is written only by its matching public getter.
        /// </summary>
        private static StringTable _string { get; set; }

        private static BasicTable _basic { get; set; }

        private static FixedTable _fixed { get; set; }

        private static LineTable _line { get; set; }

        private static LevelTable _level { get; set; }

        /// <summary>
        /// Caches for the slot tables follow the same one-to-one rule as the public properties,
        /// including their non-numeric order.
        /// </summary>
        private static Slot003Table _slot003 { get; set; }

        private static Slot002Table _slot002 { get; set; }

        private static Slot001Table _slot001 { get; set; }

        private static Slot004Table _slot004 { get; set; }

        private static Slot005Table _slot005 { get; set; }

        private static Slot007Table _slot007 { get; set; }

        private static Slot006Table _slot006 { get; set; }

        private static Slot009Table _slot009 { get; set; }

        private static PokeTable _poke { get; set; }

        private static HappyTable _happy { get; set; }

        private static ShopTable _shop { get; set; }

        private static Slot008Table _slot008 { get; set; }

        private static Slot010Table _slot010 { get; set; }

        private static SoundTable _sound { get; set; }

        private static Slot011Table _slot011 { get; set; }

        private static MailTable _mail { get; set; }

        /// <summary>
        /// _actvity and _activity are separate caches that match the two separately keyed
        /// properties.
        /// </summary>
        private static ActvityTable _actvity { get; set; }

        private static ActivityTable _activity { get; set; }

        private static SlotsetTable _slotset { get; set; }

        private static FbShareTable _fbShare { get; set; }

        private static Slot013Table _slot013 { get; set; }

        private static Slot012Table _slot012 { get; set; }

        private static Slot014Table _slot014 { get; set; }

        private static Slot015Table _slot015 { get; set; }

        private static Slot016Table _slot016 { get; set; }

        private static NameTable _name { get; set; }

        private static MissionTable _mission { get; set; }

        private static Slot017Table _slot017 { get; set; }

        private static Slot018Table _slot018 { get; set; }

        private static Slot020Table _slot020 { get; set; }

        private static Slot019Table _slot019 { get; set; }

        private static Slot021Table _slot021 { get; set; }

        private static SicboTable _sicbo { get; set; }

        private static BaccaratTable _baccarat { get; set; }

        private static Slot022Table _slot022 { get; set; }

        private static EmoticonsTable _emoticons { get; set; }

        private static ProbabilityFormTable _probabilityForm { get; set; }

        private static Slot028Table _slot028 { get; set; }

        private static MahjongbingoTable _mahjongbingo { get; set; }

        private static Slot025Table _slot025 { get; set; }

        private static Slot023Table _slot023 { get; set; }

        private static AchievementTable _achievement { get; set; }

        private static Slot029Table _slot029 { get; set; }

        private static Slot024Table _slot024 { get; set; }

        private static NotificationTable _notification { get; set; }

        private static Slot027Table _slot027 { get; set; }

        private static Fish001Table _fish001 { get; set; }

        private static Slot026Table _slot026 { get; set; }

        private static Slot030Table _slot030 { get; set; }

        private static RouletteTable _roulette { get; set; }

        private static Slot035Table _slot035 { get; set; }

        private static Slot032Table _slot032 { get; set; }

        private static Slot036Table _slot036 { get; set; }

        private static RankTable _rank { get; set; }

        private static Slot037Table _slot037 { get; set; }

        private static Slot038Table _slot038 { get; set; }

        private static Slot033Table _slot033 { get; set; }

        private static Slot039Table _slot039 { get; set; }

        private static Slot034Table _slot034 { get; set; }

        private static Slot041Table _slot041 { get; set; }

        private static Slot044Table _slot044 { get; set; }

        private static Slot031Table _slot031 { get; set; }

        private static Slot040Table _slot040 { get; set; }

        private static Slot042Table _slot042 { get; set; }

        private static Slot045Table _slot045 { get; set; }

        private static Slot048Table _slot048 { get; set; }

        private static Slot049Table _slot049 { get; set; }

        private static Slot050Table _slot050 { get; set; }

        private static Slot047Table _slot047 { get; set; }

        private static Slot051Table _slot051 { get; set; }

        private static Slot052Table _slot052 { get; set; }

        private static BonusStoreTable _bonusStore { get; set; }

        /// <summary>
        /// _collect054 and _slot054 are independent, even though their keys share a number.
        /// </summary>
        private static Collect054Table _collect054 { get; set; }

        private static Slot054Table _slot054 { get; set; }

        private static Slot043Table _slot043 { get; set; }

        private static CollectListTable _collectList { get; set; }

        private static Collect001Table _collect001 { get; set; }

        private static Slot055Table _slot055 { get; set; }

        private static StampBookTable _stampBook { get; set; }

        private static PackageTable _package { get; set; }

        private static Slot056Table _slot056 { get; set; }

        private static Collect002Table _collect002 { get; set; }

        private static Slot058Table _slot058 { get; set; }

        /// <summary>
        /// Adding a table means adding three things together: a table type, a public getter that
        /// casts GetTable's result for the new key, and a backing property of that type here. If
        /// the getter and the backing property disagree in type, the code fails to compile.
        /// </summary>
        private static Slot053Table _slot053 { get; set; }
    }
}
