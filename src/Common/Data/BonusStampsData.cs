/*
 * Keeps the player's stamp-book progress: the opened books, each collection's counts and reward
 * state, and each stamp's counts. GetStampsData fills it from two kinds of server request, and
 * AddStamp and UseBonusStamp then update it locally. Collections must be loaded before their
 * stamps, because SingleStampData and SetCollReward index into the collection dictionary.
 * CheckGetStampPanl and CheckCompletePanl turn received items and completed collections into a
 * shared queue of UI coroutines, which may be interleaved with timed clear waits, and run it one
 * entry at a time. CountRewardMoney scales a base reward by level and VIP settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using System;
using Common.Settings;
using EngineU5.NetManagerV2;

namespace Common.Data {
    /// <summary>
    /// Event channel for stamp updates, keyed by UpdateStampsType; BonusStampsData holds the single
    /// static instance.
    /// </summary>
    public class UpdateStampsEvent : BaseEvent<UpdateStampsType> {

    }

    #region StampCollection
    /// <summary>
    /// Progress of one collection, parsed from a JSON array laid out as [amount, target amount,
    /// flag]. Reward is not part of that array and is set later through SetCollReward, so a freshly
    /// built entry has Reward 0 (None).
    /// </summary>
    public class SingleStaCollData {
        
        public SingleStaCollData (int id, Json data) {
            Cid = id;
            Amount = (int)data[0];
            TargetAmount = (int)data[1];
            CollFlag = (int)data[2];
        }
		public List<int> curCollStampList = new List<int>();
        public int Cid { get; private set; }
        public int Amount { get; set; }
        public int TargetAmount { get; private set; }
        /// <summary>
        /// Set to 1 when any stamp of this collection gains bonus amounts, and reset to 0 by
        /// UseBonusStamp when a stamp's bonus runs out.
        /// </summary>
        public int CollFlag { get; set; }
        public int Reward {get; set;}
        private bool _first;   
    }
    #endregion

    #region StampData
    /// <summary>
    /// State of one stamp, parsed from a JSON array laid out as [amount, bonus amount, new flag].
    /// If the bonus amount is positive, building it has side effects on the registered
    /// BonusStampsData.
    /// </summary>
    public class SingleStampData {
        public SingleStampData (int cid, int sid, Json data) {
            Cid = cid;
            Sid = sid;
            Amount = (long)data[0];
            BonusAmount = (long)data[1];
            if(BonusAmount > 0)
            {
                // Goes through GameDatasManager rather than any local instance, and
                // GetCollData(Cid) requires the collection to be loaded already, so stamp data
                // must arrive after collection data.
                Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusWaitOpen = 1;
                // The IndexOf check keeps each stamp id in BonusList at most once.
                if(Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusList.IndexOf(sid)==-1)
                {
                    Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusList.ExAdd(sid);
                }
                Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().GetCollData(Cid).CollFlag = 1;
            }
            NewFlag = (int)data[2];
            // BonusFlag comes from static settings, not from the server array;
            // updateStampBonusAmount adds to BonusAmount only when it equals 1.
            BonusFlag =  CSSettingsV3.StampBook.Stamp[Sid].Bonus;
        }

        public int Cid { get; private set; }
        public int Sid { get; private set; }
        public long Amount { get; set; }
        public long BonusAmount { get; set; }
        public int NewFlag { get; set; }
        public int BonusFlag { get; private set; }
    }
    #endregion

    #region BonusStampsData
    /// <summary>
    /// The stamp constructors and updateStampBonusAmount write into the instance registered in
    /// GameDatasManager, so data loaded into any other instance would miss those bonus updates.
    /// </summary>
    public class BonusStampsData : IGameDatas {
		/// <summary>
		/// Set to 1 whenever a bonus stamp is registered, and reset to 0 when BonusList becomes
		/// empty.
		/// </summary>
		public int BonusWaitOpen { get; set; }

        private List<int> _allStampBooks = new List<int>();
        public int CurBookID;
        /// <summary>
        /// Book-level reward state using RewardType values; checkCompleteCollection moves it to
        /// WaitGet, and a value of 1 queues the book-complete panel.
        /// </summary>
        public int Reward;

        /// <summary>
        /// Ids of stamps that still hold bonus amounts, with no duplicates.
        /// </summary>
        public List<int> BonusList = new List<int>();

        private bool isInitial = true;
        /// <summary>
        /// Sorted ascending by setOpenBooks; its first entry is the active book.
        /// </summary>
        private List<int> _opendBook = new List<int>();
        private Dictionary<int, SingleStaCollData> _allCollections = new Dictionary<int, SingleStaCollData>();
        private Dictionary<int, SingleStampData> _allStamps = new Dictionary<int, SingleStampData>();
        /// <summary>
        /// Ids of collections waiting in WaitGet; CheckCompletePanl shows one panel per entry and
        /// then empties the list.
        /// </summary>
        private List<int> _collCompleteList = new List<int>();
        /// <summary>
        /// Maps a GetPanlType value to the ids shown by that kind of panel; it fills up until
        /// ClearCollCompleteList empties it.
        /// </summary>
        private Dictionary<int, List<int>> _getPanl = new Dictionary<int, List<int>>();
        /// <summary>
        /// Queue of panel coroutines shared by CheckGetStampPanl and CheckCompletePanl; both clear
        /// it at set points, so the two must not run at the same time.
        /// </summary>
        private List<IEnumerator> _panlIEList= new List<IEnumerator>();
        private List<int> slotBonus = new List<int> ();

		/// <summary>
		/// When true, addPanelIE_Ary follows each panel with a timed ClearStampPanl dispatch.
		/// </summary>
		public static bool AutoShowPanel { get; set;}
		/// <summary>
		/// Read once per step of CheckCompletePanl's run loop; when it is set, the next two queued
		/// entries are skipped and the flag is reset.
		/// </summary>
		public static bool NoOpenPackage = false;
        public static UpdateStampsEvent Event { get; private set; }
        
        public BonusStampsData() {
            Event = new UpdateStampsEvent();
        }

        #region IGameDatas implementation
        public void Clear() {
        }
        #endregion

        public void setSlotBonus (Json data) {
            slotBonus.Clear ();
            for (int i = 0; i < data.Count; i++) {
                slotBonus.Add ((int)data [i]);
            }
        }

        /// <summary>
        /// Returns the live list, so a later setSlotBonus call changes what callers hold.
        /// </summary>
        public List<int> SlotBonusTip () {
            return slotBonus;
        }

        /// <summary>
        /// Removes itself from ClearStampPanl, so if registered it handles that event at most once.
        /// </summary>
        void StopClearStampWaitEvent(object[] param = null)
        {
            Event.RemoveCallback(UpdateStampsType.ClearStampPanl, StopClearStampWaitEvent);
        }

        #region GetPanlData
        /// <summary>
        /// The values double as keys of _getPanl and as the 0 to 2 loop index in CheckGetStampPanl.
        /// </summary>
        enum GetPanlType { Stamp = 0, Package = 1, BonusPackage = 2 }

        /// <summary>
        /// Stamps and stamp packages are recorded; any other resource type is ignored, and null
        /// does nothing.
        /// </summary>
        public void setPanlData (IResourceItem[] items) {
            if (items == null)
                return;
            foreach (var item in items) {

				if (item.ResourceType == ResourceItemType.Stamp) {
						setStampPanlData (item);
				} else if (item.ResourceType == ResourceItemType.StampPackage) {
						setPackagePanlData (item);
				}
            }
        }

        public void setStampPanlData (IResourceItem item) {
            if (_getPanl.ContainsKey ((int)GetPanlType.Stamp))
                _getPanl [(int)GetPanlType.Stamp].ExAdd (((StampItem)item).ID);
            else {
                List<int> data = new List<int>();
                data.ExAdd(((StampItem)item).ID);
                _getPanl.Add((int)GetPanlType.Stamp, data);
            }
        }
        public void setPackagePanlData (IResourceItem item) {
            // The package's Type from settings picks the key; a Type other than 1 or 2 drops the
            // package's ids.
            switch (CSSettingsV3.StampBook.StampPack[((StampPackageItem)item).ID].Type) {
            case 1:
                //normal
                    addPackagePanlData ((int)GetPanlType.Package, ((StampPackageItem)item).IDs);
                break;
            case 2:
                //bonus
                    addPackagePanlData ((int)GetPanlType.BonusPackage, ((StampPackageItem)item).IDs);
                break;
            }
        }

        /// <summary>
        /// AddRange keeps repeated ids, and a new key gets its own list copied from ids.
        /// </summary>
        private void addPackagePanlData (int key, List<int> ids) {
            if (_getPanl.ContainsKey (key))
                _getPanl [key].AddRange (ids);
            else
                _getPanl.Add (key, new List<int> (ids));
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<int, List<int>> GetPanlList () {
            return _getPanl;
        }
        #endregion

		/// <summary>
		/// Example: with AutoShowPanel true and the default of 4, the queue gains the panel and
		/// then a coroutine that waits 4 seconds and dispatches ClearStampPanl.
		/// </summary>
		void addPanelIE_Ary(IEnumerator ie, float time = 4f)
        {
            _panlIEList.Add(ie);
			if (AutoShowPanel && time > 0)
            {
				_panlIEList.Add(waitAndClearPanel(time));
            }
        }

		/// <summary>
		/// The wait is tagged "clear" so StopWaitPanl can cancel it; with extra set to true it only
		/// waits and dispatches nothing.
		/// </summary>
		public IEnumerator waitAndClearPanel(float t, bool extra = false)
        {
			yield return CoroutineV2.WaitTime(t).Start("clear");
            if(!extra)
                Event.DispatchCallback(UpdateStampsType.ClearStampPanl);
        }

        public void StopWaitPanl()
        {
            CoroutineV2.StopCoroutinesBy("clear", true);
        }

        /// <summary>
        /// AutoShowPanel stays as given here for the whole run, including CheckCompletePanl. The
        /// method empties the queue, records the items, and queues panels for keys 0 to 2 in order.
        /// Packages get a package panel and then a stamp panel for the same ids, and
        /// CheckCompletePanl finally runs the queue.
        /// </summary>
        public IEnumerator CheckGetStampPanl (IResourceItem[] items , bool auto = false) {
			AutoShowPanel = auto;
            if (GetPanlList ().ExIsNull ()) {
                yield break;
            }

            List<int> IDs = new List<int> ();
            _panlIEList.Clear ();
            setPanlData (items);
            //Add Stamp Panel
            for (int i = 0; i < 3; i++) {
                if (GetPanlList ().ContainsKey (i)) {
                    IDs = GetPanlList () [i];
					if (i == (int)GetPanlType.Stamp) {
						addPanelIE_Ary(BonusStampGetPanel.ShowUIRoutines(MainControl.NowCanvas,IDs), 4f);
                    } else {
                            // Builds the [type, ids] argument for the package panel; for example,
                            // a bonus package with ids 5 and 7 gives [2,[5,7]].
                            Json packageType = Json.Parse ("[]");
                            packageType.AddItem ((Json)i);
                            packageType.AddItem ((Json)IDs);
						addPanelIE_Ary(BonusStampPackagePanel.ShowUIRoutines(MainControl.NowCanvas,packageType),4f);
						addPanelIE_Ary(BonusStampGetPanel.ShowUIRoutines(MainControl.NowCanvas,IDs),4f);
                    }
                }
            }

            //Add Complete Panel
            yield return CoroutineV2.Single (CheckCompletePanl ()).Start ();
        }

		/// <summary>
		/// Runs in two phases. First it runs the queued panels plus one complete panel for each
		/// waiting collection, then empties the lists. Next it queues the book-complete panel if
		/// Reward is 1 and runs that serially. With inStampPanel true, panels queued earlier are
		/// discarded, so only completion panels show.
		/// </summary>
		public IEnumerator CheckCompletePanl (bool inStampPanel = false) {
			if (inStampPanel) {
				_panlIEList.Clear ();
			}
			List<int> completeList = GetCollCompleteList ();
            if (completeList.Count > 0) {
                for (int i = 0; i < completeList.Count; i++) {
					// With AutoShowPanel set, each complete panel is followed by a 5 second clear
					// wait and then a further 2 second one.
					addPanelIE_Ary(BonusStampCompletePanel.ShowUIRoutines(MainControl.NowCanvas, completeList[i]), 5f);
					if(AutoShowPanel)
							_panlIEList.Add(waitAndClearPanel(2f));
                }
            }

			// Example: if a panel sets NoOpenPackage while entry 1 runs, the next step at i = 2
			// sets pass to 3. Entries 2 and 3 are then skipped, and entry 4 runs with pass reset
			// to 0.
			int pass = 0;
			for(int i = 0; i < _panlIEList.Count; i++)
            {
				if(NoOpenPackage)
                { 
					pass = i + 1;
					NoOpenPackage = false;
                }

				if(pass != 0 && i <= pass)
					continue;
					
				pass = 0;
				// Each entry is awaited before the next starts, so panels show one at a time.
				yield return CoroutineV2.Single (_panlIEList[i]).Start ();
            }

            // ClearCollCompleteList also empties _getPanl, so the received-item ids are dropped
            // once their panels have run.
            ClearCollCompleteList ();
			_panlIEList.Clear ();

            //Add Book Complete Panel
			if (Reward == 1) {
				// InActivityBookID reads the first opened book, and the list indexer throws if no
				// book is open.
				addPanelIE_Ary(BonusStampCompletePanel.ShowBookUIRoutines(MainControl.NowCanvas, InActivityBookID()), 5f);
				if(AutoShowPanel)
					_panlIEList.Add(waitAndClearPanel(2f));
			}

            yield return CoroutineV2.Serial (_panlIEList).Start ();
			_panlIEList.Clear ();
        }

        /// <summary>
        /// Loads book id 0 through GetStampsData and waits for it to finish.
        /// </summary>
        public IEnumerator StartAskData (bool init, bool inStamp = false) {
                yield return CoroutineV2.Single (GetStampsData ()).Start ();
        }  

        #region GetMessageData
        /// <summary>
        /// Keys are collection ids as numeric strings, and values use the SingleStaCollData array
        /// layout. Existing entries are replaced, and collections missing from data are kept. A
        /// null argument leaves the collections unchanged.
        /// </summary>
        public void SetStampCollData (Json data) {
            _allStampBooks.Clear ();
            if (data != null) {
                int cid = 0;
                foreach (KeyValuePair<string, Json> pair in data) {
                    cid = Convert.ToInt32 (pair.Key);
                    SingleStaCollData SingleData = new SingleStaCollData (cid, pair.Value);
                    if (_allCollections.ContainsKey (SingleData.Cid))
                        _allCollections [SingleData.Cid] = SingleData;
                    else
                        _allCollections.Add (SingleData.Cid, SingleData);
                }
            }
        }

        /// <summary>
        /// Any value other than WaitGet, including None, rechecks whether the active book is
        /// complete. The collection must already be loaded.
        /// </summary>
        public void SetCollReward(int cid, int rewardType) {
            GetCollData(cid).Reward = rewardType;
            if (rewardType == (int)RewardType.WaitGet) {
                _collCompleteList.ExAdd (cid);
            } else {
                checkCompleteCollection ();
            }
        }

        public List<int> GetCollCompleteList () {
            return _collCompleteList;
        }

        public void ClearCollCompleteList () {
            _getPanl.Clear ();
            _collCompleteList.Clear ();
        }

        public List<int> OpenBookList () {
            return _opendBook;
        }
        public List<int> GetAllStampBook () {
            return _allStampBooks;
        }
        /// <summary>
        /// Counts the opened books, not the books in settings.
        /// </summary>
        public int GetBooksAmount () {
            return _opendBook.Count;
        }
        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a stamp that has not been loaded.
        /// </summary>
        public SingleStampData GetStampDatas (int sid) {
            return _allStamps [sid];
        }
        /// <summary>
        /// Takes one bonus from the stamp. Example: a BonusAmount of 1 drops to 0, so the stamp
        /// leaves BonusList and its collection's CollFlag becomes 0. If that empties BonusList,
        /// BonusWaitOpen resets and the icon tip is turned off.
        /// </summary>
        public void UseBonusStamp(int sid)
        {
            _allStamps [sid].BonusAmount = _allStamps [sid].BonusAmount - 1 ;
            int Index = -1;
            if(_allStamps [sid].BonusAmount == 0)
            {
                Index = BonusList.IndexOf(sid);
                BonusList.RemoveAt(Index);
                _allCollections[_allStamps [sid].Cid].CollFlag = 0;
            }
            DebugEx.Log("--------------UseBonusStamp:"+BonusList.Count);
            if(BonusList.Count == 0)
            {
                BonusWaitOpen = 0;
                UpdateIconBonusTip(false);
            }
        }
        /// <summary>
        /// A new stamp is built from [count, 0, 0], so its constructor does not touch BonusList.
        /// Bonus amounts are added next, and completion is checked only while the collection's
        /// reward is still None.
        /// </summary>
        public void AddStamp(int sid, long count) {
            if (_allStamps.ContainsKey (sid)) {
                // Must run before the amount is added, because it counts the stamp only while its
                // old Amount is 0.
                updataColAmount (sid);
                _allStamps [sid].Amount += count;
            } else {
                Json data = Json.Parse("[]");
                data[0] = count;
                Json BonusAmount = 0;
                data[1] = data[2] = BonusAmount;
                SingleStampData SingleData = new SingleStampData (getStampCid (sid), sid, data);
                _allStamps [sid] = SingleData;
                // A stamp not seen before always adds one distinct stamp to its collection.
                updataColAmount (sid, true);
            }
            updateStampBonusAmount(sid, count);
            int cid = getStampCid (sid);
            // Collections already in WaitGet or Complete are not checked again, so they are not
            // queued twice.
            if (GetCollData (cid).Reward == 0)
                checkCompleteStamps (cid);
        }

        /// <summary>
        /// For stamps whose settings flag is 1, every received copy also adds to BonusAmount; for
        /// example, count 3 adds 3, and the bonus icon tip is turned on.
        /// </summary>
        private void updateStampBonusAmount(int sid, long count)
        {
            if(_allStamps [sid].BonusFlag == 1)
            {
                _allStamps [sid].BonusAmount += count;
                Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusWaitOpen = 1;
                if(Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusList.IndexOf(sid)==-1)
                {
                    Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().BonusList.ExAdd(sid);
                }
                _allCollections[_allStamps [sid].Cid].CollFlag = 1;
                UpdateIconBonusTip(true);

            }
        }

        /// <summary>
        /// A collection's Amount counts distinct stamps held. Later copies of a stamp already held
        /// change only the stamp's own Amount.
        /// </summary>
        private void updataColAmount (int sid, bool init = false) {
            if (!init) {
                if (_allStamps [sid].Amount == 0) {
                    _allStamps [sid].NewFlag = 1; 
                    _allCollections [_allStamps [sid].Cid].Amount += 1 ;

                }
            } else {
                _allCollections [_allStamps [sid].Cid].Amount += 1 ;
            }
        }

        public void UpdateIconBonusTip(bool haveBonus)
        {
            Event.DispatchCallback(UpdateStampsType.UpdataIconBonusTip, haveBonus);
        }
        /// <summary>
        /// Returns at the first stamp in the collection with Amount 0. Example: for stamps 11, 12
        /// and 13 with 12 still at 0, nothing happens; once all are held, the collection moves to
        /// WaitGet.
        /// </summary>
        private void checkCompleteStamps (int cid) {
            Json stamps = CSSettingsV3.StampBook.Collection[cid].Stamps ;
            for (int i = 0; i < stamps.Count; i++) {
                if (GetStampDatas ((int)stamps [i]).Amount == 0)
                    return;
            }
            SetCollReward (cid, (int)RewardType.WaitGet);
        }

        /// <summary>
        /// The book reward becomes WaitGet only when no collection in the active book has reward
        /// None; a book already at Complete is skipped.
        /// </summary>
        private void checkCompleteCollection () {
            if (Reward == (int)RewardType.Complete)
                return;
            Json collectionDatas = CSSettingsV3.StampBook.GetStampCollectionList (InActivityBookID ());
            for (int i = 0; i < collectionDatas.Count; i++) {
                if (GetCollData ((int)collectionDatas [i]).Reward == (int)RewardType.None)
                    return;
            }
            Reward = (int)RewardType.WaitGet;
        }

        private int getStampCid (int sid) {
            return CSSettingsV3.StampBook.Stamp [(int)sid].Cid;

        }
        public SingleStaCollData GetCollData (int id) {
				return _allCollections [id];
        }
        public int GetCollAmount (int id) {
            return _allCollections [id].Amount;
        }
        public int GetCollTargetAmont (int id) {
            return _allCollections [id].TargetAmount;
        }
        /// <summary>
        /// Returns the bonus flag of the collection, not an amount.
        /// </summary>
        public int GetCollTargetBonus (int id) {
            return _allCollections [id].CollFlag;
        }
        #endregion

        #region NetworkGetData
        /// <summary>
        /// Order matters: books, book reward, current book and collections are set first. Then each
        /// collection's stamps are requested one after another, since stamp parsing indexes the
        /// collections. On failure the error is reported and existing data is kept.
        /// </summary>
        public IEnumerator GetStampsData (int id = 0) {
            StampBook_Request request = new StampBook_Request (id);
            yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid) {
                setOpenBooks (result.Data ["all"]);
                Reward = (int)result.Data ["reward"];
                CurBookID = (int)result.Data ["now"];
                SetStampCollData (result.Data ["collection"]);


                // The awaited requests change only fields of collection entries, not the
                // dictionary itself, so this enumeration stays valid.
                foreach (var pair in _allCollections) {
                    yield return CoroutineV2.Single (GetCurCollectStampData (pair.Key)).Start ();
                }
                isInitial = false;

            } else {
				CSMessage.NetError(request.Method, result.Status);
            }
        }
        /// <summary>
        /// The reward is applied before the stamps are parsed. During a full load, collections not
        /// yet processed still have Reward None, so checkCompleteCollection stops early for them.
        /// </summary>
        public IEnumerator GetCurCollectStampData (int c_id = 0) {
            StampCollectionRequest request = new StampCollectionRequest (c_id);
            yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid) {
                int sid = 0;

                SetCollReward(c_id, (int)result.Data ["reward"]);

                foreach (KeyValuePair<string, Json> pair in result.Data ["stamps"]) {
                    // Stamp id keys must fit in a 16-bit signed integer, otherwise Convert.ToInt16
                    // throws.
                    sid = Convert.ToInt16 (pair.Key);
                    SingleStampData SingleData = new SingleStampData (c_id, sid, pair.Value);
                    if (_allStamps.ContainsKey (SingleData.Sid))
                        _allStamps [SingleData.Sid] = SingleData;
                    else
                        _allStamps.Add (SingleData.Sid, SingleData);
                }
            
            } else {
				CSMessage.NetError(request.Method, result.Status);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the opened-book list and sorts it, so InActivityBookID returns the smallest
        /// opened id.
        /// </summary>
        private void setOpenBooks (Json BooksID) {
            _opendBook.Clear ();
            for (int i = 0; i < BooksID.Count; i++) {
                _opendBook.Add ((int)BooksID [i]);
            }
            _opendBook.Sort ();
        }
        public int InActivityBookID () {
            return _opendBook [0];
        }

        /// <summary>
        /// WaitGet queues completion panels; a book Reward of Complete stops
        /// checkCompleteCollection from changing it.
        /// </summary>
        public enum RewardType {
            None = 0,
            WaitGet = 1,
            Complete = 2
        }
  
        #region CountRewardMoney
        /// <summary>
        /// Only a reward type of 800 yields money: datas[1] picks formula 1 or 4, datas[2] is the
        /// multiplier, and anything else returns 0. Example: [800,1,3] gives Money101 times Set14
        /// times 3.
        /// </summary>
        public double CountRewardMoney (Json datas) {
            double returnMoney = 0.0;
            int rewardType = (int)datas [0];
            if (rewardType == 800) {
                int baseMoneyType = (int)datas [1];
                int baseMoenyCount = (int)datas [2];
                switch (baseMoneyType) {
                case 1:
                    returnMoney = countMoneyType1 (baseMoenyCount);
                    break;
                case 4:
                    returnMoney = countMoneyType4 (baseMoenyCount);
                    break;
                }
            }
            return returnMoney;
        }
        /// <summary>
        /// The product is computed in float and only widened to double on return.
        /// </summary>
        private double countMoneyType4 (int baseMoeny) {
            int lvBaseMoeny = getLvMoney104 ();
            float vipSet = getVipSet19 ();
            return lvBaseMoeny * vipSet * baseMoeny;
        }
        private double countMoneyType1 (int baseMoeny) {
            long lvBaseMoeny = getLvMoney101 ();
            float vipSet = getVipSet14 ();
            return lvBaseMoeny * vipSet * baseMoeny;
        }
        /// <summary>
        /// Reads the VIP settings row at VipLevel + 1; for example, VIP level 0 reads row 1.
        /// </summary>
        private float getVipSet19 () {
            int vipLv = Engine.GameDatas.GameDatasManager.Get<UserData> ().VipLevel;
            return CSSettingsV3.Level.LevelVip [vipLv + 1].Set19;
        }
        private float getVipSet14 () {
            int vipLv = Engine.GameDatas.GameDatasManager.Get<UserData> ().VipLevel;
            return CSSettingsV3.Level.LevelVip [vipLv + 1].Set14;
        }
        /// <summary>
        /// Walks rows 1 to Count and stops at the first row whose Lv exceeds the player's level,
        /// then uses the previous row's Id. Example: with row Lv values 1, 10 and 20 and a player
        /// at level 15, row 3 stops the walk and row 2's Id picks Money101. If no row exceeds the
        /// level, the last row's Id is used.
        /// </summary>
        private long getLvMoney101 () {
            int playerLv = Engine.GameDatas.GameDatasManager.Get<UserData> ().Level;
            int index = 0;
            for (int i = 1; i <= CSSettingsV3.Level.LevelMoney.Count; i++) {
                if (playerLv < CSSettingsV3.Level.LevelMoney [i].Lv) {
                    index = CSSettingsV3.Level.LevelMoney [i - 1].Id;
                    return CSSettingsV3.Level.LevelMoney [index].Money101;
                }
            }
            index = CSSettingsV3.Level.LevelMoney [CSSettingsV3.Level.LevelMoney.Count].Id;
            return CSSettingsV3.Level.LevelMoney [index].Money101;
        }
        /// <summary>
        /// Same row search as getLvMoney101, but it returns Money104 as an int.
        /// </summary>
        private int getLvMoney104 () {
            int playerLv = Engine.GameDatas.GameDatasManager.Get<UserData> ().Level;
            int index = 0;
            for (int i = 1; i <= CSSettingsV3.Level.LevelMoney.Count; i++) {
                if (playerLv < CSSettingsV3.Level.LevelMoney [i].Lv) {
                    index = CSSettingsV3.Level.LevelMoney [i - 1].Id;
                    return CSSettingsV3.Level.LevelMoney [index].Money104;
                }
            }
            index = CSSettingsV3.Level.LevelMoney [CSSettingsV3.Level.LevelMoney.Count].Id;
            return CSSettingsV3.Level.LevelMoney [index].Money104;
        }
        #endregion
    }
    #endregion
}
