/*
 * Turns level, VIP and money settings into level lookups by walking row ids upward from a start
 * until a row is missing or its threshold passes the given value. The container loads each of its
 * four sub-tables lazily from TableManager and caches it. The player table maps experience to a
 * level and gives experience gaps between levels. The VIP table stores level n at row n+1, leaves
 * a guest row out of its maximum level, and formats row settings as display strings. The money
 * table picks the bracket row for a level and reads award amounts from that row. These walks need
 * contiguous ids, because the first gap ends the search.
 */
namespace Common.Settings.TablesV3
{
    public class LevelTable : Engine.TableV3.ITable
    {
        private LevelPlayerTable _levelPlayer;
        private LevelVipTable _levelVip;
        private LevelBetTable _levelBet;
        private LevelMoneyTable _levelMoney;

        /// <summary>
        /// A placeholder row is returned for any id, and AddRow and ContainsRow throw
        /// NotSupportedException. Rows are reached only through the typed properties.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }

        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Each getter caches the first non-null table. The cast throws if the table registered
        /// under the key has another type.
        /// </summary>
        public LevelPlayerTable LevelPlayer { get { return _levelPlayer ?? (_levelPlayer = (LevelPlayerTable)Engine.TableV3.TableManager.GetTable(@"#level#level_player")); } }
        public LevelVipTable LevelVip { get { return _levelVip ?? (_levelVip = (LevelVipTable)Engine.TableV3.TableManager.GetTable(@"#level#level_vip")); } }
        public LevelBetTable LevelBet { get { return _levelBet ?? (_levelBet = (LevelBetTable)Engine.TableV3.TableManager.GetTable(@"#level#level_bet")); } }
        public LevelMoneyTable LevelMoney { get { return _levelMoney ?? (_levelMoney = (LevelMoneyTable)Engine.TableV3.TableManager.GetTable(@"#level#level_money")); } }
        public class LevelPlayerTable : Engine.TableV3.TableBase<LevelPlayerTable.Row>
        {
            /// <summary>
            /// Treats a null row as absent, so level ids must be contiguous for the walks below.
            /// </summary>
            public bool IsExist(int level)
            {
                return this[level] != null;
            }

            public int GetLevel(ulong exp)
            {
                return GetLevel(1, exp);
            }

            /// <summary>
            /// The walk starts at nowLevel + 1 and never checks nowLevel itself, so the result is
            /// at least nowLevel. Exp equal to a row's threshold counts as reached.
            /// </summary>
            public int GetLevel(int nowLevel, ulong exp)
            {
                int id = nowLevel;
                while (true)
                {
                    id++;
                    // Example with Exp 0, 100, 300, 600 at ids 1 to 4 and exp = 350: ids 2 and 3
                    // pass, id 4 has Exp 600 > 350, so the loop breaks and the method returns 3.
                    if (!IsExist(id) || this[id].Exp > exp)
                        break;
                }

                return id - 1;
            }

                    
            /// <summary>
            /// Returns 0 when either level has no row. Otherwise it returns the difference of their
            /// cumulative Exp values; for example, Exp 100 at levelA and 600 at levelB gives 500.
            /// </summary>
            public ulong GetExp(int levelA, int levelB)
            {
                if (this[levelA] == null || this[levelB] == null)
                {
                    return 0;
                }
                else
                {
                    return this[levelB].Exp - this[levelA].Exp;
                }
            }
            

            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public ulong Exp { get; set; }
                [JsonName(2)] public int Money { get; set; }
                [JsonName(3)] public int Money2 { get; set; }
                [JsonName(4)] public int Bonus { get; set; }
                [JsonName(5)] public int Vp { get; set; }
            }
        }

        public class LevelVipTable : Engine.TableV3.TableBase<LevelVipTable.Row>
        {
            /// <summary>
            /// Row 99 is left out of the maximum VIP level count.
            /// </summary>
            private const int GuestLevel = 99;
            
            /// <summary>
            /// VIP level n is stored at row id n+1, so level 0 is row 1.
            /// </summary>
            public Row GetRow(int level)
            {
                return this[level + 1];
            }

            /// <summary>
            /// With rows 1..N holding levels 0..N-1, the top level is Count - 1. When row 99 also
            /// exists, it adds one to Count, so the result is Count - 2.
            /// </summary>
            public int GetMaxVipLevel()
            {
                if(ContainsRow(GuestLevel))
                    return Count - 2;
                else
                    return Count - 1;
            }
            
