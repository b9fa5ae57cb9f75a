
/*
 * Gathers four settings tables for one game behind a container that loads each from TableManager
 * under a '#mahjongbingo#…' key on first use and caches it. The string table's rows pick their
 * message column by name from TableManager.Language at read time. The container's own ITable
 * members hold no rows: they return NullableRow.Instance for any id and throw
 * NotSupportedException on adding or checking rows. Three further nested classes carry no members
 * and no base type, so they take no part in table loading.
 */
namespace Common.Settings.TablesV3
{
    public class MahjongbingoTable : Engine.TableV3.ITable
    {
        private FixedTable _fixed;
        private ConditionTable _condition;
        private StringTable _string;
        private WheelTable _wheel;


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
        /// Each getter keeps the first non-null table it receives. The cast throws if the
        /// registered table under the key is of another type.
        /// </summary>
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)Engine.TableV3.TableManager.GetTable(@"#mahjongbingo#fixed")); } }
        public ConditionTable Condition { get { return _condition ?? (_condition = (ConditionTable)Engine.TableV3.TableManager.GetTable(@"#mahjongbingo#condition")); } }
        public StringTable String { get { return _string ?? (_string = (StringTable)Engine.TableV3.TableManager.GetTable(@"#mahjongbingo#string")); } }
        public WheelTable Wheel { get { return _wheel ?? (_wheel = (WheelTable)Engine.TableV3.TableManager.GetTable(@"#mahjongbingo#wheel")); } }

        public class FixedTable : Engine.TableV3.TableBase<FixedTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float BValue { get; set; }
                [JsonName(2)] public string BName { get; set; }
                [JsonName(3)] public float CValue { get; set; }
                [JsonName(4)] public string CName { get; set; }
            }
        }

        public class ConditionTable : Engine.TableV3.TableBase<ConditionTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                /// <summary>
                /// The row carries only its id, read from JsonName index 0.
                /// </summary>
                [JsonName(0)] public override int Id { get; set; }
            }
        }

        public class StringTable : Engine.TableV3.TableBase<StringTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string MsgCh { get; set; }
                [JsonName(2)] public string MsgEn { get; set; }

                /// <summary>
                /// Looks up the column by name through the row's string indexer, built as "msg_"
                /// plus the current TableManager.Language. The result is cast to string, so a
                /// non-string value in that column throws InvalidCastException.
                /// </summary>
                public string Msg { get { return (string)this["msg_" + Engine.TableV3.TableManager.Language]; } }
            }
        }

        public class WheelTable : Engine.TableV3.TableBase<WheelTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int PicIdx { get; set; }
            }
        }

        /// <summary>
        /// Neither this class nor the two after it derives from TableBase or declares any column.
        /// </summary>
        public class FixedSicBoTable
        {
            public class Row
            {
            }
        }

        public class OddsTable
        {
            public class Row
            {
            }
        }

        public class StringSicBoTable
        {
            public class Row
            {
            }
        }
    }
}
