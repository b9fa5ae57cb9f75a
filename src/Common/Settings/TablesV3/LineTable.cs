/*
 * Holds five grid tables of differing shapes behind one container that fetches each from
 * TableManager under a '#line#…' key on first access. Each table is cached after the first
 * non-null result. The container's own ITable members return NullableRow.Instance for any id and
 * throw NotSupportedException on adding or checking rows. Each nested table has the same row
 * shape: an id plus one Grid column kept as raw Json. The table type, not the row, tells the grids
 * apart.
 */
namespace Common.Settings.TablesV3
{
    public class LineTable : Engine.TableV3.ITable
    {
        private Line4x5Table _line4x5;
        private Line3x5Table _line3x5;
        private Line5x5Table _line5x5;
        private Line7x6Table _line7x6;
        private Line3x3Table _line3x3;

        /// <summary>
        /// Returns the same placeholder row for every id, because line data is only reached through
        /// the typed properties.
        /// </summary>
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

        /// <summary>
        /// The explicit cast throws if the table registered under the key is of another type. The
        /// ?? re-runs the lookup while the cached field is still null.
        /// </summary>
        public Line4x5Table Line4x5 { get { return _line4x5 ?? (_line4x5 = (Line4x5Table)Engine.TableV3.TableManager.GetTable(@"#line#line4x5")); } }
        public Line3x5Table Line3x5 { get { return _line3x5 ?? (_line3x5 = (Line3x5Table)Engine.TableV3.TableManager.GetTable(@"#line#line3x5")); } }
        public Line5x5Table Line5x5 { get { return _line5x5 ?? (_line5x5 = (Line5x5Table)Engine.TableV3.TableManager.GetTable(@"#line#line5x5")); } }
        public Line7x6Table Line7x6 { get { return _line7x6 ?? (_line7x6 = (Line7x6Table)Engine.TableV3.TableManager.GetTable(@"#line#line7x6")); } }
        public Line3x3Table Line3x3 { get { return _line3x3 ?? (_line3x3 = (Line3x3Table)Engine.TableV3.TableManager.GetTable(@"#line#line3x3")); } }

        /// <summary>
        /// Grid is kept as raw Json and is not parsed here. The same holds for the other four line
        /// tables.
        /// </summary>
        public class Line4x5Table : Engine.TableV3.TableBase<Line4x5Table.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json Grid { get; set; }
            }
        }

        public class Line3x5Table : Engine.TableV3.TableBase<Line3x5Table.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json Grid { get; set; }
            }
        }

        public class Line5x5Table : Engine.TableV3.TableBase<Line5x5Table.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json Grid { get; set; }
            }
        }

        public class Line7x6Table : Engine.TableV3.TableBase<Line7x6Table.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json Grid { get; set; }
            }
        }

        public class Line3x3Table : Engine.TableV3.TableBase<Line3x3Table.Row>
        {
            public class Row : Engine.TableV3.TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public Json Grid { get; set; }
            }
        }
    }
}
