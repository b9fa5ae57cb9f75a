/*
 * Defines probability form rows of up to twenty slots, each holding a type, an item id and a
 * quantity at fixed JSON column positions. Quantities are long, so a slot can hold values beyond
 * the int range used by PackageTable. The row has no methods and only exposes the parsed values.
 */
namespace Common.Settings.TablesV3
{
	using Common.Resource;
	using Engine.TableV3;

	public class ProbabilityFormTable : TableBase<ProbabilityFormTable.Row>
	{
		#region Row

		/// <summary>
		/// Slot k uses JSON index 3k-2 for type, 3k-1 for items and 3k for quantity. Slot 7
		/// therefore reads 19, 20 and 21, and slot 20 reads 58, 59 and 60.
		/// </summary>
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }

			/// <summary>
			/// The first slot begins at index 1, directly after Id at index 0.
			/// </summary>
			[JsonName(1)]
			public int Type1 { get; set; }

			[JsonName(2)]
			public int Items1 { get; set; }

			/// <summary>
			/// Declared long, so a quantity above 2,147,483,647 fits here where an int column would
			/// not.
			/// </summary>
			[JsonName(3)]
			public long Quantity1 { get; set; }

			[JsonName(4)]
			public int Type2 { get; set; }

			[JsonName(5)]
			public int Items2 { get; set; }

			[JsonName(6)]
			public long Quantity2 { get; set; }

			[JsonName(7)]
			public int Type3 { get; set; }

			[JsonName(8)]
			public int Items3 { get; set; }

			[JsonName(9)]
			public long Quantity3 { get; set; }

			[JsonName(10)]
			public int Type4 { get; set; }

			[JsonName(11)]
			public int Items4 { get; set; }

			[JsonName(12)]
			public long Quantity4 { get; set; }

			[JsonName(13)]
			public int Type5 { get; set; }

			[JsonName(14)]
			public int Items5 { get; set; }

			[JsonName(15)]
			public long Quantity5 { get; set; }

			[JsonName(16)]
			public int Type6 { get; set; }

			[JsonName(17)]
			public int Items6 { get; set; }

			[JsonName(18)]
			public long Quantity6 { get; set; }

			/// <summary>
			/// Each JsonName index is tied to a column position, so renumbering a slot changes
			/// which column that slot reads.
			/// </summary>
			[JsonName(19)]
			public int Type7 { get; set; }

			[JsonName(20)]
			public int Items7 { get; set; }

			[JsonName(21)]
			public long Quantity7 { get; set; }

			[JsonName(22)]
			public int Type8 { get; set; }

			[JsonName(23)]
			public int Items8 { get; set; }

			[JsonName(24)]
			public long Quantity8 { get; set; }

			[JsonName(25)]
			public int Type9 { get; set; }

			[JsonName(26)]
			public int Items9 { get; set; }

			[JsonName(27)]
			public long Quantity9 { get; set; }

			[JsonName(28)]
			public int Type10 { get; set; }

			[JsonName(29)]
			public int Items10 { get; set; }

			[JsonName(30)]
			public long Quantity10 { get; set; }

			[JsonName(31)]
			public int Type11 { get; set; }

			[JsonName(32)]
			public int Items11 { get; set; }

			[JsonName(33)]
			public long Quantity11 { get; set; }

			[JsonName(34)]
			public int Type12 { get; set; }

			[JsonName(35)]
			public int Items12 { get; set; }

			[JsonName(36)]
			public long Quantity12 { get; set; }

			[JsonName(37)]
			public int Type13 { get; set; }

			[JsonName(38)]
			public int Items13 { get; set; }

			[JsonName(39)]
			public long Quantity13 { get; set; }

			[JsonName(40)]
			public int Type14 { get; set; }

			[JsonName(41)]
			public int Items14 { get; set; }

			[JsonName(42)]
			public long Quantity14 { get; set; }

			[JsonName(43)]
			public int Type15 { get; set; }

			[JsonName(44)]
			public int Items15 { get; set; }

			[JsonName(45)]
			public long Quantity15 { get; set; }

			[JsonName(46)]
			public int Type16 { get; set; }

			[JsonName(47)]
			public int Items16 { get; set; }

			[JsonName(48)]
			public long Quantity16 { get; set; }

			[JsonName(49)]
			public int Type17 { get; set; }

			[JsonName(50)]
			public int Items17 { get; set; }

			[JsonName(51)]
			public long Quantity17 { get; set; }

			[JsonName(52)]
			public int Type18 { get; set; }

			[JsonName(53)]
			public int Items18 { get; set; }

			[JsonName(54)]
			public long Quantity18 { get; set; }

			[JsonName(55)]
			public int Type19 { get; set; }

			[JsonName(56)]
			public int Items19 { get; set; }

			[JsonName(57)]
			public long Quantity19 { get; set; }

			[JsonName(58)]
			public int Type20 { get; set; }

			[JsonName(59)]
			public int Items20 { get; set; }

			/// <summary>
			/// Slot 20 ends the row at index 60; the row has no slot 21.
			/// </summary>
			[JsonName(60)]
			public long Quantity20 { get; set; }
		}

		#endregion
	}
}
