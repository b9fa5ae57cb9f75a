/*
 * Declares the typed tables of slot 002 and lazily fetches each one from TableManager under a
 * "#slot_002#..." key. Every nested table derives TableBase over its own Row, whose properties are
 * tagged with JsonName numbers. Each accessor property caches its table in a private field on
 * first read. The outer class meets ITable only as a container and holds no rows of its own. The
 * bonus wheel table reaches its art by chaining two lookups through the symbol wheel table.
 */
using System;
using Engine.TableV3;
using UnityEngine;

namespace Common.Settings.TablesV3
{
    public class Slot002Table : ITable
    {
        #region TableRow

        /// <summary>
        /// Ignores id and returns the shared NullableRow.Instance for every value, so code that
        /// treats this container as an ordinary table gets a placeholder row and no data.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// The container cannot take rows, so any AddRow call through ITable throws
        /// NotSupportedException.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws instead of answering false, so callers probing the container through ITable must
        /// avoid this call or catch the exception.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        #endregion TableRow

        #region Tables

#region #symbol

        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                /// <summary>
                /// Id is tagged JsonName(0) and the other columns count up from 1 in declaration
                /// order, the pattern every Row in these tables follows.
                /// </summary>
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }        
        }

        private SymbolTable _symbol;
        public SymbolTable Symbol
        {
            // The ??= pattern calls TableManager.GetTable only while the field is null and then
            // keeps the result. A null result is retried on the next read, and a table of another
            // type makes the cast throw InvalidCastException. Every accessor below works the same
            // way.
            get { return _symbol = _symbol ?? (SymbolTable)TableManager.GetTable("#slot_002#symbol"); }
        }
        
        #endregion #symbol

        #region #fixed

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

        private FixedTable _fixed;
        public FixedTable Fixed
        {
            get { return _fixed = _fixed ?? (FixedTable)TableManager.GetTable("#slot_002#fixed"); }
        }

        #endregion #fixed

        #region #bet_setting

        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Typed as Json rather than a scalar, so its structure is left to whoever reads
                /// the column.
                /// </summary>
                [JsonName(1)]
                public Json BetShow { get; set; }
                [JsonName(2)]
                public int BetSpecail { get; set; }
            }
        }

        private BetSettingTable _betSetting;
        public BetSettingTable BetSetting
        {
            get { return _betSetting = _betSetting ?? (BetSettingTable)TableManager.GetTable("#slot_002#bet_setting"); }
        }

        #endregion #bet_setting

        #region #pay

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

        private PayTable _pay;
        public PayTable Pay
        {
            get { return _pay = _pay ?? (PayTable)TableManager.GetTable("#slot_002#pay"); }
        }
        #endregion #pay

        #region #line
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

        private LineTable _line;
        public LineTable Line
        {
            get { return _line = _line ?? (LineTable)TableManager.GetTable("#slot_002#line"); }
        }
        #endregion #line

        #region #wheel_form
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            public class Row : TableRowBase
            {
                /// <summary>
                /// WheelForm rows carry only Id, yet the table is still fetched and cached like the
                /// others.
                /// </summary>
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        private WheelFormTable _wheelForm;
        public WheelFormTable WheelForm
        {
            get { return _wheelForm = _wheelForm ?? (WheelFormTable)TableManager.GetTable("#slot_002#wheel_form"); }
        }
        #endregion #wheel_form

        #region #wheel
        public class WheelTable : TableBase<WheelTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
            }
        }

        private WheelTable _wheel;
        public WheelTable Wheel
        {
            get { return _wheel = _wheel ?? (WheelTable)TableManager.GetTable("#slot_002#wheel"); }
        }
        #endregion #wheel

        #region #wheel_client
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

        private WheelClientTable _wheelClient;
        public WheelClientTable WheelClient
        {
            get { return _wheelClient = _wheelClient ?? (WheelClientTable)TableManager.GetTable("#slot_002#wheel_client"); }
        }
        #endregion #wheel_client

        #region #bonus_wheel
        public class BonusWheelTable : TableBase<BonusWheelTable.Row>
        {
            /// <summary>
            /// Returns the PicIdx column of row id; the two helpers below feed this value back in
            /// as a SymbolWheel row id.
            /// </summary>
            public int picIdx(int id)
            {
                return this[id].PicIdx;
            }

            /// <summary>
            /// Takes the bonus wheel row's PicIdx and uses it as a SymbolWheel id, then returns
            /// that row's PicIdx. For example, if bonus row 3 has PicIdx 7 and symbol wheel row 7
            /// has PicIdx 12, the result is 12.
            /// </summary>
            public int getSymbolIdx(int id)
            {
                return CSSettingsV3.Slot002.SymbolWheel.getPicIdx(picIdx(id));
            }
            /// <summary>
            /// Runs the same chain as getSymbolIdx but ends on BgIdx, so for a given id both
            /// results come from one symbol wheel row.
            /// </summary>
            public int getSymbolbg(int id)
            {
                return CSSettingsV3.Slot002.SymbolWheel.getBgIdx(picIdx(id));
            }

            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIdx { get; set; }
            }
        }

        private BonusWheelTable _bonusWheel;
        public BonusWheelTable BonusWheel
        {
            get { return _bonusWheel = _bonusWheel ?? (BonusWheelTable)TableManager.GetTable("#slot_002#bonus_wheel"); }
        }
        #endregion #bonus_wheel

        #region #symbol_wheel
        public class SymbolWheelTable : TableBase<SymbolWheelTable.Row>
        {
            /// <summary>
            /// Plain column reads keyed by row id; BonusWheelTable calls them with its own PicIdx
            /// values.
            /// </summary>
            public int getPicIdx(int id)
            {
                return this[id].PicIdx;
            }
            public int getBgIdx(int id)
            {
                return this[id].BgIdx;
            }
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIdx { get; set; }
                [JsonName(2)]
                public int BgIdx { get; set; }
            }
        }

        private SymbolWheelTable _symbolWheel;
        public SymbolWheelTable SymbolWheel
        {
            get { return _symbolWheel = _symbolWheel ?? (SymbolWheelTable)TableManager.GetTable("#slot_002#symbol_wheel"); }
        }
        #endregion #symbol_wheel

        #region #string_rule
        /// <summary>
        /// Has no columns, does not derive TableBase and has no accessor, so no string_rule table
        /// is loaded for this slot.
        /// </summary>
        public class StringRuleTable
        {
            public class Row
            {
            }
        }
        #endregion #string_rule

        #region #free_wheel
        /// <summary>
        /// Like StringRuleTable, it is an empty shell that is never fetched from TableManager.
        /// </summary>
        public class FreeWheelTable
        {
            public class Row
            {
            }
        }
        #endregion #free_wheel

        #endregion Tables
    }
}
