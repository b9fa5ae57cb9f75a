/*
 * Caches the player's friend list, Facebook friends with an account-id-to-Facebook-id map, and
 * pending friend checks, each keyed by account id, and refills them from server replies.
 * Coroutines send requests through NetManager, pass valid results to the FriendData held by
 * GameDatasManager, and report failures through CSMessage.NetError. After a full refresh of the
 * friend list or the check list, the matching IsUpdate flag drops to false, and a timer keyed on
 * that dictionary raises it again after UPDATE_TIME, so callers can read the flag to decide
 * whether to fetch again. Listeners learn of changes through the static Event. Clear empties the
 * caches, cancels both cooldowns and raises both flags again.
 */
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine;
using EngineU5.NetManagerV2;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineU5;

namespace Common.Data
{
    public class FriendData : IGameDatas
    {
        /// <summary>
        /// Length of the cooldown run by SetFriendData and SetFriendCheckData; while it runs, the
        /// matching IsUpdate flag stays false.
        /// </summary>
        const int UPDATE_TIME = 10;
        int _fBGot = 0;
        const int CHECK_FB_FRIEND_TIME = 300;

        /// <summary>
        /// Static, but the constructor replaces it, so listeners must subscribe after the instance
        /// they want to hear from has been built.
        /// </summary>
        public static UpdateFriendEvent Event { get; private set; }
        public int FBGot
        {
            get { return _fBGot; }
            // Dispatches FBGot with the new value on every set, even when it is unchanged.
            set {
                _fBGot = value;
                Event.DispatchCallback(UpdateFriendType.FBGot, _fBGot);
            }
        }

        public FriendData()
        {
            Event = new UpdateFriendEvent();
            // Both flags start true, so the first check reports that data should be fetched.
            IsUpdateFriendData = true;
            IsUpdateFriendCheckData = true;
        }

        /// <summary>
        /// Friend list keyed by each entry's Aid.
        /// </summary>
        Dictionary<int, SingleFriendData> _allFriends = new Dictionary<int, SingleFriendData>();

        Dictionary<int, SingleFriendData> _allFBFriends = new Dictionary<int, SingleFriendData>();
        /// <summary>
        /// Account id to Facebook id string; filled only from the "map" part of a Facebook friend
        /// reply.
        /// </summary>
        Dictionary<int, string> _mapAidToFBid = new Dictionary<int, string>();

        /// <summary>
        /// Pending friend checks keyed by Aid; filled by a full load or merged from single pushes.
        /// </summary>
        Dictionary<int, SingleFriendData> _allFriendChecks = new Dictionary<int, SingleFriendData>();

        #region IGameDatas Members

        public void Clear()
        {
            _allFriends.Clear();
            _allFBFriends.Clear();
            TimerEx.RemoveTimer(_allFriendChecks);
            TimerEx.RemoveTimer(_allFriends);
            IsUpdateFriendData = true;
            IsUpdateFriendCheckData = true;

            _mapAidToFBid.Clear();

            _allFriendChecks.Clear();

            RemoveFriendAliveTimer();
            RemoveFBFriendListTimer();

            // Writes the field rather than FBGot, so a reset raises no FBGot event.
            _fBGot = 0;
        }

        #endregion

        public bool IsUpdateFriendData { get; private set; }

        /// <summary>
        /// Replaces the whole list; null data leaves it empty. Each Aid in data must be unique,
        /// because Dictionary.Add throws on a repeated key.
        /// </summary>
        public void SetFriendData(Json data)
        {
            _allFriends.Clear();
            if (data != null)
            {
                foreach (var i in data)
                {
                    SingleFriendData single = new SingleFriendData(i.Value);
                    _allFriends.Add(single.Aid, single);
                }
            }


            // The flag drops even for null data. The old cooldown is removed first, so only one
            // timer per dictionary runs and the flag returns to true UPDATE_TIME after the latest
            // refresh.
            IsUpdateFriendData = false;
            TimerEx.RemoveTimer(_allFriends);
            TimerEx.Count(_allFriends, UPDATE_TIME)
                .OnCompleted(x => { IsUpdateFriendData = true; })
                .Start();
        }

        /// <summary>
        /// Adds only a new Aid and keeps any existing entry unchanged; raises no List event.
        /// </summary>
        public void AddFriendData(SingleFriendData data)
        {
            if (_allFriends.ContainsKey(data.Aid) == false)
            {
                _allFriends.Add(data.Aid, data);
            }
        }

        /// <summary>
        /// Removing an aid that isn't listed does nothing and raises no event.
        /// </summary>
        public void RemoveFriendData(int aid)
        {
            if (_allFriends.ContainsKey(aid) == true)
            {
                _allFriends.Remove(aid);
                Event.DispatchCallback(UpdateFriendType.List);


            }
        }

