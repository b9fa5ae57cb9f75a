/*
 * Builds a random name by joining a head, a middle and a last part taken from three independently
 * chosen rows, using the columns for one language. For each language, the number of usable rows
 * per part is counted once and cached in dictionaries that are created on the first call.
 * Languages other than zn_tw, en and zn_ch get the text "Unknown" for each part.
 */
namespace Common.Settings.TablesV3
{
	using System;
	using System.Collections.Generic;
	using Engine.GameDatas;
	using Engine.TableV3;

	public class NameTable : TableBase<NameTable.Row>
	{
		#region Row

		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }

			[JsonName(1)]
			public string HeadCh { get; set; }

			[JsonName(2)]
			public string MidCh { get; set; }

			[JsonName(3)]
			public string LastCh { get; set; }

			[JsonName(4)]
			public string HeadEn { get; set; }

			[JsonName(5)]
			public string MidEn { get; set; }

			[JsonName(6)]
			public string LastEn { get; set; }

			[JsonName(7)]
			public string HeadZnTw { get; set; }

			[JsonName(8)]
			public string MidZnTw { get; set; }

			[JsonName(9)]
			public string LastZnTw { get; set; }

			[JsonName(10)]
			public string HeadZnCh { get; set; }

			[JsonName(11)]
			public string MidZnCh { get; set; }

			[JsonName(12)]
			public string LastZnCh { get; set; }
		}
		#endregion
		/// <summary>
		/// Uses the language stored in the current LoginData.
		/// </summary>
		public string RandomGetName()
		{
			return RandomGetName(GameDatasManager.Get<Data.LoginData>().Language);
		}

		public string RandomGetName(Language language)
		{
			// The three dictionaries are created lazily, and _hasInit keeps later calls from
			// replacing them and losing the cached counts.
			if (!_hasInit)
			{
				_headNum = new Dictionary<Language, int>();
				_midNum = new Dictionary<Language, int>();
				_lastNum = new Dictionary<Language, int>();
				_hasInit = true;
			}

			if (!_headNum.ContainsKey(language))
			{
				_headNum.Add(language, GetNum(language, GetHead));
			}

			if (!_midNum.ContainsKey(language))
			{
				_midNum.Add(language, GetNum(language, GetMid));
			}

			if (!_lastNum.ContainsKey(language))
			{
				_lastNum.Add(language, GetNum(language, GetLast));
			}

			string name = string.Empty;
			// Each part draws its own id from 1 up to that part's cached bound, so the head,
			// middle and last parts can come from different rows.
			name += GetHead(language, RandomEx.GetInt(1, _headNum[language]));
			name += GetMid(language, RandomEx.GetInt(1, _midNum[language]));
			name += GetLast(language, RandomEx.GetInt(1, _lastNum[language]));

			return name;
		}

		/// <summary>
		/// Scans ids upward from 1 and stops at the first row whose column is null or empty,
		/// returning that id. If every row up to Count is filled, it returns Count + 1. For
		/// example, with HeadEn set in rows 1 to 3 and empty in row 4, the result is 4.
		/// </summary>
		private int GetNum(Language language, Func<Language, int, string> func)
		{
			int i = 1;
			int max = Count;

			for (; i <= max; ++i)
			{
				if (func(language, i).ExIsNullOrEmpty())
				{
					break;
				}
			}

			return i;
		}

		/// <summary>
		/// Reads the row by id through the table indexer; the same language switch repeats in
		/// GetMid and GetLast.
		/// </summary>
		private string GetHead(Language language, int id)
		{
			switch (language)
			{
				case Language.zn_tw: return this[id].HeadZnTw;
				case Language.en: return this[id].HeadEn;
				case Language.zn_ch: return this[id].HeadZnCh;
			}

			return "Unknown";
		}

		private string GetMid(Language language, int id)
		{
			switch (language)
			{
				case Language.zn_tw: return this[id].MidZnTw;
				case Language.en: return this[id].MidEn;
				case Language.zn_ch: return this[id].MidZnCh;
			}

			return "Unknown";
		}

		private string GetLast(Language language, int id)
		{
			switch (language)
			{
				case Language.zn_tw: return this[id].LastZnTw;
				case Language.en: return this[id].LastEn;
				case Language.zn_ch: return this[id].LastZnCh;
			}

			return "Unknown";
		}

		private Dictionary<Language, int> _headNum;
		private Dictionary<Language, int> _midNum;
		private Dictionary<Language, int> _lastNum;
		private bool _hasInit;
	}
}
