/*
 * Keeps leaderboard data for each rank tab: a list of other players' entries and the player's own
 * entry, both keyed by tab type. GetNetData picks a request from NowType, sends it, and on a valid
 * reply SetData parses the "rank", "my" and "t" fields into RankListData objects under the current
 * tab. The "t" value becomes a per-tab countdown in _lastTime, which is what CheckHasData tests. A
 * one-second timer subtracts elapsed whole seconds from every countdown and stops itself once none
 * remain. Call ChangeType before GetNetData, because the request and the stored data both follow
 * NowType.
 */
using UnityEngine;
using Common.Net;
using Common.Net.Internal;
using System.Collections.Generic;
using Common.Settings.TablesV3;

namespace Common.Data
{
    public class RankData : IGameDatas
    {
        public RankData()
        {
            NowType = RankTabType.HightestWinThisWeek;

            // Countdown per tab, taken from the reply's "t" field; a tab with an entry here counts
            // as loaded.
            _lastTime = new Dictionary<RankTabType, int>();

            OtherData = new Dictionary<RankTabType, List<RankListData>>();
            MyData = new Dictionary<RankTabType, RankListData>();
        }

        public RankTabType NowType { get; private set; }
        private Dictionary<RankTabType, int> _lastTime { get; set; }
        public Dictionary<RankTabType, List<RankListData>> OtherData { get; set; }
        public Dictionary<RankTabType, RankListData> MyData { get; set; }
        private ITimer timer { get; set; }
        /// <summary>
        /// Total elapsed time seen at the previous tick, used to turn the timer's running total
        /// into a per-tick delta.
        /// </summary>
        float lastPassT;

        public void Clear()
        {
            // Drops any timer this object registered, so a countdown from before the reset cannot
            // keep ticking into the new dictionaries.
            TimerEx.RemoveTimer(this);
            NowType = RankTabType.HightestWinThisWeek;

            _lastTime = new Dictionary<RankTabType, int>();

            OtherData = new Dictionary<RankTabType, List<RankListData>>();
            MyData = new Dictionary<RankTabType, RankListData>();
        }

        public void ChangeType(RankTabType type)
        {
            NowType = type;
        }

        public bool CheckHasData()
        {
            // Only the countdown decides this, not OtherData or MyData, so a tab reads as empty
            // once its countdown entry is removed even though its lists are kept.
            if (_lastTime.ContainsKey(NowType))
            {
                return true;
            }
            return false;
        }

        public System.Collections.IEnumerator GetNetData()
        {
            CasinoRequest request;
            switch (NowType)
            {
                case RankTabType.Money:
                    request = new RankMoney_DataRequest();
                    break;
                case RankTabType.HightestWinThisWeek:
                    request = new RankHighestWinNowMonth_GetRequest();
                    break;
                case RankTabType.HightestWinLastWeek:
                    request = new RankHighestWinLastMonth_GetRequest();
                    break;
                case RankTabType.Achievement:
                    request = new RankAchievement_GetRequest();
                    break;
                // Any tab type without its own case falls back to the this-week request.
                default:
                    request = new RankHighestWinNowMonth_GetRequest();
                    break;
            }

            yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid)
            {
                this.SetData(result.Data);
            }
            else
            {
                // A failed reply leaves all stored data as it was and only reports the method and
                // status.
                CSMessage.NetError(request.Method, result.Status, string.Empty);
            }
        }

        void SetData(Json data)
        {
            if (data == null)
            {
                return;
            }

            // All three fields must be present; otherwise nothing is stored, but the timer check
            // below still runs.
            if (data["rank"] != null
                && data["my"] != null
                && data["t"] != null)
            {
                if (this.OtherData.ContainsKey(NowType))
                {
                    // The tab's list is replaced rather than appended to, so a refresh never
                    // duplicates entries.
                    this.OtherData[NowType] = new List<RankListData>();
                }
                else
                {
                    this.OtherData.Add(NowType, new List<RankListData>());
                }
                var temp_other = data["rank"];
                for (int i = 0; i < temp_other.Count; i++)
                {
                    RankListData other_data = new RankListData();
                    other_data.SetData(temp_other[i], NowType);
                    this.OtherData[NowType].Add(other_data);
                }

                RankListData my_data = new RankListData();
                my_data.SetData(data["my"], NowType);
                if (this.MyData.ContainsKey(NowType))
                {
                    this.MyData[NowType] = my_data;
                }
                else
                {
                    this.MyData.Add(NowType, my_data);
                }

                if (this._lastTime.ContainsKey(NowType))
                {
                    this._lastTime[NowType] = (int)data["t"];
                }
                else
                {
                    this._lastTime.Add(NowType, (int)data["t"]);
                }
            }

            // A new timer starts only if there is none or the old one has stopped, so repeated
            // loads never run two countdowns at once.
            if (this._lastTime.Count > 0)
            {
                if (timer == null || timer.isStopped)
                {
                    startTimeCount();
                }
            }
            else if (this._lastTime.Count == 0)
            {
                RomoveTimeCount();
            }
        }

        public void startTimeCount()
        {
            // Reset to 0 so that the first delta is measured from the start of the new timer.
            lastPassT = 0f;
            timer = TimerEx.OnTimer(this, 1f, totalPassT => {
                TimeCount(totalPassT);
            });
            timer.Start(0f);
        }

        void TimeCount(float totalPassT)
        {
            // Example: ticks at total 3.0 and 4.02 give 1.02, which the (int) cast below truncates
            // to 1.
            float spendTime = totalPassT - lastPassT;

            lastPassT = totalPassT;

            // Walks a copy of the keys because entries are changed and removed inside the loop,
            // and a Dictionary cannot be modified while its own key collection is being
            // enumerated.
            List<RankTabType> removeData = new List<RankTabType>(_lastTime.Keys);

            for (int i = 0; i < removeData.Count; i++)
            {
                RankTabType key = removeData[i];
                // A countdown is clamped to 0 first and removed only on the following tick: a
                // count of 2 goes 2, 1, 0 and then the tab is dropped.
                if (_lastTime[key] > 0)
                {
                    _lastTime[key] -= (int)spendTime;

                    if (_lastTime[key] <= 0)
                    {
                        _lastTime[key] = 0;
                    }
                }
                else
                {
                    _lastTime.Remove(key);
                }
            }
            if (_lastTime.Count == 0)
            {
                RomoveTimeCount();
            }
        }

        void RomoveTimeCount()
        {
            // Does nothing when no timer was ever started, and leaves _lastTime as it is in that
            // case.
            if(timer != null)
            {
                TimerEx.RemoveTimer(this);
                timer.Remove();
                _lastTime.Clear();
            }
        }
    }
}
