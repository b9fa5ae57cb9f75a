/*
 * Looks up sound file paths per language. TryGetPath picks the zn_tw, en or zn_ch column. GetPath
 * falls back to PathZnTw when that lookup fails, and that column may itself be empty. LoadEx
 * returns the load mode stored for an id.
 */
using Engine.GameDatas;
using Engine.TableV3;
using Engine.Utility;

namespace Common.Settings.TablesV3
{
    public class SoundTable : TableBase<SoundTable.Row>
    {
        public bool TryGetPath(Language language, int id, out string path)
        {
            path = string.Empty;
            // A language outside these three cases leaves path as string.Empty, so the result
            // reports failure.
            switch (language)
            {
                case Language.zn_tw: path = this[id].PathZnTw; break;
                case Language.en: path = this[id].PathEn; break;
                case Language.zn_ch: path = this[id].PathZnCh; break;
            }

            return !path.ExIsNullOrEmpty();
        }

        public string GetPath(Language language, int id)
        {
            string path = string.Empty;
            if (!TryGetPath(language, id, out path))
                path = this[id].PathZnTw;
            return path;
        }

        /// <summary> 0: 取同一包的音效 
        /// 1: 分檔切換，依本端的設定讀取音效
        /// 2: 通常用於 Slot 內部的音效
        /// </summary>
        public int LoadEx(int id)
        {
            return this[id].LoadEx;
        }

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int Type { get; set; }
            [JsonName(2)]
            public int LoadEx { get; set; }
            /// <summary>
            /// The plain Path column is not read by the methods in this class.
            /// </summary>
            [JsonName(3)]
            public string Path { get; set; }
            [JsonName(4)]
            public int Version { get; set; }
            [JsonName(5)]
            public string PathZnTw { get; set; }
            [JsonName(6)]
            public string PathEn { get; set; }
            [JsonName(7)]
            public string PathZnCh { get; set; }
        }
    }
}
