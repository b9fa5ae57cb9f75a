/*
 * Groups the config tables of slot 001 behind properties that fetch each table from TableManager
 * by a "#slot_001#..." key on first read, cast it and cache it. These cover bet settings, fixed
 * values, symbols, the main and free pay tables, lines, wheels and rule strings. The group holds
 * no rows: its ITable members return a placeholder or throw. The nested classes declare only row
 * shapes, keyed by JsonName indexes.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot001Table : ITable
    {
        /// <summary>
        /// Every property here follows the same lazy pattern: the field is null until first read
        /// and is then reused. A null result from GetTable leaves the field null, so the lookup
        /// repeats on the next read. A table of the wrong type makes the cast throw.
        /// </summary>
        BetSettingTable _betSetting;
        public BetSettingTable BetSetting => _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_001#bet_setting"));
        FixedTable _fixed;
        public FixedTable Fixed => _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_001#fixed"));
        SymbolTable _symbol;
        public SymbolTable Symbol => _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_001#symbol"));
        PayMainTable _payMain;
        public PayMainTable PayMain => _payMain ?? (_payMain = (PayMainTable)TableManager.GetTable("#slot_001#pay_main"));
        PayFreeTable _payFree;
        public PayFreeTable PayFree => _payFree ?? (_payFree = (PayFreeTable)TableManager.GetTable("#slot_001#pay_free"));
        LineTable _line;
        public LineTable Line => _line ?? (_line = (LineTable)TableManager.GetTable("#slot_001#line"));
        WheelFormTable _wheelForm;
        public WheelFormTable WheelForm => _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_001#wheel_form"));
        WheelTable _wheel;
        public WheelTable Wheel => _wheel ?? (_wheel = (WheelTable)TableManager.GetTable("#slot_001#wheel"));
        WheelClientTable _wheelClient;
        public WheelClientTable WheelClient => _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_001#wheel_client"));
        StringRuleTable _stringRule;
        public StringRuleTable StringRule => _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_001#string_rule"));

        #region 程式用
        /// <summary>
        /// Any id yields NullableRow.Instance, because the real rows live in the nested tables
        /// reached through the properties above.
        /// </summary>
        ITableRow ITable.this[int id] => NullableRow.Instance;

        /// <summary>
        /// Rejected with NotSupportedException, as is ContainsRow, because this class only groups
        /// tables and stores no rows.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        #endregion


        #region TableClass

        public class BetSettingTable : TableBase< BetSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// BetShow is raw Json, so the shape of its contents is up to the code reading this
                /// column.
                /// </summary>
                [JsonName(1)] public Json BetShow { get; set; } // 顯示下注數
                [JsonName(2)] public int BetSpecail { get; set; } // 會影響倍數表的數值
            }
        }
        public class FixedTable : TableBase<FixedTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// Per the notes, B is added to the current bet and C multiplies it. With a bet of
                /// 100, a BValue of 5 gives 105 and a CValue of 2 gives 200.
                /// </summary>
                [JsonName(1)] public float BValue { get; set; } // 是b數值 + 當前bet
                [JsonName(2)] public string BName { get; set; } 
                [JsonName(3)] public float CValue { get; set; } // 是c數值 * 當前bet
                [JsonName(4)] public string CName { get; set; }
            }
        }
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// PicIndex and SameShift are plain ints, and SameShift works as a yes/no flag only
                /// by convention.
                /// </summary>
                [JsonName(1)] public int PicIndex { get; set; } // 圖示
                [JsonName(2)] public int SameShift { get; set; } // 是否是概率同步
            }
        }

        /// <summary>
        /// PayMain and PayFree rows have the same six float columns, X1 to X6, at indexes 1 to 6.
        /// They stay separate classes so each one binds to its own key, pay_main or pay_free.
        /// </summary>
        public class PayMainTable : TableBase<PayMainTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float X1 { get; set; }
                [JsonName(2)] public float X2 { get; set; }
                [JsonName(3)] public float X3 { get; set; }
                [JsonName(4)] public float X4 { get; set; }
                [JsonName(5)] public float X5 { get; set; }
                [JsonName(6)] public float X6 { get; set; }
            }
        }
        public class PayFreeTable : TableBase<PayFreeTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float X1 { get; set; }
                [JsonName(2)] public float X2 { get; set; }
                [JsonName(3)] public float X3 { get; set; }
                [JsonName(4)] public float X4 { get; set; }
                [JsonName(5)] public float X5 { get; set; }
                [JsonName(6)] public float X6 { get; set; }
            }
        }

        /// <summary>
        /// LineId is a column separate from Id, so a row's id and the line it names need not be
        /// equal.
        /// </summary>
        public class LineTable : TableBase<LineTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int LineId { get; set; }
            }
        }

        /// <summary>
        /// WheelForm and Wheel rows map no column beyond Id.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
            }
        }

        public class WheelTable : TableBase<WheelTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
            }
        }

        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// SymbolList is kept as raw Json, so the reader decides how to walk its entries.
                /// </summary>
                [JsonName(1)] public Json SymbolList { get; set; }
            }
        }

        public class StringRuleTable : TableBase<StringRuleTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                /// <summary>
                /// Unlike StringSicBoTable, this string table has no language helper. English sits
                /// at index 1 and Chinese at index 2, the reverse of the sic bo table's order.
                /// </summary>
                [JsonName(1)] public string MsgEn { get; set; }
                [JsonName(2)] public string MsgCh { get; set; }
            }
        }

        public class PayTable
        {
            public class Row
            {
            }
        }

        public class FreeWheelTable
        {
            public class Row
            {
            }
        }

        #endregion
    }
}
