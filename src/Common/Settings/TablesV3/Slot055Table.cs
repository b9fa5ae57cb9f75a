/*
 * Provides the configuration tables of slot 055, each fetched lazily from TableManager by a
 * "#slot_055#..." key and cached after the first successful cast. Besides the bet, fixed, symbol,
 * pay and wheel tables, it adds a Roulette table whose rows hold combo data as Json. Its PayTable
 * is wider than the other slots', with fifteen float columns. Rows map properties by JsonName
 * index, and the ITable members do not serve rows.
 */
namespace Common.Settings.TablesV3
{
    using Engine.TableV3;
    using System;

    /// <summary>
    /// A container of typed sub-tables, which its typed properties give access to rather than the
    /// ITable interface.
    /// </summary>
    public class Slot055Table : ITable
    {
        /// <summary>
        /// Each field caches one sub-table after its property's first read. Until then, or while
        /// the lookup returns null, it stays null.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private RouletteTable _roulette;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;

        /// <summary>
        /// Ignores the id and always returns the shared NullableRow.Instance.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get
            {
                return NullableRow.Instance;
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call, so this object cannot gain rows.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException instead of reporting whether the id exists.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        public BetSettingTable BetSetting
        {
            get
            {
                // Uses the key "#slot_055#bet_setting" and stores the cast result. A table of
                // another type under that key causes InvalidCastException on this read.
                return this._betSetting ?? (this._betSetting = (BetSettingTable) TableManager.GetTable("#slot_055#bet_setting"));
            }
        }

        public FixedTable Fixed
        {
            get
            {
                return this._fixed ?? (this._fixed = (FixedTable) TableManager.GetTable("#slot_055#fixed"));
            }
        }

        public SymbolTable Symbol
        {
            get
            {
                return this._symbol ?? (this._symbol = (SymbolTable) TableManager.GetTable("#slot_055#symbol"));
            }
        }

        public PayTable Pay
        {
            get
            {
                return this._pay ?? (this._pay = (PayTable) TableManager.GetTable("#slot_055#pay"));
            }
        }

        public RouletteTable Roulette
        {
            get
            {
                // Follows the same lookup and caching pattern as the others, with the key
                // "#slot_055#roulette".
                return this._roulette ?? (this._roulette = (RouletteTable) TableManager.GetTable("#slot_055#roulette"));
            }
        }

        public WheelFormTable WheelForm
        {
            get
            {
                return this._wheelForm ?? (this._wheelForm = (WheelFormTable) TableManager.GetTable("#slot_055#wheel_form"));
            }
        }

        public WheelClientTable WheelClient
        {
            get
            {
                return this._wheelClient ?? (this._wheelClient = (WheelClientTable) TableManager.GetTable("#slot_055#wheel_client"));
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
        /// Row declares only Id and PicIndex. There is no SameShift at position 2, unlike the
        /// SymbolTable rows of slots 053, 054 and 056.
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
        /// X1 to X15 take JsonName positions 1 to 15, one more than their suffix. Adding a column
        /// means using the next free index, 16, so that existing positions stay unchanged.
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
                [JsonName(10)]
                public float X10 { get; set; }
                [JsonName(11)]
                public float X11 { get; set; }
                [JsonName(12)]
                public float X12 { get; set; }
                [JsonName(13)]
                public float X13 { get; set; }
                [JsonName(14)]
                public float X14 { get; set; }
                [JsonName(15)]
                public float X15 { get; set; }
            }
        }

        /// <summary>
        /// Type, TypeValue and ComboNumber are ints, while Combo and ComboWeights are Json. Nothing
        /// in this row ties ComboNumber to the sizes of either Json value, so any such agreement
        /// rests on the data.
        /// </summary>
        public class RouletteTable : TableBase<RouletteTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Type { get; set; }
                [JsonName(2)]
                public int TypeValue { get; set; }
                [JsonName(3)]
                public int ComboNumber { get; set; }
                [JsonName(4)]
                public Json Combo { get; set; }
                [JsonName(5)]
                public Json ComboWeights { get; set; }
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
        /// Its Row has the same Id and SymbolList layout as the WheelClientTable of every other
        /// slot in these files.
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

        /// <summary>
        /// Unlike the other nested types, it derives from no base class, its Row declares no
        /// properties and no accessor above returns it.
        /// </summary>
        public class TreasuryTable
        {
            public class Row
            {
            }
        }
    }
}
