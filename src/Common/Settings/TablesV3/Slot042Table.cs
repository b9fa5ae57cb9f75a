/*
 * Exposes the ten settings sub-tables of one slot as typed properties. Each property loads its
 * table once from Engine.TableV3.TableManager under a "#slot_042#<name>" key and caches it in a
 * matching private field. As an ITable, the outer class answers every id with NullableRow.Instance
 * and refuses AddRow and ContainsRow, so all data is read through the nested tables. Each nested
 * class pairs a TableBase subclass with a Row whose columns are numbered from 0 by
 * JsonNameAttribute.
 */
namespace Common.Settings.TablesV3
{
    public class Slot042Table : Engine.TableV3.ITable
    {
        public Slot042Table() { }
        /// <summary>
        /// Returns NullableRow.Instance for any id, including ids that exist in BetSetting or any
        /// other nested table, because the container keeps no rows itself.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }
        /// <summary>
        /// Always throws NotSupportedException. Rows belong to the nested tables, never to this
        /// container.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Throws instead of returning false, so it cannot be used to test for an id here.
        /// </summary>
        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Filled on the first read of BetSetting. Later reads return the stored instance without
        /// calling TableManager again, unless GetTable returned null, in which case the lookup
        /// repeats.
        /// </summary>
        private Slot042Table.BetSettingTable _betSetting;
        public Slot042Table.BetSettingTable BetSetting
        {
            // The cast to Slot042Table.BetSettingTable fails with InvalidCastException if the key
            // maps to any other table type. Key and type must stay paired.
            get { return _betSetting ?? (_betSetting = (Slot042Table.BetSettingTable)Engine.TableV3.TableManager.GetTable("#slot_042#bet_setting")); }
        }
        private Slot042Table.FixedTable _fixed;
        public Slot042Table.FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (Slot042Table.FixedTable)Engine.TableV3.TableManager.GetTable("#slot_042#fixed")); }
        }
        private Slot042Table.BonusInfoTable _bonusInfo;
        public Slot042Table.BonusInfoTable BonusInfo
        {
            get { return _bonusInfo ?? (_bonusInfo = (Slot042Table.BonusInfoTable)Engine.TableV3.TableManager.GetTable("#slot_042#bonus_info")); }
        }
        private Slot042Table.SymbolTable _symbol;
        public Slot042Table.SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (Slot042Table.SymbolTable)Engine.TableV3.TableManager.GetTable("#slot_042#symbol")); }
        }
        private Slot042Table.BasepayTable _basepay;
        public Slot042Table.BasepayTable Basepay
        {
            get { return _basepay ?? (_basepay = (Slot042Table.BasepayTable)Engine.TableV3.TableManager.GetTable("#slot_042#basepay")); }
        }
        private Slot042Table.FreepayTable _freepay;
        public Slot042Table.FreepayTable Freepay
        {
            get { return _freepay ?? (_freepay = (Slot042Table.FreepayTable)Engine.TableV3.TableManager.GetTable("#slot_042#freepay")); }
        }
        private Slot042Table.LineTable _line;
        public Slot042Table.LineTable Line
        {
            get { return _line ?? (_line = (Slot042Table.LineTable)Engine.TableV3.TableManager.GetTable("#slot_042#line")); }
        }
        /// <summary>
        /// Its key "#slot_042#ss" follows the same "#slot_042#" plus lowercase name pattern as the
        /// other properties. Renaming the table means changing both the key string and the cast
        /// type.
        /// </summary>
        private Slot042Table.SsTable _ss;
        public Slot042Table.SsTable Ss
        {
            get { return _ss ?? (_ss = (Slot042Table.SsTable)Engine.TableV3.TableManager.GetTable("#slot_042#ss")); }
        }
        private Slot042Table.WheelFormTable _wheelForm;
        public Slot042Table.WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (Slot042Table.WheelFormTable)Engine.TableV3.TableManager.GetTable("#slot_042#wheel_form")); }
        }
        private Slot042Table.WheelClientTable _wheelClient;
        public Slot042Table.WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient = (Slot042Table.WheelClientTable)Engine.TableV3.TableManager.GetTable("#slot_042#wheel_client")); }
        }
        /// <summary>
        /// The same Id, BetShow, BetSpecail layout appears in Slot043Table and Slot044Table. Each
        /// is still a separate type loaded under its own slot key, so one cannot be cast to
        /// another.
        /// </summary>
        public class BetSettingTable : Engine.TableV3.TableBase<Slot042Table.BetSettingTable.Row>
        {
            public BetSettingTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Kept as Json, so its structure comes from the data and is not fixed by this Row.
                /// </summary>
                [JsonNameAttribute(1)]
                public Json BetShow { get; set; }
                [JsonNameAttribute(2)]
                public int BetSpecail { get; set; }
            }
        }
        public class FixedTable : Engine.TableV3.TableBase<Slot042Table.FixedTable.Row>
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
        public class BonusInfoTable : Engine.TableV3.TableBase<Slot042Table.BonusInfoTable.Row>
        {
            public BonusInfoTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                /// <summary>
                /// Five columns follow Id at indices 1 to 5. Type, Freespins, Wilds and Retrigger
                /// are ints, while WheelId is a Json value, so it is not limited to a single
                /// number.
                /// </summary>
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public int Type { get; set; }
                [JsonNameAttribute(2)]
                public int Freespins { get; set; }
                [JsonNameAttribute(3)]
                public int Wilds { get; set; }
                [JsonNameAttribute(4)]
                public int Retrigger { get; set; }
                [JsonNameAttribute(5)]
                public Json WheelId { get; set; }
            }
        }
        public class SymbolTable : Engine.TableV3.TableBase<Slot042Table.SymbolTable.Row>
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
        /// BasepayTable and FreepayTable declare identical X1 to X5 float columns at the same
        /// indices. They are still distinct types loaded from distinct keys, so the two sets of
        /// values stay apart and neither table can be cast to the other.
        /// </summary>
        public class BasepayTable : Engine.TableV3.TableBase<Slot042Table.BasepayTable.Row>
        {
            public BasepayTable() { }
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
        /// Loaded from "#slot_042#freepay" through the Freepay property; adding a column here does
        /// not change BasepayTable.
        /// </summary>
        public class FreepayTable : Engine.TableV3.TableBase<Slot042Table.FreepayTable.Row>
        {
            public FreepayTable() { }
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
        public class LineTable : Engine.TableV3.TableBase<Slot042Table.LineTable.Row>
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
        /// Each row pairs an Id with a single Json column, Weight, at index 1, and this class
        /// places no constraint on what that Json holds.
        /// </summary>
        public class SsTable : Engine.TableV3.TableBase<Slot042Table.SsTable.Row>
        {
            public SsTable() { }
            public class Row : Engine.TableV3.TableRowBase
            {
                public Row() { }
                [JsonNameAttribute(0)]
                public override int Id { get; set; }
                [JsonNameAttribute(1)]
                public Json Weight { get; set; }
            }
        }
        /// <summary>
        /// Its Row carries only Id, and this slot exposes no matching WheelTable.
        /// </summary>
        public class WheelFormTable : Engine.TableV3.TableBase<Slot042Table.WheelFormTable.Row>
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
        /// SymbolList is stored as Json, so the per-row list layout is defined by the loaded data
        /// rather than by a typed property.
        /// </summary>
        public class WheelClientTable : Engine.TableV3.TableBase<Slot042Table.WheelClientTable.Row>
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
