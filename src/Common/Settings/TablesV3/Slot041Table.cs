/*
 * Groups one slot's seven settings sub-tables behind typed properties. The first time a property
 * is read, it fetches its table from Engine.TableV3.TableManager under a key of the form
 * "#slot_041#<name>" and then keeps it in a private field. The outer class is itself an ITable,
 * but it holds no rows of its own: the explicit ITable indexer returns the shared
 * NullableRow.Instance, and adding or probing rows throws. Each nested table derives from
 * TableBase over its own Row type, whose properties are tagged with JsonNameAttribute indices that
 * start at 0 for Id.
 */
namespace Common.Settings.TablesV3
{
    public class Slot041Table : Engine.TableV3.ITable
    {
        public Slot041Table() { }
        /// <summary>
        /// Every id, whether any nested table holds it or not, yields the same
        /// NullableRow.Instance. Code that reaches this object as an ITable therefore never gets
        /// real data; rows are only reachable through the typed properties below.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }
        /// <summary>
        /// Implemented explicitly, so it is reachable only through an ITable reference, and every
        /// call throws NotSupportedException. No rows can be fed into this container itself.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Throws rather than answering false, so a caller that checks ContainsRow before using the
        /// indexer fails here instead of falling through to NullableRow.Instance.
        /// </summary>
        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Null until Fixed is first read. The ?? in the getter stores whatever GetTable returns,
        /// so a null result is not remembered and the lookup runs again on the next read.
        /// </summary>
        private Slot041Table.FixedTable _fixed;
        public Slot041Table.FixedTable Fixed
        {
            // The direct cast throws InvalidCastException if the table registered under this key
            // is not a Slot041Table.FixedTable. The key string and the nested type must therefore
            // change together.
            get { return _fixed ?? (_fixed = (Slot041Table.FixedTable)Engine.TableV3.TableManager.GetTable("#slot_041#fixed")); }
        }
        private Slot041Table.SymbolTable _symbol;
        public Slot041Table.SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (Slot041Table.SymbolTable)Engine.TableV3.TableManager.GetTable("#slot_041#symbol")); }
        }
        private Slot041Table.PayTable _pay;
        public Slot041Table.PayTable Pay
        {
            get { return _pay ?? (_pay = (Slot041Table.PayTable)Engine.TableV3.TableManager.GetTable("#slot_041#pay")); }
        }
        private Slot041Table.LineTable _line;
        public Slot041Table.LineTable Line
        {
            get { return _line ?? (_line = (Slot041Table.LineTable)Engine.TableV3.TableManager.GetTable("#slot_041#line")); }
        }
        private Slot041Table.WheelFormTable _wheelForm;
        public Slot041Table.WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (Slot041Table.WheelFormTable)Engine.TableV3.TableManager.GetTable("#slot_041#wheel_form")); }
        }
        private Slot041Table.WheelTable _wheel;
        public Slot041Table.WheelTable Wheel
        {
            get { return _wheel ?? (_wheel = (Slot041Table.WheelTable)Engine.TableV3.TableManager.GetTable("#slot_041#wheel")); }
        }
        private Slot041Table.WheelClientTable _wheelClient;
        public Slot041Table.WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (Slot041Table.WheelClientTable)Engine.TableV3.TableManager.GetTable("#slot_041#wheel_client")); }
        }
        public class FixedTable : Engine.TableV3.TableBase<Slot041Table.FixedTable.Row>
        {
            public FixedTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                /// <summary>
                /// The indices run 0 to 4 in declaration order with no gaps. A new column needs the
                /// next free index, and renumbering an existing one changes which stored value
                /// lands in which property.
                /// </summary>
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
        public class SymbolTable : Engine.TableV3.TableBase<Slot041Table.SymbolTable.Row>
        {
            public SymbolTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public int PicIndex { get; set; }
                [JsonNameAttribute(2)]
                public int SameShift { get; set; }
            }
        }
        public class PayTable : Engine.TableV3.TableBase<Slot041Table.PayTable.Row>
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
        public class LineTable : Engine.TableV3.TableBase<Slot041Table.LineTable.Row>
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
        public class WheelFormTable : Engine.TableV3.TableBase<Slot041Table.WheelFormTable.Row>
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
        /// Of the four slot containers here, only this one exposes a WheelTable. Like
        /// WheelFormTable, its Row holds nothing beyond Id.
        /// </summary>
        public class WheelTable : Engine.TableV3.TableBase<Slot041Table.WheelTable.Row>
        {
            public WheelTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
            }
        }
        public class WheelClientTable : Engine.TableV3.TableBase<Slot041Table.WheelClientTable.Row>
        {
            public WheelClientTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Held as a Json value rather than a typed list, so the layout of each symbol list
                /// is set by the data and not by this class.
                /// </summary>
                [JsonNameAttribute(1)]
                public Json SymbolList { get; set; }
            }
        }
    }
}
