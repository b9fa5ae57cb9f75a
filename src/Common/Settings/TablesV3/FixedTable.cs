/*
 * Reads float rate values by row id from a table whose rows each hold one Value. Each lookup adds
 * a fixed base to the caller's index.
 */
namespace Common.Settings.TablesV3
{
    public class FixedTable : Engine.TableV3.TableBase<FixedTable.Row>
    {
        public float GetBigWinGameblingRate(int idx)
        {
            // The base is 201, so index 0 reads row 201 and index 2 reads row 203.
            float value = this[201 + idx].Value;
            return value ;
        }


        public float GetBetLevelRate(int betLevel, SlotType type = SlotType.EXPERIENCE)
        {
            // Every branch sets offset 0, so the row read is betLevel itself; for example,
            // betLevel 3 reads row 3.
            int offset = 0;
            switch (type)
            {
                case SlotType.EXPERIENCE:
                    offset = 0;
                    break;
                default:
                    offset = 0;
                    break;
            }

            float value = this[offset + betLevel].Value;
        
            return value;
        }

        public class Row : Engine.TableV3.TableRowBase
        {
            [JsonName(0)] public override int Id { get; set; }
            [JsonName(1)] public float Value { get; set; }
        }
    }
}
