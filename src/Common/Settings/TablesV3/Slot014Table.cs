/*
 * Provides cached, typed handles to one slot's tables, each fetched by a "#slot_014#" key from
 * TableManager.GetTable and stored in a private field on the first successful read. Nested
 * TableBase subclasses define Row types whose properties are ordered by JsonName, with Id at index
 * 0. Eight properties follow this pattern, among them Line and Wheel. The container's own ITable
 * members store nothing: the indexer returns a shared empty row, and AddRow and ContainsRow throw.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot014Table : ITable
    {
        /// <summary>
        /// Returns NullableRow.Instance for every id; for example, ids 0 and 99 both yield that
        /// single object.
        /// </summary>
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }

        /// <summary>
        /// NotSupportedException is thrown for any row, including null.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException instead of answering, so generic ITable code cannot query
        /// ids here.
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
        /// The first access fetches "#slot_014#bet_setting", casts it and caches it in _betSetting,
        /// and subsequent accesses return the cache. A null fetch keeps the field null, so the
        /// lookup runs again next time. A table of another type throws InvalidCastException. Every
        /// property below follows this pattern.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_014#bet_setting")); } }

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
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_014#fixed")); } }

        /// <summary>
        /// Row has three columns: Id, PicIndex and SameShift.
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
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_014#symbol")); } }

        /// <summary>
        /// The pay columns X1 to X5 are floats at indices 1 to 5.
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
        public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_014#pay")); } }

        /// <summary>
        /// Each row holds one int, LineId, at index 1, besides Id.
        /// </summary>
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
        private LineTable _line;
        public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_014#line")); } }

        /// <summary>
        /// WheelFormTable and WheelTable rows each declare only Id.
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
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_014#wheel_form")); } }

        public class WheelTable : TableBase<WheelTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }
        private WheelTable _wheel;
        public WheelTable Wheel { get { return _wheel ?? (_wheel = (WheelTable)TableManager.GetTable("#slot_014#wheel")); } }

        /// <summary>
        /// SymbolList is a Json value at index 1.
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
        /// <summary>
        /// The lookup key is the only link to the loaded table, so the "#slot_014#wheel_client"
        /// text must stay as it is for the fetch to keep finding the same table.
        /// </summary>
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_014#wheel_client")); } }

        public class StringRuleTable
        {
            public class Row { }
        }
    }
}
