/*
 * Gathers the seven settings sub-tables of one slot behind typed, lazily filled properties keyed
 * "#slot_044#<name>" in Engine.TableV3.TableManager. It differs from the other slots shown here by
 * adding a FreeInfoTable and by having no LineTable. The outer ITable implementation holds no
 * rows: its indexer yields NullableRow.Instance and its AddRow and ContainsRow throw. Each nested
 * Row numbers its columns from 0 with JsonNameAttribute, Id always first.
 */
namespace Common.Settings.TablesV3
{
    public class Slot044Table : Engine.TableV3.ITable
    {
        public Slot044Table() { }
        /// <summary>
        /// Returns NullableRow.Instance for every id, because data lives only in the nested tables.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }
        /// <summary>
        /// Throws NotSupportedException on every call, so rows cannot be added through the
        /// container.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Throws rather than returning a bool, so it gives no way to check ids at this level.
        /// </summary>
        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Filled on the first BetSetting read; later reads reuse it unless GetTable returned null,
        /// which is not cached.
        /// </summary>
        private Slot044Table.BetSettingTable _betSetting;
        public Slot044Table.BetSettingTable BetSetting
        {
            // The cast throws InvalidCastException if "#slot_044#bet_setting" maps to a table that
            // is not a Slot044Table.BetSettingTable.
            get { return _betSetting ?? (_betSetting = (Slot044Table.BetSettingTable)Engine.TableV3.TableManager.GetTable("#slot_044#bet_setting")); }
        }
        private Slot044Table.FixedTable _fixed;
        public Slot044Table.FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (Slot044Table.FixedTable)Engine.TableV3.TableManager.GetTable("#slot_044#fixed")); }
        }
        private Slot044Table.FreeInfoTable _freeInfo;
        public Slot044Table.FreeInfoTable FreeInfo
        {
            // FreeInfo follows the same load-once pattern under "#slot_044#free_info"; none of the
            // other three slots has this key.
            get { return _freeInfo ?? (_freeInfo = (Slot044Table.FreeInfoTable)Engine.TableV3.TableManager.GetTable("#slot_044#free_info")); }
        }
        private Slot044Table.SymbolTable _symbol;
        public Slot044Table.SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (Slot044Table.SymbolTable)Engine.TableV3.TableManager.GetTable("#slot_044#symbol")); }
        }
        private Slot044Table.PayTable _pay;
        public Slot044Table.PayTable Pay
        {
            get { return _pay ?? (_pay = (Slot044Table.PayTable)Engine.TableV3.TableManager.GetTable("#slot_044#pay")); }
        }
        private Slot044Table.WheelFormTable _wheelForm;
        public Slot044Table.WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (Slot044Table.WheelFormTable)Engine.TableV3.TableManager.GetTable("#slot_044#wheel_form")); }
        }
        private Slot044Table.WheelClientTable _wheelClient;
        public Slot044Table.WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (Slot044Table.WheelClientTable)Engine.TableV3.TableManager.GetTable("#slot_044#wheel_client")); }
        }
        public class BetSettingTable : Engine.TableV3.TableBase<Slot044Table.BetSettingTable.Row>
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
        public class FixedTable : Engine.TableV3.TableBase<Slot044Table.FixedTable.Row>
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
        /// <summary>
        /// Rows hold Spins and Group as ints and WildMulti and RedMulti as Json, at indices 1 to 4.
        /// The two Json columns can carry structured values, while the int columns hold a single
        /// number each.
        /// </summary>
        public class FreeInfoTable : Engine.TableV3.TableBase<Slot044Table.FreeInfoTable.Row>
        {
            public FreeInfoTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public int Spins { get; set; }
                /// <summary>
                /// Because WildMulti is Json, its shape is set by the loaded data and is not
                /// enforced by this Row.
                /// </summary>
                [JsonNameAttribute(2)]
                public Json WildMulti { get; set; }
                [JsonNameAttribute(3)]
                public int Group { get; set; }
                [JsonNameAttribute(4)]
                public Json RedMulti { get; set; }
            }
        }
        public class SymbolTable : Engine.TableV3.TableBase<Slot044Table.SymbolTable.Row>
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
        /// <summary>
        /// Five float columns, X1 to X5, at indices 1 to 5, loaded from "#slot_044#pay".
        /// </summary>
        public class PayTable : Engine.TableV3.TableBase<Slot044Table.PayTable.Row>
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
        /// Rows carry only Id.
        /// </summary>
        public class WheelFormTable : Engine.TableV3.TableBase<Slot044Table.WheelFormTable.Row>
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
        /// SymbolList at index 1 is Json, so each row's list structure comes from the data rather
        /// than from this class.
        /// </summary>
        public class WheelClientTable : Engine.TableV3.TableBase<Slot044Table.WheelClientTable.Row>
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
