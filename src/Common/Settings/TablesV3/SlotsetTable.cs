/*
 * Lists slots: each row holds display flags, the server's slot id and size, version numbers and
 * left/right style Json, and GetIndex and GetSize read the server-facing values for a table id.
 * The nested LanguageIconTable is fetched on first use under "#slotset#LanguageIcon". It stores
 * per-language rectangles for the icon, small icon, logo and bet icon. Its Set*Rect methods pick
 * the rectangle for the logged-in user's language, then hand it to SetRect, which applies it to a
 * RawImage.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine.TableV3;
using Common.Data;
using Engine.GameDatas;

namespace Common.Settings.TablesV3
{
    public class SlotsetTable : TableBase<SlotsetTable.Row>
    {
        // 對應語系的 Icon 座標、大小
        private LanguageIconTable _LanguageIcon;
        /// <summary>
        /// The sub-table is kept once a non-null table of the right type is found; a null result is
        /// looked up again on the next access.
        /// </summary>
        public LanguageIconTable LanguageIcon { get { return _LanguageIcon ?? (_LanguageIcon = TableManager.GetTable("#slotset#LanguageIcon") as LanguageIconTable); } }

        // 對應伺服器的 SlotId
        public int GetIndex(int id)
        {
            // Reads through the base indexer; what a missing id does is decided there.
            return this[id].SlotId;
        }
        // 對應伺服器的 SlotSize
        public int GetSize(int id)
        {
            return this[id].SlotSize;
        }

        #region TableRowBase

        /// <summary>
        /// Row columns run from 0 to 17 in declaration order; OpenDate is kept as a string and the
        /// two style columns as raw Json.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public bool ComingSoon { get; set; }
            [JsonName(2)]
            public string OpenDate { get; set; }
            [JsonName(3)]
            public bool New { get; set; }
            [JsonName(4)]
            public bool Hot { get; set; }
            [JsonName(5)]
            public bool Preload { get; set; }
            [JsonName(6)]
            public int SlotId { get; set; }
            [JsonName(7)]
            public int SlotSize { get; set; }
            [JsonName(8)]
            public int GuestOpen { get; set; }
            [JsonName(9)]
            public int OpenLevel { get; set; }
            [JsonName(10)]
            public int LogoVer { get; set; }
            [JsonName(11)]
            public int BgVer { get; set; }
            [JsonName(12)]
            public int SourceVer { get; set; }
            [JsonName(13)]
            public int PaytableVer { get; set; }
            [JsonName(14)]
            public int BonusOpen { get; set; }
            [JsonName(15)]
            public bool Portrait { get; set; }
            [JsonName(16)]
            public Json LeftStyle { get; set; }
            [JsonName(17)]
            public Json RightStyle { get; set; }
        }

        public class LanguageIconTable : TableBase<LanguageIconTable.Row>
        {
            public void SetIconRect(RawImage img, int id)
            {
                Json rect = null;
                // The language is read from LoginData on every call, so a language change takes
                // effect on the next call without reloading the table.
                switch (GameDatasManager.Get<LoginData>().Language)
                {
                    case Language.zn_tw: rect = this[id].IconZnTw; break;
                    case Language.zn_ch: rect = this[id].IconZnCh; break;
                    case Language.en: rect = this[id].IconEn; break;
                    // Any language besides zn_tw and zn_ch gets the English rectangle, the same as
                    // the explicit en case.
                    default: rect = this[id].IconEn; break;
                }
                // If the row's rectangle is missing or malformed, SetRect leaves the image
                // untouched, so it keeps whatever layout it already had.
                SetRect(img, rect);
            }

            public void SetSmallIconRect(RawImage img, int id)
            {
                Json rect = null;
                switch (GameDatasManager.Get<LoginData>().Language)
                {
                    case Language.zn_tw: rect = this[id].SmallIconZnTw; break;
                    case Language.zn_ch: rect = this[id].SmallIconZnCh; break;
                    case Language.en: rect = this[id].SmallIconEn; break;
                    default: rect = this[id].SmallIconEn; break;
                }
                SetRect(img, rect);
            }

            public void SetLogoRect(RawImage img, int id)
            {
                Json rect = null;
                switch (GameDatasManager.Get<LoginData>().Language)
                {
                    // Logo rectangles follow the same language choice and English fallback as the
                    // icon methods.
                    case Language.zn_tw: rect = this[id].LogoZnTw; break;
                    case Language.zn_ch: rect = this[id].LogoZnCh; break;
                    case Language.en: rect = this[id].LogoEn; break;
                    default: rect = this[id].LogoEn; break;
                }
                SetRect(img, rect);
            }

            public void SetBetIconRect(RawImage img, int id)
            {
                Json rect = null;
                switch (GameDatasManager.Get<LoginData>().Language)
                {
                    // Bet icon rectangles use columns 10 to 12, after all the other per-language
                    // columns.
                    case Language.zn_tw: rect = this[id].BetIconZnTw; break;
                    case Language.zn_ch: rect = this[id].BetIconZnCh; break;
                    case Language.en: rect = this[id].BetIconEn; break;
                    default: rect = this[id].BetIconEn; break;
                }
                SetRect(img, rect);
            }

            private void SetRect(RawImage img, Json rect)
            {
                // The Json must hold exactly four numbers [x, y, width, height]. For example, [10,
                // -20, 200, 100] gives localPosition (10, -20) and sizeDelta (200, 100). Any other
                // count is ignored.
                if (rect != null && rect.Count == 4)
                {
                    // The Vector2 widens to a Vector3 with z set to 0, so any previous local z
                    // offset is lost.
                    img.rectTransform.localPosition = new Vector2((float)rect[0], (float)rect[1]);
                    // sizeDelta equals the visible size only when the rectTransform's anchors
                    // coincide; with stretched anchors it adds to the anchored area.
                    img.rectTransform.sizeDelta = new Vector2((float)rect[2], (float)rect[3]);
                }
            }

            /// <summary>
            /// Column order groups by language: zn_tw at 1 to 3, en at 4 to 6, zn_ch at 7 to 9,
            /// then the bet icons for zn_tw, en and zn_ch at 10 to 12.
            /// </summary>
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json IconZnTw { get; set; }
                [JsonName(2)]
                public Json SmallIconZnTw { get; set; }
                [JsonName(3)]
                public Json LogoZnTw { get; set; }
                [JsonName(4)]
                public Json IconEn { get; set; }
                [JsonName(5)]
                public Json SmallIconEn { get; set; }
                [JsonName(6)]
                public Json LogoEn { get; set; }
                [JsonName(7)]
                public Json IconZnCh { get; set; }
                [JsonName(8)]
                public Json SmallIconZnCh { get; set; }
                [JsonName(9)]
                public Json LogoZnCh { get; set; }
                [JsonName(10)]
                public Json BetIconZnTw { get; set; }
                [JsonName(11)]
                public Json BetIconEn { get; set; }
                [JsonName(12)]
                public Json BetIconZnCh { get; set; }
            }
        }

        #endregion
    }
}
