/*
 * Collects the configuration tables of slot 040, including a string_rule table with English and
 * Chinese text, behind one object. Each public property fetches its table from TableManager under
 * a #slot_040#name key, casts it to a nested type, and caches it in a field. The nested Row
 * classes bind properties to JSON keys through JsonName. The explicit ITable members provide no
 * rows, so data is reached only through the typed properties; this class has no Line property.
 */
using System;
using Engine.Datas;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Slot040Table : ITable
    {
        /// <summary>
        /// Each cache field stays null until its property first obtains a table, and _stringRule
        /// backs StringRule.
        /// </summary>
        private BetSettingTable _betSetting;
        private FixedTable _fixed;
        private SymbolTable _symbol;
        private PayTable _pay;
        private WheelFormTable _wheelForm;
        private WheelTable _wheel;
        private WheelClientTable _wheelClient;
        private StringRuleTable _stringRule;

        /// <summary>
        /// Any id gives NullableRow.Instance since the wrapper itself stores no rows.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// This throws NotSupportedException for any row, because rows live only in the nested
        /// tables.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This throws rather than returning false, so id checks belong on a nested table.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Bet规则详细数值表
        /// </summary>
        public BetSettingTable BetSetting
        {
            // The first read calls GetTable with the bet_setting key, casts the result, and stores
            // it; later reads reuse it. If GetTable returns null, the field remains null and the
            // lookup reruns next time. If it returns another type, InvalidCastException is thrown
            // and nothing is stored.
            get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_040#bet_setting")); }
        }
        /// <summary>
        /// 赔率相关固定参数
        /// </summary>
        public FixedTable Fixed
        {
            // This is cached the same way, and the key string passed to GetTable decides which
            // table is loaded.
            get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_040#fixed")); }
        }
        /// <summary>
        /// 花色对JPC影响表
        /// </summary>
        public SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_040#symbol")); }
        }
        /// <summary>
        /// 赔率服务器所需表
        /// </summary>
        public PayTable Pay
        {
            get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_040#pay")); }
        }
        /// <summary>
        /// 转轮排版使用表
        /// </summary>
        public WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_040#wheel_form")); }
        }
        /// <summary>
        /// 转轮排版对应实际图示表
        /// </summary>
        public WheelTable Wheel
        {
            get { return _wheel ?? (_wheel = (WheelTable)TableManager.GetTable("#slot_040#wheel")); }
        }
        /// <summary>
        /// 转轮排版对应实际图示表(客户端使用)
        /// </summary>
        public WheelClientTable WheelClient
        {
            // This has its own key and field. Its type is unrelated to WheelTable, so it cannot be
            // the same object as Wheel.
            get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_040#wheel_client")); }
        }
        /// <summary>
        /// 状态转换文字表
        /// </summary>
        public StringRuleTable StringRule
        {
            // This is loaded from the string_rule key and cached like the other tables.
            get { return _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_040#string_rule")); }
        }


        /// <summary>
        /// Every nested table is a TableBase over a Row. JsonName assigns each property a JSON key
        /// and an Order, numbered from 0 in declaration order.
        /// </summary>
        public class BetSettingTable : TableBase<BetSettingTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                /// <summary>
                /// This overrides the base Id and binds it to n_uid, which every Row in this file
                /// shares.
                /// </summary>
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                [JsonName(Name = "b_bet_show", Order = 1)]
                public Json BetShow { get; set; }

                /// <summary>
                /// The Name string sets the JSON field, so n_bet_specail must match the data
                /// however the property is named.
                /// </summary>
                [JsonName(Name = "n_bet_specail", Order = 2)]
                public int BetSpecail { get; set; }
            }
        }

        public class FixedTable : TableBase<FixedTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                /// <summary>
                /// BValue goes with BName, and CValue goes with CName. CValue is read from n_value,
                /// and both values are floats.
                /// </summary>
                [JsonName(Name = "b_value", Order = 1)]
                public float BValue { get; set; }

                [JsonName(Name = "str_b_name", Order = 2)]
                public string BName { get; set; }

                [JsonName(Name = "n_value", Order = 3)]
                public float CValue { get; set; }

                [JsonName(Name = "str_c_name", Order = 4)]
                public string CName { get; set; }
            }
        }

        /// <summary>
        /// This row holds only PicIndex and SameShift, both ints.
        /// </summary>
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                [JsonName(Name = "n_pic", Order = 1)]
                public int PicIndex { get; set; }

                [JsonName(Name = "n_shift", Order = 2)]
                public int SameShift { get; set; }
            }
        }

        public class PayTable : TableBase<PayTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                /// <summary>
                /// X1 through X5 map n_times_1 through n_times_5 in order, and all of them are
                /// floats.
                /// </summary>
                [JsonName(Name = "n_times_1", Order = 1)]
                public float X1 { get; set; }

                [JsonName(Name = "n_times_2", Order = 2)]
                public float X2 { get; set; }

                [JsonName(Name = "n_times_3", Order = 3)]
                public float X3 { get; set; }

                [JsonName(Name = "n_times_4", Order = 4)]
                public float X4 { get; set; }

                [JsonName(Name = "n_times_5", Order = 5)]
                public float X5 { get; set; }
            }
        }

        /// <summary>
        /// This row declares only Id, and so does WheelTable below.
        /// </summary>
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }
            }
        }

        public class WheelTable : TableBase<WheelTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }
            }
        }

        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                /// <summary>
                /// SymbolList stays Json and is the only column besides Id.
                /// </summary>
                [JsonName(Name = "b_symbol_list", Order = 1)]
                public Json SymbolList { get; set; }
            }
        }

        /// <summary>
        /// Each row pairs an English message from str_msg_en with a Chinese one from str_msg_ch,
        /// keyed by n_uid.
        /// </summary>
        public class StringRuleTable : TableBase<StringRuleTable.Row>
        {
            //------------------------------------------------------------------------------
            // description : Row class
            //------------------------------------------------------------------------------
            public class Row : TableRowBase
            {
                [JsonName(Name = "n_uid", Order = 0)]
                public override int Id { get; set; }

                [JsonName(Name = "str_msg_en", Order = 1)]
                public string MsgEn { get; set; }

                [JsonName(Name = "str_msg_ch", Order = 2)]
                public string MsgCh { get; set; }
            }
        }
    }


}
