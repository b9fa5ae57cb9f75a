/*
 * Returns localized text by id and checks text for banned words. Get(id) uses the logged-in user's
 * language and passes it to Get(language, id), which picks one message column. StringFilterTable
 * is fetched on first use under "#string#string_filter". Its CheckDirtyWord normalizes the input,
 * then tests it for every filter word as a substring.
 */
using Common.Data;
using Engine.GameDatas;
using Engine.TableV3;
using System.Collections.Generic;
using System.Linq;

namespace Common.Settings.TablesV3
{
    public class StringTable : TableBase<StringTable.Row>
    {
        private StringFilterTable _stringFilter;
        public StringFilterTable StringFilter { get { return _stringFilter ?? (_stringFilter = TableManager.GetTable("#string#string_filter") as StringFilterTable); } }

        public string Get(int id)
        {
            // The language is read on every call, so a language switch applies at once.
            return Get(GameDatasManager.Get<LoginData>().Language, id);
        }

        public string Get(Language language, int id)
        {
            switch (language)
            {
                case Language.zn_tw: return this[id].MsgZnTw;
                case Language.en: return this[id].MsgEn;
                case Language.zn_ch: return this[id].MsgZnCh;
                // Other languages get the literal "Unknown" rather than a table value; the MsgCh
                // column is not read by either Get.
                default: return "Unknown";
            }
        }

        public class Row : TableRowBase
        {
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
        }

        public class StringFilterTable : TableBase<StringFilterTable.Row>
        {
            private List<string> _words;

            /// <summary>
            /// 找到禁語回傳 true
            /// </summary>
            public bool CheckDirtyWord(string targetStr)
            {
                // Only the input is normalized: filter words are compared as stored, so they must
                // already be half-width and lower-case to match.
                targetStr = targetStr.ExToDBC(); //全形轉半形
                targetStr = targetStr.ToLower();  //字串全部轉小寫 符合判斷
                DebugEx.Log("禁語檢查轉換: ", targetStr);
                var words = GetWords();
                foreach (var str in words)
                {
                    //是否已特殊字串填入
                    if (targetStr.IndexOf(str.ToString()) >= 0)
                    {
                        // This is substring matching, so the word "ab" flags "cabin". An empty
                        // filter word gives IndexOf 0, which makes every input count as banned.
                        return true;
                    }
                }
                return false;
            }

            public List<string> GetWords()
            {
                // The list is rebuilt from Rows on every call; a row with a null FilterWord throws
                // NullReferenceException here.
                return Rows.Select(row => row.FilterWord.ToString()).ToList();
            }

            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string FilterWord { get; set; }
            }
        }
    }
}
