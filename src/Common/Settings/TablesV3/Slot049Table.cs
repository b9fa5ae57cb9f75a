/*
 * Bundles the tables stored under the "#slot_049#" key prefix into one ITable object and hands
 * them out through typed properties. The nested Row classes fix each table's columns, Id always at
 * JsonName index 0 and the rest numbered in order from 1. A property asks TableManager for its
 * table by key only while its cache field is null, casts the result to the nested type and keeps
 * it, so repeated reads reuse one object. The wrapper itself stores no rows: its indexer returns
 * NullableRow.Instance and its AddRow and ContainsRow throw NotSupportedException.
 */
using System;
using Engine.TableV3;
namespace Common.Settings.TablesV3
{
    public class Slot049Table : ITable
    {
        #region table definition
        /// <summary>
        /// Yields NullableRow.Instance for any id, whether or not a nested table has that id.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get
            {
                return NullableRow.Instance;
            }
        }
        /// <summary>
        /// Throws NotSupportedException whatever row is passed, null included.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Throws instead of answering, so no id check can be made against this wrapper.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// BetShow is kept as raw Json and BetSpecail as an int at index 2.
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
        /// After Id come BValue and BName at indexes 1 and 2, then CValue and CName at 3 and 4.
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
        /// Pay values sit in this table, keyed "#slot_049#basepay", rather than a Pay table; it has
        /// five float columns X1 to X5 at indexes 1 to 5.
        /// </summary>
        public class BasepayTable : TableBase<BasepayTable.Row>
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
        /// <summary>
        /// One int column, LineId, at index 1 after Id.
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
        /// <summary>
        /// Weight is kept as raw Json, so its values are interpreted by whatever code reads this
        /// row.
        /// </summary>
        public class SsMainTable : TableBase<SsMainTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json Weight { get; set; }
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
        /// SymbolList is stored as Json with no checks in this class.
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
        #endregion
        /// <summary>
        /// Cache fields are null until their properties are first read and are never reset here.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private BasepayTable _basepay;
        private LineTable _line;
        private SsMainTable _ssMain;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;
        public BetSettingTable BetSetting
        {
            get
            {
                // Returns the cached table when present; otherwise it fetches
                // "#slot_049#bet_setting", casts it and stores it, so a table of another type
                // throws InvalidCastException and a null result is looked up again on each read.
                return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_049#bet_setting"));
            }
        }
        public FixedTable Fixed
        {
            get
            {
                return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_049#fixed"));
            }
        }
        public SymbolTable Symbol
        {
            get
            {
                return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_049#symbol"));
            }
        }
        public BasepayTable Basepay
        {
            get
            {
                // Same lazy pattern, keyed by "#slot_049#basepay"; the key and the cast type must
                // name the same table.
                return _basepay ?? (_basepay = (BasepayTable)TableManager.GetTable("#slot_049#basepay"));
            }
        }
        public LineTable Line
        {
            get
            {
                return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_049#line"));
            }
        }
        public SsMainTable SsMain
        {
            get
            {
                // Fetched and cached under "#slot_049#ss_main" on first read.
                return _ssMain ?? (_ssMain = (SsMainTable)TableManager.GetTable("#slot_049#ss_main"));
            }
        }
        public WheelFormTable WheelForm
        {
            get
            {
                return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_049#wheel_form"));
            }
        }
        public WheelClientTable WheelClient
        {
            get
            {
                // Last cached property, keyed by "#slot_049#wheel_client".
                return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_049#wheel_client"));
            }
        }
    }
}
