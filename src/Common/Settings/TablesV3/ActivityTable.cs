/*
 * Describes the rows of the activity table: each row pairs an integer Id with a Json value P,
 * tagged with JsonName indices 0 and 1 for serialization.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class ActivityTable : TableBase<ActivityTable.Row>
    {
        #region Rows
        
        #region Row
        public class Row : TableRowBase
        {
            #region Serialize Fields
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public Json P { get; set; }
            #endregion
        }
        #endregion
        
        #endregion
    }
}
