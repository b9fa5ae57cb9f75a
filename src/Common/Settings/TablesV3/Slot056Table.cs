/*
 * Collects the eight configuration tables of slot 056, each loaded on demand from TableManager
 * under a "#slot_056#..." key, cast to its nested type and cached for reuse. It repeats the bet,
 * fixed, symbol, pay, line and wheel tables of the earlier slots and adds a BonusInfo table of
 * integer bonus values. Row properties map by JsonName index, and ITable access serves no rows.
 */
namespace Common.Settings.TablesV3
{
    using Engine.TableV3;
    using System;

    /// <summary>
    /// Any ITable-level row access on this object either yields NullableRow.Instance or throws, so
    /// real data comes only from the typed properties.
    /// </summary>
    public class Slot056Table : ITable
    {
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        /// <summary>
        /// Like the other cache fields, it stays null until BonusInfo is first read with a non-null
        /// lookup result.
        /// </summary>
        private BonusInfoTable _bonusInfo;
        private SymbolTable _symbol;
        private PayTable _pay;
        private LineTable _line;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;

        /// <summary>
        /// Returns NullableRow.Instance for every id, since rows live in the nested tables.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get
            {
                return NullableRow.Instance;
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call; rows are not accepted here.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException instead of answering true or false for the id.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        public BetSettingTable BetSetting
        {
            get
            {
                return this._betSetting ?? (this._betSetting = (BetSettingTable) TableManager.GetTable("#slot_056#bet_setting"));
            }
        }

        public FixedTable Fixed
        {
            get
            {
                return this._fixed ?? (this._fixed = (FixedTable) TableManager.GetTable("#slot_056#fixed"));
            }
        }

        public BonusInfoTable BonusInfo
        {
            get
            {
                // The key "#slot_056#bonus_info" follows the snake_case form of the property name.
                // An object of another type under that key makes the cast throw
                // InvalidCastException.
                return this._bonusInfo ?? (this._bonusInfo = (BonusInfoTable) TableManager.GetTable("#slot_056#bonus_info"));
            }
        }

        public SymbolTable Symbol
        {
            get
            {
                return this._symbol ?? (this._symbol = (SymbolTable) TableManager.GetTable("#slot_056#symbol"));
            }
        }

        public PayTable Pay
        {
            get
            {
                return this._pay ?? (this._pay = (PayTable) TableManager.GetTable("#slot_056#pay"));
            }
        }

        public LineTable Line
        {
            get
            {
                // The same LineTable layout as slot 053's, but cached separately under the key
                // "#slot_056#line".
                return this._line ?? (this._line = (LineTable) TableManager.GetTable("#slot_056#line"));
            }
        }

        public WheelFormTable WheelForm
        {
            get
            {
                return this._wheelForm ?? (this._wheelForm = (WheelFormTable) TableManager.GetTable("#slot_056#wheel_form"));
            }
        }

        public WheelClientTable WheelClient
        {
            get
            {
                return this._wheelClient ?? (this._wheelClient = (WheelClientTable) TableManager.GetTable("#slot_056#wheel_client"));
            }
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
        /// BonusPay and BonusColor are both ints at positions 1 and 2. Their meaning is left to
        /// code that reads them.
        /// </summary>
        public class BonusInfoTable : TableBase<BonusInfoTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int BonusPay { get; set; }
                [JsonName(2)]
                public int BonusColor { get; set; }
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
                /// <summary>
                /// SameShift is present here at position 2, as in slots 053 and 054 but not 055.
                /// </summary>
                [JsonName(2)]
                public int SameShift { get; set; }
            }
        }

        /// <summary>
        /// X1 to X5 are float, matching slots 054 and 055 rather than the int columns of slot 053.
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

        /// <summary>
        /// Row has Id at 0 and LineId at 1. Id and LineId are separate columns, so they need not be
        /// equal.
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

        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        /// <summary>
        /// SymbolList is Json, so this class gives it no fixed element type or length.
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
