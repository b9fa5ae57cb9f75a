/*
 * Holds the gift-store items and the purchase records the server sends, reading each item's name,
 * price, tag, ad, version and sort order from the BonusStore settings table by ID. Static
 * coroutines fetch one item, the full list, a list update or the records, hand valid results to
 * the GiftData in GameDatasManager, and report failures through CSMessage.NetError. A full list
 * load drops IsUpdateGiftData, and a timer raises it again after UPDATE_TIME. A record load drops
 * IsUpdateRecordData, which only Clear or the setter raises again. Each item works out its
 * purchase status from a per-player count and a global count, and can report the first level or
 * VIP requirement the player still misses.
 */
using System.Collections;
using System.Collections.Generic;
using EngineU5;
using Engine;
using Engine.GameDatas;
using Engine.Utility;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;

namespace Common.Data
{
    public class UpdateGiftEvent : BaseEvent<UpdateGiftType>
    {
    }

    /// <summary>
    /// Every ID must exist in CSSettingsV3.BonusStore, because Sort and the derived properties
    /// index it directly.
    /// </summary>
    public class SingleGiftData
    {
        public enum ConditionType
        {
            Level = 1, Vip = 2
        }

        /// <summary>
        /// Built from a pair [type, [param, ...]]; only the first element of the param array is
        /// read.
        /// </summary>
        public class ConditionData
        {
            public ConditionData(Json data)
            {
                // Example: [2, [5]] becomes a Vip condition with Param 5.
                Type = (ConditionType)(int)data[0];
                Param = (int)data[1][0];
            }

            public ConditionType Type
            {
                get;
                private set;
            }

            public int Param
            {
                get;
                private set;
            }

            /// <summary>
            /// Compares the current user's level or VIP level with Param; a type other than the two
            /// known ones counts as met.
            /// </summary>
            public bool IsEnough
            {
                get
                {
                    switch (Type)
                    {
                        case ConditionType.Level:
                            return GameDatasManager.Get<UserData>().Level >= Param;
                        case ConditionType.Vip:
                            return GameDatasManager.Get<UserData>().VipLevel >= Param;
                    }
                    return true;
                }
            }
        }

        public enum StatusType
        {
            Buy = 0,
            Complete = 1,
            Self = 2,
            All = 3
        }

        public SingleGiftData(Json data)
        {
            SetData(data);
        }

        public int ID
        {
            get;
            private set;
        }

        public bool IsBuy
        {
            get;
            private set;
        }

        public int SelfCount
        {
            get;
            private set;
        }

        public int AllCount
        {
            get;
            private set;
        }

        public int Sort
        {
            get;
            private set;
        }

        public string Name
        {
            get { return CSSettingsV3.String.Get(CSSettingsV3.BonusStore[ID].Product); }
        }

        public int Price
        {
            get { return CSSettingsV3.BonusStore[ID].Price; }
        }

        public int Tag
        {
            get { return CSSettingsV3.BonusStore[ID].Tag; }
        }

        public int AdId
        {
            get { return CSSettingsV3.BonusStore[ID].Ad; }
        }

        public int Ver
        {
            get { return CSSettingsV3.BonusStore[ID].Ver; }
        }

        /// <summary>
        /// A negative count means no limit. Traces: self -1 and all -1 give Buy; self 3 and all -1
        /// give Self; self 0 and all -1 give Complete; self -1 and all 10 give All. When both are
        /// limited, self 2 and all 0 give Complete, and self 2 and all 5 give All, not Self.
        /// </summary>
        public StatusType Status
        {
            get
            {
                bool LimitSelf = SelfCount >= 0;
                bool LimitAll = AllCount >= 0;

                if (!LimitSelf && !LimitAll)
                    return StatusType.Buy;
                else if (LimitSelf && !LimitAll)
                    return (SelfCount <= 0) ? StatusType.Complete : StatusType.Self;
                else if (!LimitSelf && LimitAll)
                    return (AllCount <= 0) ? StatusType.Complete : StatusType.All;
                else
                    return (AllCount <= 0 || SelfCount <= 0) ? StatusType.Complete : StatusType.All;
            }
        }

