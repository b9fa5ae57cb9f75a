/*
 * Gives typed access to the slot_015 configuration tables. Each nested class describes one table's
 * row layout. Each public property fetches its table from TableManager on first use, by a
 * "#slot_015#…" key, and keeps it in a private field for later reads. Callers reach rows through
 * these properties, for example Pay or BonusWheelClient.getPicIdx(id). The container implements
 * ITable only to fit the table interface: it holds no rows, its indexer yields the shared
 * NullableRow instance, and its add and contains members throw NotSupportedException.
 */
using Engine.TableV3;
using System;

namespace Common.Settings.TablesV3
{
    public class Slot015Table : ITable
    {
        /// <summary>
        /// Row layout for the bet setting table. Every row property carries a JsonName index,
        /// starting with 0 on Id and counting up through the later columns.
        /// </summary>
        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json BetShow { get; set; }
                [JsonName(2)]
                public int BetSpecail { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Each row holds two float values, each paired with a string name (B and C).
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
        /// Symbol rows pair an id with two integers, PicIndex and SameShift.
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
        /// Pay rows carry five float columns, X1 to X5, at JsonName indices 1 to 5. Being float,
        /// they keep fractional values, unlike the int columns of the slot_016 pay table.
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
        /// Line rows map an Id to a LineId.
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
        /// The row has no column but Id, so this table can only answer which ids exist and return
        /// rows by id.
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
        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Kept as a Json value, so a row's symbol list arrives unparsed.
                /// </summary>
                [JsonName(1)]
                public Json SymbolList { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Besides its row layout, this table adds two helpers that read a single column for a
        /// given id.
        /// </summary>
        public class BonusWheelClientTable : TableBase<BonusWheelClientTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIdx { get; set; }
                [JsonName(2)]
                public int BgIdx { get; set; }
            }
            #endregion

            /// <summary>
            /// Looks up the row through the indexer inherited from TableBase and returns its
            /// PicIdx. What happens for an id with no row is decided by that indexer.
            /// </summary>
            public int getPicIdx(int id)
            {
                return this[id].PicIdx;
            }

            /// <summary>
            /// Same lookup as getPicIdx, returning the BgIdx column instead.
            /// </summary>
            public int getBgIdx(int id)
            {
                return this[id].BgIdx;
            }
        }
        /// <summary>
        /// Unlike the tables above, this class and StringRuleTable do not derive from TableBase,
        /// and their Row classes are empty. No field or property below refers to either of them.
        /// </summary>
        public class BonusWheelTable
        {
            #region Row
            public class Row
            {
            }
            #endregion
        }
        public class StringRuleTable
        {
            #region Row
            public class Row
            {
            }
            #endregion
        }

        /// <summary>
        /// Cache fields for the lazy accessors; each stays null until its property is first read.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private LineTable _line;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;
        private BonusWheelClientTable _bonusWheelClient;


        /// <summary>
        /// On first read, the `??` finds the field null, calls GetTable with the key, casts the
        /// result and stores it; later reads return the stored table. If GetTable returns null, the
        /// field stays null and the next read asks again. If it returns a table of another type,
        /// the cast throws InvalidCastException.
        /// </summary>
        public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_015#bet_setting")); } }
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_015#fixed")); } }
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_015#symbol")); } }
        public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_015#pay")); } }
        public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_015#line")); } }
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_015#wheel_form")); } }
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_015#wheel_client")); } }
        public BonusWheelClientTable BonusWheelClient { get { return _bonusWheelClient ?? (_bonusWheelClient = (BonusWheelClientTable)TableManager.GetTable("#slot_015#bonus_wheel_client")); } }


        #region ITable
        /// <summary>
        /// Answers every id with NullableRow.Instance, since this container keeps no rows of its
        /// own; rows live in the nested tables reached through the properties.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }
        /// <summary>
        /// Adding rows to the container is refused with NotSupportedException.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Also throws NotSupportedException, so code holding this object as an ITable must not ask
        /// it whether a row exists.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
