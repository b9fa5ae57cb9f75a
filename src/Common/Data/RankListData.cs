/*
 * Holds one leaderboard row, read by position from a JSON array, with the player's level worked
 * out lazily from experience.
 */
namespace Common.Data
{
    public class RankListData
    {
        int _level;
        public int INDEX { get; private set; }
        public ulong EXP { get; private set; }
        public string AID { get; private set; }
        public string FBID { get; private set; }
        public string NAME { get; private set; }
        public double SCORE { get; private set; }
        public CountryType FLAG { get; private set; }
        public Json AwardResource { get; private set; }

        public void SetData(Json datas, RankTabType type)
        {
            // Array layout: 0 position, 1 experience, 2 account id, 3 FBID, 4 name, 5 score, 6
            // country code.
            INDEX = ((int)datas[0]);
            EXP = ((ulong)datas[1]);
            AID = ((string)datas[2]);
            FBID = ((string)datas[3]);

            if (FBID == "0") FBID = string.Empty;

            NAME = ((string)datas[4]);
            SCORE = ((double)datas[5]);

            FLAG = Country.Parse((string)datas[6], CountryType.CASINO);

            // Rows are scanned in table order and the first row whose Rank is at least INDEX wins.
            // With rows 1, 3, 10, position 2 gets the row for 3. Other tabs leave AwardResource
            // unset.
            if (type == RankTabType.HightestWinThisWeek)
            {
                foreach (var t in Settings.CSSettingsV3.Rank.Rows)
                {
                    if (INDEX <= t.Rank)
                    {
                        AwardResource = t.RewardShow;
                        break;
                    }
                }
            }
        }

        public int LV()
        {
            // Zero means "not yet computed", so a level that resolves to 0 is looked up again on
            // every call.
            if (_level == 0)
            {
                this._level = Settings.CSSettingsV3.Level.LevelPlayer.GetLevel(EXP);
            }
            return this._level;
        }
    }
}