        /// <summary>
        /// Checks the BonusStore conditions in order and returns the first one not met, or null
        /// when all are met or none are listed. Conditions are rebuilt on each call, so the answer
        /// follows the user's current level.
        /// </summary>
        public ConditionData GetNowCondition()
        {
            Json data = CSSettingsV3.BonusStore[ID].Type;
            if (data != null)
            {
                foreach (var i in data)
                {
                    ConditionData condition = new ConditionData(i.Value);
                    if (condition.IsEnough == false)
                    {
                        return condition;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Needs the keys id, buy, self and all. Sort is re-read from settings on each call.
        /// </summary>
        public void SetData(Json data)
        {
            ID = (int)data["id"];
            IsBuy = (bool)data["buy"];
            SelfCount = (int)data["self"];
            AllCount = (int)data["all"];
            Sort = CSSettingsV3.BonusStore[ID].Sort;
        }
    }

    /// <summary>
    /// The name arrives as a string-table id and is looked up once, at construction; time and pay
    /// are kept as the strings received.
    /// </summary>
    public class SingleRecordData
    {
        public SingleRecordData(Json data)
        {
            Time = (string)data["time"];
            Name = CSSettingsV3.String.Get((int)data["name"]);
            Pay = (string)data["pay"];
        }

        public string Time
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Pay
        {
            get;
            private set;
        }
    }

    public class GiftData : IGameDatas
    {
        /// <summary>
        /// Store items keyed by ID.
        /// </summary>
        Dictionary<int, SingleGiftData> _allGifts = new Dictionary<int, SingleGiftData>();

        List<SingleRecordData> _allRecords = new List<SingleRecordData>();

        const int UPDATE_TIME = 60;

        public GiftData()
        {
            Event = new UpdateGiftEvent();

            IsUpdateGiftData = true;
            IsUpdateRecordData = true;
        }

        public static UpdateGiftEvent Event { get; private set; }

        /// <summary>
        /// Public setters, so outside code can raise these flags to force a new fetch.
        /// </summary>
        public bool IsUpdateGiftData { get; set; }
        public bool IsUpdateRecordData { get; set; }

        #region IGameDatas Members

        /// <summary>
        /// Only the gift list has a cooldown timer to cancel; the record flag has none.
        /// </summary>
        public void Clear()
        {
            _allGifts.Clear();
            _allRecords.Clear();
            TimerEx.RemoveTimer(_allGifts);
            IsUpdateGiftData = true;
            IsUpdateRecordData = true;
        }

        #endregion

        /// <summary>
        /// Null data empties the list but leaves the flag and any running cooldown as they were.
        /// IDs in data must be unique, because Dictionary.Add throws on a repeat.
        /// </summary>
        public void SetData(Json data)
        {
            _allGifts.Clear();

            if (data != null)
            {
                foreach (var i in data)
                {
                    SingleGiftData single = new SingleGiftData(i.Value);
                    _allGifts.Add(single.ID, single);
                }

                IsUpdateGiftData = false;
                TimerEx.RemoveTimer(_allGifts);
                TimerEx.Count(_allGifts, UPDATE_TIME)
                    .OnCompleted(x => { IsUpdateGiftData = true; })
                    .Start();
            }
        }

        /// <summary>
        /// Refreshes only IDs already cached and skips unknown ones. Dispatches Data with the id of
        /// each item refreshed. The cooldown is left alone.
        /// </summary>
        public void UpdateData(Json data)
        {
            if (data != null)
            {
                foreach (var i in data)
                {
                    int id = (int)i.Value["id"];
                    if (_allGifts.ContainsKey(id))
                    {
                        _allGifts[id].SetData(i.Value);
                        //發送異動事件
                        Event.DispatchCallback(UpdateGiftType.Data, id);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new ID or overwrites an existing one; no event is raised.
        /// </summary>
        public void AddData(Json data)
        {
            if (data != null)
            {
                int id = (int)data["id"];
                if (_allGifts.ContainsKey(id))
                {
                    _allGifts[id].SetData(data);
                }
                else
                {
                    SingleGiftData single = new SingleGiftData(data);
                    _allGifts.Add(id, single);
                }
            }
        }

        /// <summary>
        /// Builds a new list sorted ascending by Sort. List.Sort is not stable, so items with equal
        /// Sort values may come out in any order.
        /// </summary>
        public List<SingleGiftData> GetList()
        {
            List<SingleGiftData> list = new List<SingleGiftData>();
            foreach (var i in _allGifts)
            {
                list.Add(i.Value);
            }

            // 依照順序排列
            list.Sort((x, y) => x.Sort.CompareTo(y.Sort));
            return list;
        }

        /// <summary>
        /// Reads the records by index in array order. The flag drops only when data is non-null.
        /// </summary>
        public void SetRecordData(Json data)
        {
            _allRecords.Clear();

            if (data != null)
            {
                for (int i = 0, max = data.Count; i < max; ++i)
                {
                    SingleRecordData single = new SingleRecordData(data[i]);
                    _allRecords.Add(single);
                }
                IsUpdateRecordData = false;
            }
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, so changes by a caller alter the cache, and
        /// the next SetRecordData empties the list the caller holds.
        /// </summary>
        public List<SingleRecordData> GetRecordList()
        {
            return _allRecords;
        }

        /// <summary>
        /// Fetches one item and merges it through AddData, leaving the other items and the cooldown
        /// as they are.
        /// </summary>
        public static IEnumerator GetData(int id)
        {
            GiftStore_DataRequest request = new GiftStore_DataRequest(id);
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<GiftData>().AddData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }

        public static IEnumerator GetData()
        {
            GiftStore_ListRequest request = new GiftStore_ListRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<GiftData>().SetData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }

        /// <summary>
        /// Sends the same list request as GetData(), but merges through the instance UpdateData:
        /// cached items are refreshed and announced, new ones are ignored and the cooldown is left
        /// alone.
        /// </summary>
        public static IEnumerator UpdateData()
        {
            GiftStore_ListRequest request = new GiftStore_ListRequest();

            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<GiftData>().UpdateData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }

        public static IEnumerator GetRecordData()
        {
            GiftStore_RecordRequest request = new GiftStore_RecordRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<GiftData>().SetRecordData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }
    }
}
