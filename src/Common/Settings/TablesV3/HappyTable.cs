/*
 * Exposes one task table through a container that fetches it from TableManager under '#happy#task'
 * on first access and then caches it. Through ITable, the container itself returns
 * NullableRow.Instance for any id and throws NotSupportedException on adding or checking rows.
 */
namespace Common.Settings.TablesV3
{
    public class HappyTable : Engine.TableV3.ITable
    {
        private TaskTable _task;

        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }

        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        public TaskTable Task { get { return _task ?? (_task = (TaskTable)Engine.TableV3.TableManager.GetTable(@"#happy#task")); } }

        public class TaskTable : Engine.TableV3.TableBase<TaskTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                /// <summary>
                /// The row holds three float columns after the id, at JsonName indices 1 to 3.
                /// </summary>
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public float TotalWin { get; set; }
                [JsonName(2)] public float Reward { get; set; }
                [JsonName(3)] public float Value { get; set; }
            }
        }
    }
}
