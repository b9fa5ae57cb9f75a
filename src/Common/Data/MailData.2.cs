/*
 * Keeps the player's mailbox in memory, keyed by mail ID, and reports changes to the UI through
 * the static MailEvent. Each SingleMailData is built from a server JSON array. When it carries a
 * positive time, it runs its own per-second countdown that ends by marking the mail Timeout.
 * MailData fills the store from GetData or from pushed mail, and clears an entry's timer before
 * replacing or removing it. Read marking and deletion of read mail are applied locally and sent to
 * the server in the same call.
 */
namespace Common.Data
{
    using Common.Net;
    using Common.Net.Internal;
    using Common.Resource;
    using Common.Settings;
    using Engine.GameDatas;
    using EngineU5.GameDatas;
    using EngineU5.NetManagerV2;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class SingleMailData
    {
        /// <summary>
        /// Fields come from fixed array positions: 0 ID, 1 title, 2 state, 3 date, 4 content, 5
        /// award package, 6 remaining seconds. A present award package is what makes the mail an
        /// Award mail.
        /// </summary>
        public SingleMailData(Json data)
        {
            this.ID = (int) data[0];
            this.TitleStr = CommonLanguagePackage.Get(data[1]);
            this.StateType = (MailStateType) ((int) data[2]);
            this.DateStr = (string) data[3];
            this.ContentStr = CommonLanguagePackage.Get(data[4]);
            this._awardPackage = data[5];
            this.Time = (int) data[6];
            this.IsHaveTimer = this.Time > 0;
            if (this.IsHaveTimer)
            {
                // Each tick copies the remaining seconds into Time. At 0 the mail becomes Timeout
                // and a State event replaces the Time event. The guard stops updates once OnTime
                // or an earlier tick has expired the mail.
                TimerEx.Countdown(this, (float) this.Time).On1Second(delegate (float x) {
                    if ((this.StateType != MailStateType.Timeout) && (this.Time > 0))
                    {
                        this.Time = (int) x;
                        if (this.Time > 0)
                        {
                            MailData.MailEvent.DispatchCallback(UpdateMailType.Time, new object[] { this.ID });
                        }
                        else
                        {
                            this.StateType = MailStateType.Timeout;
                            MailData.MailEvent.DispatchCallback(UpdateMailType.State, new object[] { this.ID });
                        }
                    }
                }).Start(0f);
            }
        }

        /// <summary>
        /// Must be called before the instance is dropped, or its countdown keeps dispatching events
        /// for this ID.
        /// </summary>
        public void Clear()
        {
            TimerEx.RemoveTimer(this);
        }

        public IResourceItem[] GetAwardItems()
        {
            // Normal mail has no package, so callers get null rather than an empty array.
            return ((this._awardPackage == null) ? null : CSResource.GetResoureItemsFromServerPackage(this._awardPackage));
        }

        /// <summary>
        /// Only an unread Normal mail sends a read request, and its state flips to Read at once
        /// without waiting for a reply. The State event is dispatched in every case.
        /// </summary>
        public void OnRead()
        {
            if ((this.Type == MailType.Normal) && (this.StateType == MailStateType.NoRead))
            {
                Mail_ReadRequest request = new Mail_ReadRequest(this.ID);
                request.Send();
                this.StateType = MailStateType.Read;
            }
            MailData.MailEvent.DispatchCallback(UpdateMailType.State, new object[] { this.ID });
        }

        /// <summary>
        /// Same as OnRead, but only Award mail is marked read here.
        /// </summary>
        public void OnReadAward()
        {
            if ((this.Type == MailType.Award) && (this.StateType == MailStateType.NoRead))
            {
                Mail_ReadRequest request = new Mail_ReadRequest(this.ID);
                request.Send();
                this.StateType = MailStateType.Read;
            }
            MailData.MailEvent.DispatchCallback(UpdateMailType.State, new object[] { this.ID });
        }

        /// <summary>
        /// Manual one-second step: with Time 1 it becomes 0, so the mail turns Timeout and a State
        /// event is sent instead of a Time event.
        /// </summary>
        public void OnTime()
        {
            if ((this.StateType != MailStateType.Timeout) && (this.Time > 0))
            {
                this.Time--;
                if (this.Time > 0)
                {
                    MailData.MailEvent.DispatchCallback(UpdateMailType.Time, new object[] { this.ID });
                }
                else
                {
                    this.StateType = MailStateType.Timeout;
                    MailData.MailEvent.DispatchCallback(UpdateMailType.State, new object[] { this.ID });
                }
            }
        }

        public int ID { get; private set; }

        public bool IsHaveTimer { get; private set; }

        public MailType Type
        {
            get
            {
                return ((this._awardPackage == null) ? MailType.Normal : MailType.Award);
            }
        }

        public int Time { get; private set; }

        public MailStateType StateType { get; private set; }

        public string TitleStr { get; private set; }

        public string ContentStr { get; private set; }

        public string DateStr { get; private set; }

        private Json _awardPackage;

        public enum MailStateType
        {
            NoRead,
            Read,
            Timeout
        }

        public enum MailType
        {
            Normal,
            Award
        }
    }

