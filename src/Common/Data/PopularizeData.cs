/*
 * Holds the player's code (MyCode), a done flag, a countdown in seconds and a member table keyed
 * by Aid. GetData fills the code, flag and countdown. GetMemberData asks for the page count and
 * fetches every page in turn. It then hands the pages to SetMemberData, which rebuilds the table
 * and turns the member timer switch on. Clear resets the code and members and switches it off.
 */
namespace Common.Data
{
    using Common.Net;
    using Common.Net.Internal;
    using Engine;
    using Engine.GameDatas;
    using EngineU5.NetManagerV2;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class PopularizeData : IGameDatas
    {
        private const int UPDATE_TIME = 300;
        private Dictionary<int, SinglePopularizeMemberData> _allMembers = new Dictionary<int, SinglePopularizeMemberData>();
        private bool _isDone;
        /// <summary>
        /// Built over the member table with a 300 value; IsUpdateMemberData reports whether it is
        /// on.
        /// </summary>
        private TimerSwitch _memberTimerSwitch;

        public PopularizeData()
        {
            Event = new UpdatePopularizeEvent();
            this._memberTimerSwitch = new TimerSwitch(this._allMembers, 300);
        }

        public void Clear()
        {
            this.MyCode = string.Empty;
            this._allMembers.Clear();
            TimerEx.RemoveTimer(this);
            this._memberTimerSwitch.IsOn = false;
        }

        public void SetData(Json data)
        {
            this.MyCode = (string) data["code"];
            // _isDone is written directly, so loading raises no Done event; only the IsDone setter
            // does.
            this._isDone = (bool) data["done"];
            this.Time = (int) data["time"];
            if (this.Time > 0)
            {
                // Each tick updates Time and raises a Time event; the timer is removed once Time
                // reaches 0.
                TimerEx.Countdown(this, (float) this.Time).On1Second(x => {
                    this.Time = (int) x;
                    Event.DispatchCallback(UpdatePopularizeType.Time, new object[0]);
                    if (this.Time <= 0)
                    {
                        TimerEx.RemoveTimer(this);
                    }
                }).Start(0f);
            }
        }

        /// <summary>
        /// All pages go into one table, and Dictionary.Add throws if the same Aid appears twice.
        /// The switch is turned on even when no pages arrived.
        /// </summary>
        public void SetMemberData(List<Json> datas)
        {
            this._allMembers.Clear();
            foreach (Json page in datas)
            {
                foreach (KeyValuePair<string, Json> pair in page)
                {
                    SinglePopularizeMemberData member = new SinglePopularizeMemberData(pair.Value);
                    this._allMembers.Add(member.Aid, member);
                }
            }
            this._memberTimerSwitch.IsOn = true;
        }

        public List<SinglePopularizeMemberData> GetAllMember() => 
            this._allMembers.Values.ToList<SinglePopularizeMemberData>();

        public static IEnumerator GetData()
        {
            Popularize_InfoRequest request = new Popularize_InfoRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid)
            {
                GameDatasManager.Get<PopularizeData>().SetData(result.Data);
            }
        }

        public static IEnumerator GetMemberData()
        {
            Popularize_DataPageRequest requestPage = new Popularize_DataPageRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(requestPage);
            CasinoResponse resultPage = requestPage.Result;
            if (resultPage.IsValid)
            {
                // The reply data is the page count, and pages are requested one by one from 1: for
                // 3 pages, requests 1, 2 and 3. Failed pages are skipped, and the table is still
                // replaced with what arrived.
                int pageNum = (int) resultPage.Data;
                List<Json> datas = new List<Json>();
                for (int i = 1; i <= pageNum; i++)
                {
                    Popularize_DataRequest request = new Popularize_DataRequest(i);
                    yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
                    CasinoResponse result = request.Result;
                    if (result.IsValid)
                    {
                        datas.Add(result.Data);
                    }
                }
                GameDatasManager.Get<PopularizeData>().SetMemberData(datas);
            }
        }

        public int GetMemberNum() => 
            this._allMembers.Count;

        /// <summary>
        /// An empty string returns every member. Otherwise members whose nickname contains the text
        /// are kept, using case-sensitive, culture-aware IndexOf.
        /// </summary>
        public List<SinglePopularizeMemberData> GetMemberByNickname(string nickname)
        {
            if (nickname.Equals(string.Empty))
            {
                return this.GetAllMember();
            }
            List<SinglePopularizeMemberData> list = new List<SinglePopularizeMemberData>();
            foreach (KeyValuePair<int, SinglePopularizeMemberData> pair in this._allMembers)
            {
                if (pair.Value.NickName.IndexOf(nickname) >= 0)
                {
                    list.Add(pair.Value);
                }
            }
            return list;
        }

        public bool IsHasPoint()
        {
            foreach (KeyValuePair<int, SinglePopularizeMemberData> pair in this._allMembers)
            {
                if (pair.Value.Point > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeroes points on local entries only; no request is sent.
        /// </summary>
        public void ClearAllPoint()
        {
            foreach (KeyValuePair<int, SinglePopularizeMemberData> pair in this._allMembers)
            {
                pair.Value.Point = 0;
            }
        }

        public static UpdatePopularizeEvent Event { get; private set; }

        public string MyCode { get; private set; }

        public bool IsDone
        {
            get => 
                this._isDone;
            set
            {
                // Raises a Done event on every set, even when the value is unchanged.
                this._isDone = value;
                Event.DispatchCallback(UpdatePopularizeType.Done, new object[0]);
            }
        }

        public int Time { get; private set; }

        public bool IsUpdateMemberData =>
            this._memberTimerSwitch.IsOn;
    }
}
