/*
 * Gathers the slot_058 configuration tables behind one object. Each property fetches its sub-table
 * from TableManager by a "#slot_058#..." key on first access and keeps it for later calls. The
 * ITable members are explicit stubs, so this object holds no rows itself: the indexer hands back
 * NullableRow.Instance for any id, and AddRow and ContainsRow throw NotSupportedException. The
 * nested classes define the row shapes of each sub-table.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Engine.TableV3;
using Engine.GameDatas;
using Engine.Utility;

namespace Common.Settings.TablesV3
{
    public class Slot058Table : ITable
    {
        /// <summary>
        /// Every id returns the same placeholder row, so lookups through ITable never fail and
        /// never carry data.
        /// </summary>
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }

        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        #region Table Property

        private BetSettingTable _betSetting;
        /// <summary>
        /// The `as` cast yields null if the registered table has another type. Because null is not
        /// stored, the next access repeats the lookup; a non-null result is reused from then on.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = TableManager.GetTable("#slot_058#bet_setting") as BetSettingTable); } }
        private FixedTable _fixed;
        public FixedTable Fixed { get { return _fixed ?? (_fixed = TableManager.GetTable("#slot_058#fixed") as FixedTable); } }
        private SymbolTable _symbol;
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = TableManager.GetTable("#slot_058#symbol") as SymbolTable); } }
        private PayTable _pay;
        public PayTable Pay { get { return _pay ?? (_pay = TableManager.GetTable("#slot_058#pay") as PayTable); } }
        private LineTable _line;
        public LineTable Line { get { return _line ?? (_line = TableManager.GetTable("#slot_058#line") as LineTable); } }
        private WheelFormTable _wheelForm;
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = TableManager.GetTable("#slot_058#wheel_form") as WheelFormTable); } }
        private WheelTable _wheel;
        public WheelTable Wheel { get { return _wheel ?? (_wheel = TableManager.GetTable("#slot_058#wheel") as WheelTable); } }
        private WheelClientTable _wheelClient;
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = TableManager.GetTable("#slot_058#wheel_client") as WheelClientTable); } }
        #endregion

        #region Table Class

        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                /// <summary>
                /// Every row property carries a JsonName index counted from 0 in declaration order,
                /// and the Id override from TableRowBase always takes index 0.
                /// </summary>
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// BetShow is kept as raw Json, so its inner structure is read by whoever consumes
                /// it.
                /// </summary>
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
                /// <summary>
                /// This row holds two value/name pairs, a B pair and a C pair, each a float with a
                /// string.
                /// </summary>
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
                /// <summary>
                /// PicIndex and SameShift are ints at indices 1 and 2, the same layout as
                /// StampBookTable.SymbolTable, though the two types are distinct.
                /// </summary>
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }
        }

        public class PayTable : TableBase<PayTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Five int columns X1 to X5 follow the id at indices 1 to 5.
                /// </summary>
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

        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                /// <summary>
                /// WheelFormTable and WheelTable rows carry only the id.
                /// </summary>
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

        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// SymbolList stays as Json rather than a typed list.
                /// </summary>
                [JsonName(1)]
                public Json SymbolList { get; set; }
            }
        }

        /// <summary>
        /// Unlike the other nested tables, BonusInfoTable does not derive from TableBase, and its
        /// Row has no members.
        /// </summary>
        public class BonusInfoTable
        {
            public class Row
            {
            }
        }

        #endregion
    }
}