    public class MailData : IGameDatas
    {
        /// <summary>
        /// Every stored entry may own a running countdown that must be cleared on removal.
        /// </summary>
        private Dictionary<int, SingleMailData> _allMail = new Dictionary<int, SingleMailData>();

        public MailData()
        {
            MailEvent = new UpdateMailEvent();
        }

        /// <summary>
        /// A mail whose ID is already stored has its old timer cleared before the new instance
        /// takes the slot, because the new one has already started its own countdown. Null input is
        /// ignored.
        /// </summary>
        private void AddData(Json data)
        {
            if (data != null)
            {
                foreach (KeyValuePair<string, Json> pair in data)
                {
                    SingleMailData data2 = new SingleMailData(pair.Value);
                    if (this._allMail.ContainsKey(data2.ID))
                    {
                        this._allMail[data2.ID].Clear();
                    }
                    this._allMail[data2.ID] = data2;
                }
            }
        }

        public void Clear()
        {
            this.RemoveAllData();
        }

        public List<SingleMailData> GetAllMail()
        {
            List<SingleMailData> list = new List<SingleMailData>();
            foreach (KeyValuePair<int, SingleMailData> pair in this._allMail)
            {
                list.Add(pair.Value);
            }
            // Sorted ascending then reversed, so the highest ID comes first: IDs 5, 2, 9 come back
            // as 9, 5, 2.
            list.Sort((x, y) => x.ID.CompareTo(y.ID));
            list.Reverse();
            return list;
        }

        public static IEnumerator GetData()
        {
            Mail_ListRequest request = new Mail_ListRequest();
            // On success the reply is merged, so mail missing from it is not removed. Failures go
            // to the network error message.
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<MailData>().SetData(response.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, response.Status, string.Empty);
            }
        }

        public int GetMailNum()
        {
            return this._allMail.Count;
        }

        public int GetNoReadMailNum()
        {
            return this._allMail.Count<KeyValuePair<int, SingleMailData>>(x => x.Value.StateType == SingleMailData.MailStateType.NoRead);
        }

        public void ReceiveMail(Json data)
        {
            this.AddData(data);
            MailEvent.DispatchCallback(UpdateMailType.Receive, new object[0]);
        }

        public void RemoveAllData()
        {
            // Keys are copied first because RemoveData removes entries from the dictionary while
            // walking the list.
            this.RemoveData(this._allMail.Keys.ToList<int>());
        }

        public void RemoveData(List<int> ids)
        {
            foreach (int num in ids)
            {
                if (this._allMail.ContainsKey(num))
                {
                    this._allMail[num].Clear();
                    this._allMail.Remove(num);
                }
            }
        }

        /// <summary>
        /// Local entries are removed first, then one delete request carries all their IDs. No
        /// request is sent when nothing is read.
        /// </summary>
        public void RemoveReadData()
        {
            List<int> ids = new List<int>();
            foreach (KeyValuePair<int, SingleMailData> pair in this._allMail)
            {
                if (pair.Value.StateType == SingleMailData.MailStateType.Read)
                {
                    ids.Add(pair.Value.ID);
                }
            }
            if (ids.Count > 0)
            {
                this.RemoveData(ids);
                Mail_DelRequest request = new Mail_DelRequest(ids);
                request.Send();
            }
        }

        /// <summary>
        /// Timed-out mail is dropped locally only.
        /// </summary>
        public void RemoveTimeoutData()
        {
            List<int> ids = new List<int>();
            foreach (KeyValuePair<int, SingleMailData> pair in this._allMail)
            {
                if (pair.Value.StateType == SingleMailData.MailStateType.Timeout)
                {
                    ids.Add(pair.Value.ID);
                }
            }
            if (ids.Count > 0)
            {
                this.RemoveData(ids);
            }
        }

        public void SetData(Json data)
        {
            this.AddData(data);
        }

        /// <summary>
        /// Replaced by every MailData constructor, so listeners must register after the instance
        /// exists.
        /// </summary>
        public static UpdateMailEvent MailEvent { get; private set; }
    }
}
