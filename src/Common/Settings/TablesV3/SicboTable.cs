/*
 * Groups three sic bo config tables (fixed values, odds and localized strings) behind properties
 * that fetch each table from TableManager by a "#sicbo#..." key on first read and cache it. Like
 * the other table groups, it holds no rows itself. StringSicBoTable adds lookups that pick a
 * message column by language.
 */
using Engine.TableV3;
using Engine.GameDatas;
using Common.Data;

namespace Common.Settings.TablesV3
{
    public class SicboTable : ITable
    {
        private FixedSicBoTable _fixedSicBo;
        public FixedSicBoTable FixedSicBo => _fixedSicBo ?? (_fixedSicBo = (FixedSicBoTable)TableManager.GetTable("#sicbo#fixed_SicBo"));
        private OddsTable _odds;
        public OddsTable Odds => _odds ?? (_odds = (OddsTable)TableManager.GetTable("#sicbo#odds"));
        private StringSicBoTable _stringSicBo;
        public StringSicBoTable StringSicBo => _stringSicBo ?? (_stringSicBo = (StringSicBoTable)TableManager.GetTable("#sicbo#string_SicBo"));

        #region 程式用
        /// <summary>
        /// Returns a placeholder row for any id. AddRow and ContainsRow below throw
        /// NotSupportedException, so the group cannot be filled or queried like a real table.
        /// </summary>
        ITableRow ITable.this[int id] => NullableRow.Instance;

        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        #region TableClass
        public class FixedSicBoTable : TableBase<FixedSicBoTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float Value { get; set; }
            }
        }
        public class OddsTable : TableBase<OddsTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float Value { get; set; }
            }
        }
        public class StringSicBoTable : TableBase<StringSicBoTable.Row>
        {
            /// <summary>
            /// Reads the language from the LoginData held by GameDatasManager on every call, then
            /// hands off to the two-argument overload. LoginData must already be available there.
            /// </summary>
            public string Get(int id)
            {
                return Get(GameDatasManager.Get<LoginData>().Language, id);
            }

            /// <summary>
            /// Only zn_tw, en and zn_ch map to a column. Any other Language value returns the
            /// literal "Unknown" instead of throwing. No case reads MsgCh.
            /// </summary>
            public string Get(Language language, int id)
            {
                switch (language)
                {
                    case Language.zn_tw:
                        return this[id].MsgZnTw;
                    case Language.en:
                        return this[id].MsgEn;
                    case Language.zn_ch:
                        return this[id].MsgZnCh;
                }
                return "Unknown";
            }

            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string MsgCh { get; set; }
                [JsonName(2)] public string MsgEn { get; set; }
                [JsonName(3)] public string MsgZnTw { get; set; }
                [JsonName(4)] public string MsgZnCh { get; set; }
                /// <summary>
                /// Builds its column name from TableManager.Language, for example "msg_" followed
                /// by that value, and reads it through the row's string indexer. It can therefore
                /// pick a different language than Get, which takes its language from LoginData.
                /// </summary>
                public string Msg => (string)this[$"msg_{TableManager.Language}"];
            }
        }
        #endregion
    }
}
