/*
 * Presents the seven settings sub-tables of one slot as lazily loaded, typed properties. Each
 * getter asks Engine.TableV3.TableManager for its table once, under a "#slot_043#<name>" key,
 * casts it to the nested type and keeps it in a private field. The container's own ITable members
 * return NullableRow.Instance for every id or throw NotSupportedException, so callers work only
 * with the nested tables. Its symbol rows carry more columns than those of the other slots shown
 * here.
 */
namespace Common.Settings.TablesV3
{
    public class Slot043Table : Engine.TableV3.ITable
    {
        public Slot043Table() { }
        /// <summary>
        /// Gives back NullableRow.Instance no matter which id is asked for, since no rows are
        /// stored at this level.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }
        /// <summary>
        /// Every call throws NotSupportedException; rows are only held by the nested TableBase
        /// subclasses.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Also throws rather than reporting absence, so it cannot serve as an existence check.
        /// </summary>
        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Set on the first read of BetSetting and reused afterwards. A null from GetTable is not
        /// kept, so that lookup is retried on each read.
        /// </summary>
        private Slot043Table.BetSettingTable _betSetting;
        public Slot043Table.BetSettingTable BetSetting
        {
            // A table of another type under this key makes the direct cast throw
            // InvalidCastException.
            get { return _betSetting ?? (_betSetting = (Slot043Table.BetSettingTable)Engine.TableV3.TableManager.GetTable("#slot_043#bet_setting")); }
        }
        private Slot043Table.FixedTable _fixed;
        public Slot043Table.FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (Slot043Table.FixedTable)Engine.TableV3.TableManager.GetTable("#slot_043#fixed")); }
        }
        private Slot043Table.SymbolTable _symbol;
        public Slot043Table.SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (Slot043Table.SymbolTable)Engine.TableV3.TableManager.GetTable("#slot_043#symbol")); }
        }
        private Slot043Table.PayTable _pay;
        public Slot043Table.PayTable Pay
        {
            get { return _pay ?? (_pay = (Slot043Table.PayTable)Engine.TableV3.TableManager.GetTable("#slot_043#pay")); }
        }
        private Slot043Table.LineTable _line;
        public Slot043Table.LineTable Line
        {
            get { return _line ?? (_line = (Slot043Table.LineTable)Engine.TableV3.TableManager.GetTable("#slot_043#line")); }
        }
        private Slot043Table.WheelFormTable _wheelForm;
        public Slot043Table.WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (Slot043Table.WheelFormTable)Engine.TableV3.TableManager.GetTable("#slot_043#wheel_form")); }
        }
        private Slot043Table.WheelClientTable _wheelClient;
        public Slot043Table.WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (Slot043Table.WheelClientTable)Engine.TableV3.TableManager.GetTable("#slot_043#wheel_client")); }
        }
        /// <summary>
        /// Row layout is Id, BetShow as Json and BetSpecail as int, at indices 0 to 2.
        /// </summary>
        public class BetSettingTable : Engine.TableV3.TableBase<Slot043Table.BetSettingTable.Row>
        {
            public BetSettingTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public Json BetShow { get; set; }
                [JsonNameAttribute(2)]
                public int BetSpecail { get; set; }
            }
        }
        public class FixedTable : Engine.TableV3.TableBase<Slot043Table.FixedTable.Row>
        {
            public FixedTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public float BValue { get; set; }
                [JsonNameAttribute(2)]
                public string BName { get; set; }
                [JsonNameAttribute(3)]
                public float CValue { get; set; }
                [JsonNameAttribute(4)]
                public string CName { get; set; }
            }
        }
        public class SymbolTable : Engine.TableV3.TableBase<Slot043Table.SymbolTable.Row>
        {
            public SymbolTable() { }
            /// <summary>
            /// Unlike the SymbolTable rows of the other three slots, which stop at SameShift, this
            /// Row adds ContinuousPic as Json and PicNext and PicPrev as ints at indices 3 to 5.
            /// </summary>
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public int PicIndex { get; set; }
                [JsonNameAttribute(2)]
                public int SameShift { get; set; }
                /// <summary>
                /// Its Json type leaves the shape of the value to the data, unlike the int columns
                /// around it.
                /// </summary>
                [JsonNameAttribute(3)]
                public Json ContinuousPic { get; set; }
                [JsonNameAttribute(4)]
                public int PicNext { get; set; }
                [JsonNameAttribute(5)]
                public int PicPrev { get; set; }
            }
        }
        /// <summary>
        /// Five float columns, X1 to X5, at indices 1 to 5, loaded from "#slot_043#pay".
        /// </summary>
        public class PayTable : Engine.TableV3.TableBase<Slot043Table.PayTable.Row>
        {
            public PayTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public float X1 { get; set; }
                [JsonNameAttribute(2)]
                public float X2 { get; set; }
                [JsonNameAttribute(3)]
                public float X3 { get; set; }
                [JsonNameAttribute(4)]
                public float X4 { get; set; }
                [JsonNameAttribute(5)]
                public float X5 { get; set; }
            }
        }
        /// <summary>
        /// Each row maps its Id to an int LineId at index 1.
        /// </summary>
        public class LineTable : Engine.TableV3.TableBase<Slot043Table.LineTable.Row>
        {
            public LineTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public int LineId { get; set; }
            }
        }
        /// <summary>
        /// Rows hold Id alone; no WheelTable accompanies this form table in this slot.
        /// </summary>
        public class WheelFormTable : Engine.TableV3.TableBase<Slot043Table.WheelFormTable.Row>
        {
            public WheelFormTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
            }
        }
        /// <summary>
        /// SymbolList is an untyped Json column at index 1, so its contents are not described by
        /// this class.
        /// </summary>
        public class WheelClientTable : Engine.TableV3.TableBase<Slot043Table.WheelClientTable.Row>
        {
            public WheelClientTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public Json SymbolList { get; set; }
            }
        }
    }
}
