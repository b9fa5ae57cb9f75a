/*
 * Gives typed, lazily cached access to the six settings tables of slot_019, each fetched once from
 * TableManager under a "#slot_019#<name>" key. A property returns its cached field when it is set;
 * otherwise it calls GetTable, casts the result and stores it, so callers never need to call these
 * properties in any particular order. The nested classes fix each table's row layout through
 * JsonName indexes. Seen as an ITable, the object is a container only: every id maps to
 * NullableRow.Instance, and AddRow and ContainsRow throw NotSupportedException.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot019Table : ITable
    {
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;

        /// <summary>
        /// Explicit interface members are hidden on a Slot019Table variable and take effect only
        /// when the object is used as an ITable.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        public BetSettingTable BetSetting
        {
            // The key string must match the name the table is registered under in TableManager. A
            // table of another type fails the cast on first read.
            get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_019#bet_setting")); }
        }

        public FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_019#fixed")); }
        }

        public SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_019#symbol")); }
        }

        public PayTable Pay
        {
            get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_019#pay")); }
        }

        public WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_019#wheel_form")); }
        }

        public WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_019#wheel_client")); }
        }

        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json BetShow { get; set; }
                [JsonName(2)]
                public int BetSpecail { get; set; }
            }
        }

        public class FixedTable : TableBase<FixedTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float BValue { get; set; }
                [JsonName(2)]
                public string BName { get; set; }
                [JsonName(3)]
                public float CValue { get; set; }
                [JsonName(4)]
                public string CName { get; set; }
            }
        }

        /// <summary>
        /// Unlike the symbol tables of slot_018, slot_020 and slot_021, this row has no SameShift,
        /// so only indexes 0 and 1 are mapped.
        /// </summary>
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
            }
        }

        /// <summary>
        /// This game has nine float columns, at indexes 1 to 9, which is more than any other pay
        /// table here. Because the values are float, fractional entries are kept as they are.
        /// </summary>
        public class PayTable : TableBase<PayTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float X1 { get; set; }
                [JsonName(2)]
                public float X2 { get; set; }
                [JsonName(3)]
                public float X3 { get; set; }
                [JsonName(4)]
                public float X4 { get; set; }
                [JsonName(5)]
                public float X5 { get; set; }
                [JsonName(6)]
                public float X6 { get; set; }
                [JsonName(7)]
                public float X7 { get; set; }
                [JsonName(8)]
                public float X8 { get; set; }
                [JsonName(9)]
                public float X9 { get; set; }
            }
        }

        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        /// <summary>
        /// SymbolList is held as a raw Json value, with index 1 after Id.
        /// </summary>
        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json SymbolList { get; set; }
            }
        }
    }
}