        public bool IsFriend(int aid)
        {
            return _allFriends.ContainsKey(aid);
        }

        /// <summary>
        /// Returns a new list each call, in dictionary enumeration order rather than any sorted
        /// order.
        /// </summary>
        public List<SingleFriendData> GetAllFriend()
        {
            return _allFriends.Values.ToList();
        }

        /// <summary>
        /// The lists are stored first, so the FBGot event fires when the new lists are already
        /// readable.
        /// </summary>
        public void SetFBFriendData(Json friendData, Json mapData, int got)
        {
            SetFBFriendData(friendData, mapData);
            FBGot = got;
        }

        /// <summary>
        /// Replaces both the Facebook friends and the id map. The two inputs are handled
        /// separately, so a null or empty map still lets the friends load. Map keys are converted
        /// with Convert.ToInt32, which throws on a non-numeric key. No event is raised and FBGot is
        /// left unchanged.
        /// </summary>
        public void SetFBFriendData(Json friendData, Json mapData)
        {
            _allFBFriends.Clear();
            _mapAidToFBid.Clear();

            if (friendData != null)
            {
                foreach (var i in friendData)
                {
                    SingleFriendData single = new SingleFriendData(i.Value);
                    _allFBFriends.Add(single.Aid, single);
                }
            }

            if (mapData != null && mapData.Count > 0)
            {
                foreach (var i in mapData)
                {
                    _mapAidToFBid.Add(Convert.ToInt32(i.Key), (string)i.Value);
                }
            }
        }

        /// <summary>
        /// An unknown Aid gives string.Empty rather than null.
        /// </summary>
        public string GetFBid(int Aid)
        {
            if (_mapAidToFBid.ContainsKey(Aid) == false)
            {
                return string.Empty;
            }
            return _mapAidToFBid[Aid];
        }

        public int GetFBFriendNum()
        {
            return _allFBFriends.Count;
        }

        public List<SingleFriendData> GetAllFBFriend()
        {
            return _allFBFriends.Values.ToList();
        }

        public bool IsUpdateFriendCheckData { get; private set; }

        /// <summary>
        /// Clears, refills and restarts the cooldown in the same way as SetFriendData. Because
        /// entries go through AddFriendCheckData, CheckState is dispatched once for each entry
        /// added: a reply with three checks raises three events. Clearing raises none.
        /// </summary>
        public void SetFriendCheckData(Json data)
        {
            _allFriendChecks.Clear();
            AddFriendCheckData(data);


            IsUpdateFriendCheckData = false;
            TimerEx.RemoveTimer(_allFriendChecks);
            TimerEx.Count(_allFriendChecks, UPDATE_TIME)
                .OnCompleted(x => { IsUpdateFriendCheckData = true; })
                .Start();
        }

        /// <summary>
        /// Merges pushed checks into the current ones without clearing them or touching the
        /// cooldown; an Aid that is already present is ignored.
        /// </summary>
        public void ReceiveFriendCheck(Json data)
        {
            AddFriendCheckData(data);
        }

        private void AddFriendCheckData(Json data)
        {
            if (data != null)
            {
                foreach (var i in data)
                {
                    SingleFriendData single = new SingleFriendData(i.Value);
                    AddFriendCheckData(single);
                }
            }
        }

        /// <summary>
        /// A repeated Aid is skipped, so the first entry is kept and no event fires.
        /// </summary>
        public void AddFriendCheckData(SingleFriendData data)
        {
            if (_allFriendChecks.ContainsKey(data.Aid) == false)
            {
                _allFriendChecks.Add(data.Aid, data);
                Event.DispatchCallback(UpdateFriendType.CheckState);
            }
        }

        /// <summary>
        /// When the aid is present, returns the removed entry after dispatching CheckList and then
        /// CheckState; otherwise returns null and raises nothing.
        /// </summary>
        public SingleFriendData RemoveFriendCheckData(int aid)
        {
            if (_allFriendChecks.ContainsKey(aid) == true)
            {
                var e = _allFriendChecks.ExRemove(aid);
                Event.DispatchCallback(UpdateFriendType.CheckList);
                Event.DispatchCallback(UpdateFriendType.CheckState);

                return e;
            }
            return null;
        }

        public int GetFriendCheckNum()
        {
            return _allFriendChecks.Count;
        }

        public List<SingleFriendData> GetAllFriendCheck()
        {
            List<SingleFriendData> list = new List<SingleFriendData>();
            foreach (var i in _allFriendChecks)
            {
                list.Add(i.Value);
            }

            return list;
        }

