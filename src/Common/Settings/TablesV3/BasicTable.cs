/*
 * Describes the basic table, whose rows carry a CnName string and a LeftAmount flag. It also nests
 * the string table for basic texts, which is loaded from TableManager under #basic#string_basic on
 * first access and then cached. Text lookup picks a column by language, taken from the LoginData
 * game data unless a language is passed in.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class BasicTable : TableBase<BasicTable.Row>
    {
        #region Rows
        
        #region Row
        public class Row : TableRowBase
        {
            #region Serialize Fields
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public string CnName { get; set; }
            [JsonName(2)]
            public bool LeftAmount { get; set; }
            #endregion
        }
        #endregion
        
        #region StringBasicTable
        public class StringBasicTable : TableBase<StringBasicTable.Row>
        {
            #region Methods
            public string Get(int id)
            {
                return Get(Engine.GameDatas.GameDatasManager.Get<Data.LoginData>().Language, id);
            }
            
            public string Get(Language language, int id)
            {
                // The switch reads MsgZnTw, MsgEn or MsgZnCh, so MsgCh at index 1 is never
                // returned here. Any other language yields the text Unknown.
                switch (language)
                {
                    case Language.zn_tw: return this[id].MsgZnTw;
                    case Language.en: return this[id].MsgEn;
                    case Language.zn_ch: return this[id].MsgZnCh;
                }
                
                return "Unknown";
            }
            #endregion

            #region Row
            public class Row : TableRowBase
            {
                #region Properties
                /// <summary>
                /// Builds the column key from msg_ plus TableManager.Language and casts the indexed
                /// value to string. It therefore depends on a column with exactly that name.
                /// </summary>
                public string Msg { get { return (string)this["msg_" + TableManager.Language]; } }
                #endregion
                
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string MsgCh { get; set; }
                [JsonName(2)]
                public string MsgEn { get; set; }
                [JsonName(3)]
                public string MsgZnTw { get; set; }
                [JsonName(4)]
                public string MsgZnCh { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private StringBasicTable _stringBasic;
        #endregion
        
        #region Properties
        /// <summary>
        /// A null result from the as cast is not stored, so a failed lookup is retried on every
        /// read.
        /// </summary>
        public StringBasicTable StringBasic { get { return _stringBasic ?? (_stringBasic = TableManager.GetTable("#basic#string_basic") as StringBasicTable); } }
        #endregion
    }
}