            /// <summary>
            /// Starts with level 1, so level 0 is never checked and the result is at least 0.
            /// </summary>
            public int GetLevel(int vipPoint)
            {
                int id = 1;
                while (true)
                {
                    // Example with Set1 = 100 at level 1 and 500 at level 2, and vipPoint = 300:
                    // level 1 passes, level 2 has 500 > 300, so the loop breaks and the method
                    // returns 1.
                    if (GetRow(id) == null || GetRow(id).Set1 > vipPoint)
                        break;

                    id++;
                }

                return id - 1;
            }

            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int Set1 { get; set; }
                [JsonName(2)] public int Set2 { get; set; }
                [JsonName(3)] public int Set3 { get; set; }
                [JsonName(4)] public int Set4 { get; set; }
                [JsonName(5)] public string StringSet5 { get; set; }
                [JsonName(6)] public string StringSet6 { get; set; }
                [JsonName(7)] public int Set7 { get; set; }
                [JsonName(8)] public int Set8 { get; set; }
                [JsonName(9)] public int Set9 { get; set; }
                [JsonName(10)] public int Set10 { get; set; }
                [JsonName(11)] public string StringSet10 { get; set; }
                [JsonName(12)] public int Set11 { get; set; }
                [JsonName(13)] public string StringSet11 { get; set; }
                [JsonName(14)] public float Set12 { get; set; }
                [JsonName(15)] public string StringSet12 { get; set; }
                [JsonName(16)] public float Set13 { get; set; }
                [JsonName(17)] public string StringSet13 { get; set; }
                [JsonName(18)] public float Set14 { get; set; }
                [JsonName(19)] public string StringSet14 { get; set; }
                [JsonName(20)] public float Set15 { get; set; }
                [JsonName(21)] public string StringSet15 { get; set; }
                [JsonName(22)] public float Set16 { get; set; }
                [JsonName(23)] public string StringSet16 { get; set; }
                [JsonName(24)] public float Set17 { get; set; }
                [JsonName(25)] public string StringSet17 { get; set; }
                [JsonName(26)] public float Set18 { get; set; }
                [JsonName(27)] public string StringSet18 { get; set; }
                [JsonName(28)] public float Set19 { get; set; }
                [JsonName(29)] public string StringSet19 { get; set; }
                
                /// <summary>
                /// Set1 is formatted with comma grouping, and Set3, Set4 and Set9 get a percent
                /// sign appended. The listed string columns are returned as stored. Any other
                /// VipSet throws NotSupportedException with a message naming the set.
                /// </summary>
                public string GetSetValueStr(VipSet set)
                {
                    switch (set)
                    {
                        case VipSet.Set_1:
                            return NumberExtension.ExFormatNumberWithComma(Set1);
                        case VipSet.Set_3:
                            return Set3 + "%";
                        case VipSet.Set_4:
                            return Set4 + "%";
                        case VipSet.Set_9:
                            return Set9 + "%";
                        case VipSet.Set_10:
                            return StringSet10;
                        case VipSet.Set_11:
                            return StringSet11;
                        case VipSet.Set_12:
                            return StringSet12;
                        case VipSet.Set_14:
                            return StringSet14;
                        case VipSet.Set_15:
                            return StringSet15;
                        case VipSet.Set_17:
                            return StringSet17;
                        case VipSet.Set_18:
                            return StringSet18;
                        default:
                            throw new System.NotSupportedException("未知的VIP設定 : " + set);
                    }
                }
            }
        }


        public class LevelBetTable : Engine.TableV3.TableBase<LevelBetTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float BetRate { get; set; }
                [JsonName(2)] public int BetUnlock { get; set; }
                [JsonName(3)] public Json BetRange { get; set; }
            }
        }
        
        public class LevelMoneyTable : Engine.TableV3.TableBase<LevelMoneyTable.Row>
        {
            /// <summary>
            /// Finds the bracket row for a level: the last row in the contiguous run from id 2
            /// whose Lv is at or below the level. Row 1 is the fallback and its Lv is never
            /// checked.
            /// </summary>
            private int GetId(int level)
            {
                int id = 1;
                while (true)
                {
                    id++;
                    // Example with Lv 1, 10, 20 at ids 1 to 3 and level = 15: id 2 passes, id 3
                    // has 20 > 15, so the method returns 2. For level = 5, id 2 already fails, so
                    // it returns 1.
                    if (this[id] == null || this[id].Lv > level)
                        break;
                }

                return id - 1;
            }

            /// <summary>
            /// All three award getters share GetId, so they always read the same bracket row for a
            /// given level.
            /// </summary>
            public long GetPaymentHourAwardMoney(int level)
            {
                return this[GetId(level)].Money101;
            }

            public long GetLobbyHourAwardMoney(int level)
            {
                return this[GetId(level)].Money102;
            }

            public int GetLobbyWheelAwardId(int level)
            {
                return this[GetId(level)].Money103;
            }
            
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int Lv { get; set; }
                [JsonName(2)] public float Money1 { get; set; }
                [JsonName(3)] public float Money2 { get; set; }
                [JsonName(4)] public int Money3 { get; set; }
                [JsonName(5)] public long Money101 { get; set; }
                [JsonName(6)] public long Money102 { get; set; }
                [JsonName(7)] public int Money103 { get; set; }
                [JsonName(8)] public int Money104 { get; set; }
            }
        }
    }
}
