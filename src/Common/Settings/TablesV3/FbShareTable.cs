/*
 * Stores a share link per FacebookShareType and builds a language-specific URL from it.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class FbShareTable : TableBase<FbShareTable.Row>
    {
        #region Methods
        /// <summary>
        /// Uses the enum value cast to int as the row id. It then joins ExRemoveExtension of the
        /// link, an underscore, the LoginData language and StringExtension.GetExtension of the
        /// link.
        /// </summary>
        public string GetUrl(FacebookShareType type)
        {
            string link = this[(int)type].Link;
            
            return link.ExRemoveExtension() + "_" + Engine.GameDatas.GameDatasManager.Get<Data.LoginData>().Language + StringExtension.GetExtension(link);
        }
        #endregion
        
        #region Rows
        
        #region Row
        public class Row : TableRowBase
        {
            #region Serialize Fields
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public string Link { get; set; }
            #endregion
        }
        #endregion
        
        #endregion
    }
}
