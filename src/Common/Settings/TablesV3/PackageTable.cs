/*
 * Defines package rows of up to ten item slots, each made of a type, an item id and an integer
 * quantity read from fixed JSON column positions. The row only holds these values and has no
 * methods of its own.
 */
namespace Common.Settings.TablesV3
{
	using Common.Resource;
	using Engine.TableV3;

	public class PackageTable : TableBase<PackageTable.Row>
	{
		#region Row

		/// <summary>
		/// Slot k occupies JSON indices 3k-2, 3k-1 and 3k for type, item and quantity, so slot 4
		/// reads 10, 11 and 12, and slot 10 ends at index 30.
		/// </summary>
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }

			/// <summary>
			/// Slot 1 starts right after Id, at index 1.
			/// </summary>
			[JsonName(1)]
			public int Type1 { get; set; }

			[JsonName(2)]
			public int Item1 { get; set; }

			[JsonName(3)]
			public int Quantity1 { get; set; }

			[JsonName(4)]
			public int Type2 { get; set; }

			[JsonName(5)]
			public int Item2 { get; set; }

			[JsonName(6)]
			public int Quantity2 { get; set; }

			[JsonName(7)]
			public int Type3 { get; set; }

			[JsonName(8)]
			public int Item3 { get; set; }

			[JsonName(9)]
			public int Quantity3 { get; set; }

			[JsonName(10)]
			public int Type4 { get; set; }

			[JsonName(11)]
			public int Item4 { get; set; }

			[JsonName(12)]
			public int Quantity4 { get; set; }

			[JsonName(13)]
			public int Type5 { get; set; }

			[JsonName(14)]
			public int Item5 { get; set; }

			[JsonName(15)]
			public int Quantity5 { get; set; }

			[JsonName(16)]
			public int Type6 { get; set; }

			[JsonName(17)]
			public int Item6 { get; set; }

			[JsonName(18)]
			public int Quantity6 { get; set; }

			[JsonName(19)]
			public int Type7 { get; set; }

			[JsonName(20)]
			public int Item7 { get; set; }

			[JsonName(21)]
			public int Quantity7 { get; set; }

			[JsonName(22)]
			public int Type8 { get; set; }

			[JsonName(23)]
			public int Item8 { get; set; }

			[JsonName(24)]
			public int Quantity8 { get; set; }

			[JsonName(25)]
			public int Type9 { get; set; }

			[JsonName(26)]
			public int Item9 { get; set; }

			[JsonName(27)]
			public int Quantity9 { get; set; }

			[JsonName(28)]
			public int Type10 { get; set; }

			[JsonName(29)]
			public int Item10 { get; set; }

			/// <summary>
			/// Quantities are int here, while ProbabilityFormTable uses long for its slot
			/// quantities.
			/// </summary>
			[JsonName(30)]
			public int Quantity10 { get; set; }
		}

		#endregion
	}
}
