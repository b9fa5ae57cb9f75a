/*
 * Gathers the slot_007 settings tables into one object. Each nested class declares a table and its
 * Row, and numbers the Row's properties with JsonName indexes. The public properties resolve their
 * table from TableManager.GetTable by a "#slot_007#name" key only on first read, then return the
 * cached field. The ITable indexer, AddRow and ContainsRow expose no data, since one returns a
 * shared empty row and the others throw.
 */
using Engine.TableV3;
using System;

namespace Common.Settings.TablesV3
{
    public class Slot007Table : ITable
    {
        /// <summary>
        /// Id at index 0, then BetShow as a Json value and BetSpecail as an int; each Row in this
        /// file keeps Id at 0, with the rest following in declaration order.
        /// </summary>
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
        /// <summary>
        /// Holds two float values, each followed by a string: B at indexes 1–2 and C at 3–4.
        /// </summary>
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
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }
        }
        /// <summary>
        /// Five floats, X1 to X5, at indexes 1 to 5 after the Id.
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
            }
        }
        public class LineTable : TableBase<LineTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int LineId { get; set; }
            }
        }

        /// <summary>
        /// Id is its only column.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        /// <summary>
        /// A plain class with an empty Row that does not derive from TableBase; no field or
        /// property of Slot007Table uses it.
        /// </summary>
        public class WheelTable
        {
            public class Row
            {

            }
        }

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

        public class StringRuleTable : TableBase<StringRuleTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string MsgEn { get; set; }
                [JsonName(2)]
                public string MsgCh { get; set; }
            }
        }

        /// <summary>
        /// The fields are null until first access. Each then holds whatever its property's cast of
        /// GetTable returned.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private LineTable _line;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;
        private StringRuleTable _stringRule;

        public Slot007Table() { }

        /// <summary>
        /// The same NullableRow.Instance comes back for any id, so this indexer never reveals a
        /// row.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }
        /// <summary>
        /// Throws NotSupportedException on every call, whatever the argument.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Never returns a value; every id throws NotSupportedException.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// GetTable runs while the field is null. A null result is kept, so the lookup is repeated
        /// on the next read. A wrong runtime type throws InvalidCastException on the first read.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_007#bet_setting")); } }
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_007#fixed")); } }
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_007#symbol")); } }
        public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_007#pay")); } }
        public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_007#line")); } }
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_007#wheel_form")); } }
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_007#wheel_client")); } }
        /// <summary>
        /// As on each line above, the key suffix and the cast type have to match, or the first read
        /// of the property throws.
        /// </summary>
        public StringRuleTable StringRule { get { return _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_007#string_rule")); } }
    }
}
