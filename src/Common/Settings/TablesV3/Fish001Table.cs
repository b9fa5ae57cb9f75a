/*
 * Groups five typed settings tables for one game behind a single container that loads each of them
 * on demand. Each public property asks TableManager.GetTable for its sub-table under a
 * '#fish_001#…' key the first time it is read. It casts the result to the nested type and keeps it
 * in a private field for later reads. The container holds no rows of its own: through ITable it
 * answers every id with NullableRow.Instance and refuses to add or check rows. Each nested table
 * pairs TableBase with a Row class whose JsonName attributes give the index each property is read
 * from.
 */
namespace Common.Settings.TablesV3
{
    public class Fish001Table : Engine.TableV3.ITable
    {
        /// <summary>
        /// Cache fields. Each stays null until its property is first read. It also stays null if
        /// GetTable returned null, and then the next read repeats the lookup.
        /// </summary>
        private FixedTable _fixed;
        private FishTable _fish;
        private PathTable _path;
        private ScriptGroupTable _scriptGroup;
        private WeaponTypeTable _weaponType;

        /// <summary>
        /// Returns the shared NullableRow.Instance for any id, so a caller going through ITable
        /// gets a placeholder rather than data. Real rows are reached through the typed properties
        /// below.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get { return Engine.TableV3.NullableRow.Instance; }
        }

        /// <summary>
        /// The container stores no rows, so adding or probing one through ITable throws
        /// NotSupportedException.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The ?? keeps the first non-null result. The explicit cast throws InvalidCastException if
        /// the table registered under the key is of another type.
        /// </summary>
        public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)Engine.TableV3.TableManager.GetTable(@"#fish_001#fixed")); } }
        public FishTable Fish { get { return _fish ?? (_fish = (FishTable)Engine.TableV3.TableManager.GetTable(@"#fish_001#fish")); } }
        public PathTable Path { get { return _path ?? (_path = (PathTable)Engine.TableV3.TableManager.GetTable(@"#fish_001#path")); } }
        public ScriptGroupTable ScriptGroup { get { return _scriptGroup ?? (_scriptGroup = (ScriptGroupTable)Engine.TableV3.TableManager.GetTable(@"#fish_001#script_group")); } }
        public WeaponTypeTable WeaponType { get { return _weaponType ?? (_weaponType = (WeaponTypeTable)Engine.TableV3.TableManager.GetTable(@"#fish_001#weapon_type")); } }

        /// <summary>
        /// This nested FixedTable is a different class from the top-level FixedTable, whose rows
        /// carry a single Value column.
        /// </summary>
        public class FixedTable : Engine.TableV3.TableBase<FixedTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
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

        public class FishTable : Engine.TableV3.TableBase<FishTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)]
	            public override int Id { get; set; }
                [JsonName(1)]
	            public string Name { get; set; }
                [JsonName(2)]
	            public int BodyId { get; set; }
                [JsonName(3)]
	            public float BodyScale { get; set; }
                [JsonName(4)]
	            public int Depth { get; set; }
                [JsonName(5)]
	            public int Tag { get; set; }
                [JsonName(6)]
	            public int WeaponType { get; set; }
            }
        }

        public class PathTable : Engine.TableV3.TableBase<PathTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)]
	            public override int Id { get; set; }
                /// <summary>
                /// Kept as a raw Json value; it is not parsed into points here.
                /// </summary>
                [JsonName(1)]
	            public Json PathPoins { get; set; }
            }
        }

        public class ScriptGroupTable : Engine.TableV3.TableBase<ScriptGroupTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)]
	            public override int Id { get; set; }
                [JsonName(1)]
	            public int Bgid { get; set; }
                [JsonName(2)]
	            public Json Scriptid { get; set; }
            }
        }

        public class WeaponTypeTable : Engine.TableV3.TableBase<WeaponTypeTable.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)]
	            public override int Id { get; set; }
                [JsonName(1)]
	            public float Lock { get; set; }
                [JsonName(2)]
	            public float Action { get; set; }
                [JsonName(3)]
	            public float ActionA { get; set; }
                [JsonName(4)]
	            public float ActionB { get; set; }
                [JsonName(5)]
	            public float ActionC { get; set; }
                [JsonName(6)]
	            public float ActionD { get; set; }
            }
        }
    }
}
