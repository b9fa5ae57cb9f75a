/*
 * Gives typed access to the slot_017 configuration tables. Nested classes give the row layout of
 * each table. Properties load each table from TableManager on first read under a "#slot_017#…" key
 * and keep it in a private field. Alongside the symbol table, slot_017 adds a Feature1ClientSymbol
 * table with the same columns, and it has a Wheel table as slot_016 does. Its pay values are
 * float. The container's own ITable members provide no rows: the indexer yields
 * NullableRow.Instance and the other two throw NotSupportedException.
 */
using Engine.TableV3;
using System;

namespace Common.Settings.TablesV3
{
    public class Slot017Table : ITable
    {
        /// <summary>
        /// Row properties carry JsonName indices from 0 (Id) upward, one index per column.
        /// </summary>
        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// A Json value, kept as such for the caller to read, unlike the plain int column
                /// that follows.
                /// </summary>
                [JsonName(1)]
                public Json BetShow { get; set; }
                [JsonName(2)]
                public int BetSpecail { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Two float values, B and C, each stored with a string name column.
        /// </summary>
        public class FixedTable : TableBase<FixedTable.Row>
        {
            #region Row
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
            #endregion
        }
        /// <summary>
        /// Symbol rows hold PicIndex and SameShift as integers under each id.
        /// </summary>
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Same columns as SymbolTable (Id, PicIndex, SameShift), but loaded from its own key, so
        /// its rows are kept apart from the main symbol table.
        /// </summary>
        public class Feature1ClientSymbolTable : TableBase<Feature1ClientSymbolTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// X1 to X5 are float here, so pay values may be fractional.
        /// </summary>
        public class PayTable : TableBase<PayTable.Row>
        {
            #region Row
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
            #endregion
        }
        /// <summary>
        /// Each row Id maps to a LineId.
        /// </summary>
        public class LineTable : TableBase<LineTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int LineId { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Rows here and in WheelTable carry only an Id column.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
            #endregion
        }
        public class WheelTable : TableBase<WheelTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// SymbolList is held as a Json value for the caller to parse.
        /// </summary>
        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json SymbolList { get; set; }
            }
            #endregion
        }

        /// <summary>
        /// All cache fields start null and are set by the matching property on first read.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private Feature1ClientSymbolTable _feature1ClientSymbol;
        private PayTable _pay;
        private LineTable _line;
        private WheelFormTable _wheelForm;
        private WheelTable _wheel;
        private WheelClientTable _wheelClient;


        /// <summary>
        /// The first read fetches the table by key, casts it and stores it, and later reads return
        /// the stored table. A null from GetTable leaves the field unset, so the fetch repeats on
        /// the next read. A table of the wrong type throws InvalidCastException at the cast.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_017#bet_setting")); } }
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_017#fixed")); } }
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_017#symbol")); } }
        /// <summary>
        /// Same lazy pattern as the other properties, using the "#slot_017#feature1_client_symbol"
        /// key.
        /// </summary>
        public Feature1ClientSymbolTable Feature1ClientSymbol { get { return _feature1ClientSymbol ?? (_feature1ClientSymbol = (Feature1ClientSymbolTable)TableManager.GetTable("#slot_017#feature1_client_symbol")); } }
        public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_017#pay")); } }
        public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_017#line")); } }
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_017#wheel_form")); } }
        public WheelTable Wheel { get { return _wheel ?? (_wheel = (WheelTable)TableManager.GetTable("#slot_017#wheel")); } }
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_017#wheel_client")); } }


        #region ITable
        /// <summary>
        /// Gives NullableRow.Instance for any id, since rows are held only by the nested tables.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }
        /// <summary>
        /// Throws NotSupportedException; the container does not accept rows.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Throws NotSupportedException instead of answering, so callers treating this as an ITable
        /// must avoid this member.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
