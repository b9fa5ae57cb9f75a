/*
 * Holds the ten settings tables of slot_021 and loads each one from TableManager only when its
 * property is first read. Every property follows the same step: it returns the cached field if
 * that field is set; otherwise it calls GetTable with a "#slot_021#<name>" key, casts the result
 * to its nested type and stores it. Line data is split into two tables with the same row shape,
 * line_base and line_free, and a string_rule table carries text in two languages. As an ITable the
 * object stores nothing itself: the indexer yields NullableRow.Instance and the two mutating or
 * probing members throw NotSupportedException.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot021Table : ITable
    {
        /// <summary>
        /// Each field is a per-instance cache. Two Slot021Table objects each call GetTable once for
        /// the same key.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private LineBaseTable _lineBase;
        private LineFreeTable _lineFree;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;
        private StringRuleTable _stringRule;
        private PathTable _path;

        /// <summary>
        /// This returns the shared NullableRow.Instance whatever id is passed. Rows live in the
        /// nested tables.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// Only TableManager fills the nested tables, so adding a row to this aggregate is refused
        /// with NotSupportedException.
        /// </summary>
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
            get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_021#bet_setting")); }
        }

        public FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_021#fixed")); }
        }

        public SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_021#symbol")); }
        }

        public PayTable Pay
        {
            get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_021#pay")); }
        }

        public LineBaseTable LineBase
        {
            // Even though the row types match, line_base and line_free have separate keys, fields
            // and types, so each is fetched and cached on its own.
            get { return _lineBase ?? (_lineBase = (LineBaseTable)TableManager.GetTable("#slot_021#line_base")); }
        }

        public LineFreeTable LineFree
        {
            get { return _lineFree ?? (_lineFree = (LineFreeTable)TableManager.GetTable("#slot_021#line_free")); }
        }

        public WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_021#wheel_form")); }
        }

        public WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_021#wheel_client")); }
        }

        public StringRuleTable StringRule
        {
            // A table registered under this key with another type throws InvalidCastException
            // here, and _stringRule stays null.
            get { return _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_021#string_rule")); }
        }

        public PathTable Path
        {
            get { return _path ?? (_path = (PathTable)TableManager.GetTable("#slot_021#path")); }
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
        /// There are six int pay columns, at indexes 1 to 6, one more than Slot018.
        /// </summary>
        public class PayTable : TableBase<PayTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int X1 { get; set; }
                [JsonName(2)]
                public int X2 { get; set; }
                [JsonName(3)]
                public int X3 { get; set; }
                [JsonName(4)]
                public int X4 { get; set; }
                [JsonName(5)]
                public int X5 { get; set; }
                [JsonName(6)]
                public int X6 { get; set; }
            }
        }

        public class LineBaseTable : TableBase<LineBaseTable.Row>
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
        /// This has the same layout as LineBaseTable, with Id at 0 and LineId at 1, but it is a
        /// distinct type, so rows of one cannot be cast to the other.
        /// </summary>
        public class LineFreeTable : TableBase<LineFreeTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int LineId { get; set; }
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

        /// <summary>
        /// Each row has two string messages: MsgEn at index 1 and MsgCh at index 2.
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

        /// <summary>
        /// The layout matches Slot018's PathTable: float Time at 1 and Json PathPoins at 2.
        /// </summary>
        public class PathTable : TableBase<PathTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float Time { get; set; }
                [JsonName(2)]
                public Json PathPoins { get; set; }
            }
        }

        /// <summary>
        /// Unlike the other nested tables, this one derives from no base class, its Row has no
        /// members, and no property of Slot021Table returns it.
        /// </summary>
        public class LineTable
        {
            public class Row
            {
            }
        }
    }
}
