/*
 * Bundles the slot 034 configuration tables as nested row schemas, one property per table. Each
 * property looks its table up in TableManager by a "#slot_034#" key on first read and caches the
 * result in a private field. Compared with the other slot sets, this one adds a multiplier table,
 * splits pay into basepay and freepay tables of the same shape, and gives symbol rows three extra
 * columns. The outer class satisfies ITable only in form: its indexer returns NullableRow.Instance
 * for any id, and adding or checking rows throws, so data is read through the typed properties.
 */
using UnityEngine;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot034Table : ITable
    {
        /// <summary>
        /// In every Row below, Id sits at JsonName index 0 and the remaining columns take the
        /// following indexes in declaration order.
        /// </summary>
        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json BetShow { get; set; }
                [JsonName(2)] public int BetSpecail { get; set; }
            }
        }

        public class FixedTable : TableBase<FixedTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float BValue { get; set; }
                [JsonName(2)] public string BName { get; set; }
                [JsonName(3)] public float CValue { get; set; }
                [JsonName(4)] public string CName { get; set; }
            }
        }

        /// <summary>
        /// Rows, Cols and Rand are plain ints at indexes 1 to 3, and Multi holds raw Json at index
        /// 4. Nothing in this class interprets these values.
        /// </summary>
        public class MultiplierTable : TableBase<MultiplierTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int Rows { get; set; }
                [JsonName(2)] public int Cols { get; set; }
                [JsonName(3)] public int Rand { get; set; }
                [JsonName(4)] public Json Multi { get; set; }
            }
        }

        /// <summary>
        /// Besides PicIndex and SameShift, this Row adds ContinuousPic as raw Json and PicNext and
        /// PicPrev as ints, at indexes 3 to 5.
        /// </summary>
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int PicIndex { get; set; }
                [JsonName(2)] public int SameShift { get; set; }
                [JsonName(3)] public Json ContinuousPic { get; set; }
                [JsonName(4)] public int PicNext { get; set; }
                [JsonName(5)] public int PicPrev { get; set; }
            }
        }

        /// <summary>
        /// BasepayTable and FreepayTable declare identical columns, Id plus X1 to X5 as floats.
        /// They are still separate types, so casting one registered table to the other's type
        /// fails.
        /// </summary>
        public class BasepayTable : TableBase<BasepayTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float X1 { get; set; }
                [JsonName(2)] public float X2 { get; set; }
                [JsonName(3)] public float X3 { get; set; }
                [JsonName(4)] public float X4 { get; set; }
                [JsonName(5)] public float X5 { get; set; }
            }
        }

        public class FreepayTable : TableBase<FreepayTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float X1 { get; set; }
                [JsonName(2)] public float X2 { get; set; }
                [JsonName(3)] public float X3 { get; set; }
                [JsonName(4)] public float X4 { get; set; }
                [JsonName(5)] public float X5 { get; set; }
            }
        }

        public class LineTable : TableBase<LineTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public int LineId { get; set; }
            }
        }

        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
            }
        }

        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json SymbolList { get; set; }
            }
        }

        /// <summary>
        /// Each field is null until its property's first read stores the looked-up table. A null
        /// lookup result leaves it null, so the lookup runs again on the next read.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private MultiplierTable _multiplier;
        private SymbolTable _symbol;
        private BasepayTable _basepay;
        private FreepayTable _freepay;
        private LineTable _line;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;

        /// <summary>
        /// The id is ignored, and every call returns the shared NullableRow.Instance.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }
        /// <summary>
        /// This always throws NotSupportedException; rows live in the nested tables, not here.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// This also always throws, so an ITable caller cannot test whether a row exists.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// The "#slot_034#bet_setting" key selects the registered table. A table of another type
        /// makes the cast throw InvalidCastException, while null is returned as is.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_034#bet_setting")); } }
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_034#fixed")); } }
        public MultiplierTable Multiplier { get { return _multiplier ?? (_multiplier = (MultiplierTable)TableManager.GetTable("#slot_034#multiplier")); } }
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_034#symbol")); } }
        public BasepayTable Basepay { get { return _basepay ?? (_basepay = (BasepayTable)TableManager.GetTable("#slot_034#basepay")); } }
        public FreepayTable Freepay { get { return _freepay ?? (_freepay = (FreepayTable)TableManager.GetTable("#slot_034#freepay")); } }
        public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_034#line")); } }
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_034#wheel_form")); } }
        /// <summary>
        /// As with every property here, only the first non-null lookup is cached, and later reads
        /// return that same instance without calling TableManager.
        /// </summary>
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_034#wheel_client")); } }
    }
}