        /// <summary>
        /// data is positional: [0] aid, [1] state, [2] online flag. Nothing changes unless the
        /// state is Normal. The same aid can sit in several dictionaries, so each one is updated on
        /// its own: for example, aid 42 marked Online sets IsOnline true in every dictionary that
        /// holds 42. No event is raised.
        /// </summary>
        public void UpdateData(Json data)
        {
            int aid = (int)data[0];
            int state = (int)data[1];
            if (state != (int)FriendStateType.Normal)
            {
                return;
            }

            bool online = ((int)data[2] == (int)FriendOnlineType.Online);

            if (_allFriends.ContainsKey(aid) == true)
            {
                _allFriends[aid].IsOnline = online;
            }

            if (_allFBFriends.ContainsKey(aid) == true)
            {
                _allFBFriends[aid].IsOnline = online;
            }

            if (_allFriendChecks.ContainsKey(aid) == true)
            {
                _allFriendChecks[aid].IsOnline = online;
            }
        }

        public delegate void OnRequestDataComplete();
        public OnRequestDataComplete CompleteCallback;

        /// <summary>
        /// The result goes to whichever FriendData GameDatasManager returns once the reply arrives,
        /// not to an instance captured beforehand.
        /// </summary>
        public static IEnumerator GetFriendData()
        {
            Friend_DataRequest request = new Friend_DataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<FriendData>().SetFriendData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }
        public static IEnumerator GetFriendCheckData()
        {
            Friend_CheckDataRequest request = new Friend_CheckDataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<FriendData>().SetFriendCheckData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }

        ITimer FriendAliveTimer { get; set; }
        void RemoveFriendAliveTimer()
        {
            if (FriendAliveTimer != null)
            {
                TimerEx.RemoveTimer(FriendAliveTimer);
                FriendAliveTimer.Remove();
                FriendAliveTimer = null;
            }
        }

        ITimer FBFriendListTimer { get; set; }
        void RemoveFBFriendListTimer()
        {
            if (FBFriendListTimer != null)
            {
                TimerEx.RemoveTimer(FBFriendListTimer);
                FBFriendListTimer.Remove();
                FBFriendListTimer = null;
            }
        }

        /// <summary>
        /// The reply must carry "data", "map" and "got"; "got" goes through FBGot, so listeners are
        /// notified.
        /// </summary>
        public IEnumerator GetFBFriendData()
        {
            Friend_FBRequest request = new Friend_FBRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {
                SetFBFriendData(result.Data["data"], result.Data["map"], (int)result.Data["got"]);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }

        /// <summary>
        /// Refreshes the Facebook friends first. Only when their count is below the cap held in
        /// CSSettingsV3.Fixed[10101] does it ask FacebookManager for friends in the app and send
        /// their names to the server. Any result other than OK stops the coroutine before that
        /// request. Example: with a cap of 50 and 30 stored, 80 names from Facebook are cut to 50
        /// by RandomEx.GetMultiNoRepeat, while 40 names would all be sent.
        /// </summary>
        public IEnumerator UpdateFBFriendData()
        {
            yield return CoroutineV2.Single(GetFBFriendData()).Start();

            if (GetFBFriendNum() < CSSettingsV3.Fixed[10101].Value)
            {
                DebugEx.Log("未達上限，取得 app 內好友總數進行比對");
                //數量不對，取得app內好友，更新數量
                FacebookManager.UpdateFriendReq req = new FacebookManager.UpdateFriendReq(GetFBFriendNum());
                yield return CoroutineV2.Single(FacebookManager.UpdateFriend(req)).Start();

                var result = req.Result;
                if (result != FacebookManager.UpdateFriendResult.OK)
                {
                    //如果發生錯誤不進行更新
                    yield break;
                }

                //FB朋友人數超過上限
                int limit = (int)CSSettingsV3.Fixed[10101].Value;
                // This empty list is replaced in both branches below.
                List<string> fbList = new List<string>();
                if (req.FriendName.Count > limit)
                {
                    //只能挑選固定人數的FB朋友
                    fbList = RandomEx.GetMultiNoRepeat(limit, req.FriendName).ToList();
                }
                else
                {
                    fbList = req.FriendName;
                }

                Friend_FB_UpdateRequest request = new Friend_FB_UpdateRequest(fbList);
                yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

                var result2 = request.Result;
                if (result2.IsValid == true)
                {
                    // Uses the two-argument overload, so FBGot keeps the value set by
                    // GetFBFriendData.
                    GameDatasManager.Get<FriendData>().SetFBFriendData(result2.Data["data"], result2.Data["map"]);
                }
                else
                {
                    CSMessage.NetError(request.Method, result2.Status);
                }
            }
        }
    }
}
