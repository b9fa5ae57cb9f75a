/*
 * Collects seven typed table handles for one slot, each resolved through TableManager.GetTable
 * with a "#slot_012#" key. Each handle is kept in a private field after its first successful
 * fetch. Each nested TableBase subclass defines a Row whose properties are numbered by JsonName,
 * with Id at 0. Read through ITable, the container holds no rows: its indexer answers with a
 * shared empty row, and its add and contains members throw.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot012Table : ITable
    {
        /// <summary>
        /// Ignores id, so every lookup through ITable, whatever the number, returns the one
        /// NullableRow.Instance.
        /// </summary>
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }

        /// <summary>
        /// Throws NotSupportedException; rows belong to the nested tables, not to this container.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws instead of reporting absence, so membership checks must go to a nested table.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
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
        private BetSettingTable _betSetting;
        /// <summary>
        /// The first read fetches "#slot_012#bet_setting" and casts it to BetSettingTable. Later
        /// reads reuse _betSetting. If GetTable yields null, the field stays null and the lookup
        /// repeats on the next read. A table of the wrong type throws InvalidCastException at the
        /// cast. The other properties work the same way.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_012#bet_setting")); } }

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
        private FixedTable _fixed;
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_012#fixed")); } }

        /// <summary>
        /// Row stops at PicIndex and SameShift, three columns in all.
        /// </summary>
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
        private SymbolTable _symbol;
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_012#symbol")); } }

        /// <summary>
        /// X1 to X5 are float columns at JsonName indices 1 to 5.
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
        private PayTable _pay;
        public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_012#pay")); } }

        /// <summary>
        /// Row declares only the Id column at index 0.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }
        private WheelFormTable _wheelForm;
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_012#wheel_form")); } }

        /// <summary>
        /// SymbolList is held as a Json value; the row type does not fix its inner shape.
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
        private WheelClientTable _wheelClient;
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_012#wheel_client")); } }

        /// <summary>
        /// Rows hold MsgEn and MsgCh strings at indices 1 and 2.
        /// </summary>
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
        private StringRuleTable _stringRule;
        /// <summary>
        /// The string key alone selects the table, so it must keep the "#slot_012#" prefix shared
        /// by every key in this class.
        /// </summary>
        public StringRuleTable StringRule { get { return _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_012#string_rule")); } }
    }
}
