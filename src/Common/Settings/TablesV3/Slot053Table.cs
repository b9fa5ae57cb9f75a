/*
 * Groups the configuration tables for slot 053 behind one object. Each public property asks
 * TableManager for its sub-table by a "#slot_053#..." key on first read, casts it to the matching
 * nested type and caches it in a private field, so later reads return the same instance without
 * another lookup. Every nested table pairs TableBase with a Row class, whose JsonName indices tie
 * properties to positions. The ITable members serve no rows, so data is reached only through the
 * typed properties.
 */
namespace Common.Settings.TablesV3
{
    using Engine.TableV3;
    using System;

    /// <summary>
    /// Holds sub-tables rather than rows of its own, so it gives nothing useful when handled only
    /// as an ITable.
    /// </summary>
    public class Slot053Table : ITable
    {
        /// <summary>
        /// Each cache field stays null until its property is first read. If TableManager.GetTable
        /// returns null, null is stored, so the next read calls GetTable again.
        /// </summary>
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private LineTable _line;
        private FreeInfoTable _freeInfo;
        private WheelFormTable _wheelForm;
        private WheelTable _wheel;
        private WheelClientTable _wheelClient;

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an ITable
        /// reference. Every id, including ones present in a sub-table, yields NullableRow.Instance
        /// instead of throwing.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get
            {
                return NullableRow.Instance;
            }
        }

        /// <summary>
        /// Any call throws NotSupportedException, so rows for this slot can only exist in the
        /// nested tables.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for every id instead of returning false, so membership has to be checked on a
        /// nested table.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        public FixedTable Fixed
        {
            get
            {
                // The key is "#slot_053#" plus the snake_case form of the property name, for
                // example "#slot_053#free_info" for FreeInfo. The explicit cast throws
                // InvalidCastException if the table registered under the key is another type.
                return this._fixed ?? (this._fixed = (FixedTable) TableManager.GetTable("#slot_053#fixed"));
            }
        }

        public SymbolTable Symbol
        {
            get
            {
                return this._symbol ?? (this._symbol = (SymbolTable) TableManager.GetTable("#slot_053#symbol"));
            }
        }

        public PayTable Pay
        {
            get
            {
                return this._pay ?? (this._pay = (PayTable) TableManager.GetTable("#slot_053#pay"));
            }
        }

        public LineTable Line
        {
            get
            {
                return this._line ?? (this._line = (LineTable) TableManager.GetTable("#slot_053#line"));
            }
        }

        public FreeInfoTable FreeInfo
        {
            get
            {
                return this._freeInfo ?? (this._freeInfo = (FreeInfoTable) TableManager.GetTable("#slot_053#free_info"));
            }
        }

        public WheelFormTable WheelForm
        {
            get
            {
                return this._wheelForm ?? (this._wheelForm = (WheelFormTable) TableManager.GetTable("#slot_053#wheel_form"));
            }
        }

        public WheelTable Wheel
        {
            get
            {
                return this._wheel ?? (this._wheel = (WheelTable) TableManager.GetTable("#slot_053#wheel"));
            }
        }

        public WheelClientTable WheelClient
        {
            get
            {
                return this._wheelClient ?? (this._wheelClient = (WheelClientTable) TableManager.GetTable("#slot_053#wheel_client"));
            }
        }

        /// <summary>
        /// The JsonName numbers run from 0 to 4 in declaration order. The attribute records the
        /// index, not the property name. Renaming a property keeps its mapping, while changing a
        /// number moves the property to another position.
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
        /// X1 to X5 are ints here, but the PayTable rows of slots 054 to 056 declare them as float.
        /// These are separate nested types despite sharing a name.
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

        public class FreeInfoTable : TableBase<FreeInfoTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int WildLow { get; set; }
                [JsonName(2)]
                public int WildHigh { get; set; }
            }
        }

        /// <summary>
        /// Row declares only Id at position 0, and the same holds for WheelTable below.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        public class WheelTable : TableBase<WheelTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        /// <summary>
        /// SymbolList is held as Json, so this class fixes neither its shape nor its element type.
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
