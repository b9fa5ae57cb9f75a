/*
 * Holds the marquee queue: entries are grouped in lists by priority number, with a sorted list of
 * those numbers and a count of all stored entries. Server entries come from the list request or
 * pushes. Client entries are built locally for the player's own jackpot and big-win results.
 * Adding at the configured cap first drops one entry. PopData hands out the next ready entry and
 * either discards it or restarts its ready timer so it can repeat.
 */
namespace Common.Data
{
    using Common.Net;
    using Common.Net.Internal;
    using Common.Settings;
    using Engine.GameDatas;
    using Engine.Message;
    using EngineU5.GameDatas;
    using EngineU5.NetManagerV2;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class UpdateMarqueeEvent : BaseEvent<UpdateMarqueeType>
    {
        public UpdateMarqueeEvent() { }
    }

    /// <summary>
    /// One-shot entry: interval and expiry are -1, so no timer starts. IsRemove makes PopData
    /// discard it after one showing.
    /// </summary>
    public class ClientMarqueeData : SingleMarqueeData
    {
        public ClientMarqueeData(string str, int priority)
        {
            this._str = str;
            base.Priority = priority;
            base.Int = -1;
            base.Exp = -1;
            base.IsReady = true;
            base.IsRemove = true;
        }

        public override string ContentStr
        {
            get
            {
                return this._str;
            }
        }

        private string _str;
    }

    public class MarqueeData : IGameDatas
    {
        /// <summary>
        /// _prioritys holds these same keys sorted ascending and is rebuilt only when a new key
        /// appears.
        /// </summary>
        private Dictionary<int, List<SingleMarqueeData>> _allMarquee = new Dictionary<int, List<SingleMarqueeData>>();
        private int _marqueeCount;
        private List<int> _prioritys = new List<int>();
        /// <summary>
        /// Cap on stored entries, read from fixed setting 10801 on the first add; -1 means not
        /// loaded yet.
        /// </summary>
        private int max = -1;
        /// <summary>
        /// Format template shared by both self-result messages, loaded on first use.
        /// </summary>
        private string playerName = string.Empty;
        /// <summary>
        /// Name caches by slot, jackpot type and big-win type, so each string setting is fetched
        /// once.
        /// </summary>
        private Dictionary<int, string> _slotName = new Dictionary<int, string>();
        private Dictionary<int, string> _jpName = new Dictionary<int, string>();
        private Dictionary<int, string> _bwName = new Dictionary<int, string>();

        public MarqueeData()
        {
            Event = new UpdateMarqueeEvent();
        }

        private void AddData(SingleMarqueeData data)
        {
            if (max == -1)
            {
                this.max = (int)CSSettingsV3.Fixed[10801].Value;
            }
            // One entry is evicted before adding, so the count stays at the cap: with a cap of 50
            // and 50 stored, one goes and the new one makes 50 again.
            if (this._marqueeCount >= this.max)
            {
                this.DeleteOneMarquee();
            }
            if (this._allMarquee.ContainsKey(data.Priority))
            {
                this._allMarquee[data.Priority].Add(data);
            }
            else
            {
                this._allMarquee.Add(data.Priority, new List<SingleMarqueeData> { data });
                this._prioritys = this._allMarquee.Keys.ToList<int>();
                this._prioritys.Sort();
            }
            this._marqueeCount++;
        }

        private void AddServerData(Json data)
        {
            if (data != null)
            {
                foreach (KeyValuePair<string, Json> pair in data)
                {
                    SingleMarqueeData data2 = new ServerMarqueeData(pair.Value);
                    this.AddData(data2);
                }
            }
        }

        /// <summary>
        /// Builds a priority 0 client entry from the template with four arguments: nickname, slot
        /// name, jackpot name and the amount with thousands separators. Slot names come from string
        /// setting 500 plus slot ID (slot 3 uses 503), and jackpot names come from 21210 plus the
        /// type value.
        /// </summary>
        public void AddMyJPData(int slotId, SlotJackpotType type, double num)
        {
            if (this.playerName == string.Empty)
            {
                this.playerName = CSSettingsV3.String.Get(20403);
            }
            string str = string.Empty;
            if (this._slotName.ContainsKey(slotId))
            {
                str = this._slotName[slotId];
            }
            else
            {
                str = CSSettingsV3.String.Get(500 + slotId);
                this._slotName.Add(slotId, str);
            }

            string str2 = string.Empty;
            if (this._jpName.ContainsKey((int)type))
            {
                str2 = this._jpName[(int)type];
            }
            else
            {
                str2 = CSSettingsV3.String.Get(21210 + ((int)type));
                this._jpName.Add((int)type, str2);
            }
            SingleMarqueeData data = new ClientMarqueeData(string.Format(this.playerName, GameDatasManager.Get<UserData>().NickName, str, str2, num.ExFormatNumberWithComma()), 0);
            this.AddData(data);
        }

        /// <summary>
        /// Same as AddMyJPData, but the win name comes from string setting 21010 plus the big-win
        /// type value.
        /// </summary>
        public void AddMyBWData(int slotId, BigWinType type, double num)
        {
            if (this.playerName == string.Empty)
            {
                this.playerName = CSSettingsV3.String.Get(20403);
            }
            string str = string.Empty;
            if (this._slotName.ContainsKey(slotId))
            {
                str = this._slotName[slotId];
            }
            else
            {
                str = CSSettingsV3.String.Get(500 + slotId);
                this._slotName.Add(slotId, str);
            }
            string str2 = string.Empty;
            if (this._bwName.ContainsKey((int)type))
            {
                str2 = this._bwName[(int)type];
            }
            else
            {
                str2 = CSSettingsV3.String.Get(21010 + ((int)type));
                this._bwName.Add((int)type, str2);
            }
            SingleMarqueeData data = new ClientMarqueeData(string.Format(this.playerName, GameDatasManager.Get<UserData>().NickName, str, str2, num.ExFormatNumberWithComma()), 0);
            this.AddData(data);
        }

        public void Clear()
        {
            this.ClearAllMarquee();
        }

        /// <summary>
        /// Only entries currently marked ready have their timers removed before the lists, key list
        /// and count are reset.
        /// </summary>
        public void ClearAllMarquee()
        {
            foreach (KeyValuePair<int, List<SingleMarqueeData>> pair in this._allMarquee)
            {
                foreach (SingleMarqueeData data in pair.Value)
                {
                    if (data.IsReady)
                    {
                        data.Clear();
                    }
                }
            }
            this._allMarquee.Clear();
            this._prioritys.Clear();
            this._marqueeCount = 0;
        }

        /// <summary>
        /// Walks priority numbers from largest down and removes the earliest-added entry of the
        /// first non-empty list. Nothing happens when every list is empty.
        /// </summary>
        public void DeleteOneMarquee()
        {
            for (int i = this._prioritys.Count - 1; i >= 0; i--)
            {
                int key = this._prioritys[i];
                if (this._allMarquee[key].Count > 0)
                {
                    SingleMarqueeData data = this._allMarquee[key].ExRemoveAt<SingleMarqueeData>(0);
                    data.Clear();
                    this._marqueeCount--;
                    break;
                }
            }
        }

        /// <summary>
        /// On success the whole queue is replaced; failures are ignored.
        /// </summary>
        public static IEnumerator GetData()
        {
            Marquee_ListRequest request = new Marquee_ListRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<MarqueeData>().SetData(response.Data);
            }
        }

        /// <summary>
        /// Scans priority numbers from smallest up, and within a list the last ready entry wins. A
        /// removable entry is cleared and taken out. Any other entry is marked not ready and gets
        /// its interval timer restarted. Returns null when nothing is ready.
        /// </summary>
        public SingleMarqueeData PopData()
        {
            SingleMarqueeData data = null;
            for (int i = 0; i < this._prioritys.Count; i++)
            {
                int key = this._prioritys[i];
                for (int j = 0; j < this._allMarquee[key].Count; j++)
                {
                    SingleMarqueeData data2 = this._allMarquee[key][j];
                    if (data2.IsReady)
                    {
                        data = data2;
                    }
                }
                if (data != null)
                {
                    if (data.IsRemove)
                    {
                        data.Clear();
                        this._allMarquee[key].Remove(data);
                        this._marqueeCount--;
                    }
                    else
                    {
                        data.ResetReadyTimer();
                    }
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Appends to the existing queue, unlike SetData, which clears it first.
        /// </summary>
        public void ReceiveMail(Json data)
        {
            this.AddServerData(data);
        }

        public void SetData(Json data)
        {
            this.ClearAllMarquee();
            this.AddServerData(data);
        }

        public void ToString()
        {
            for (int i = 0; i < this._prioritys.Count; i++)
            {
                int key = this._prioritys[i];
                for (int j = 0; j < this._allMarquee[key].Count; j++)
                {
                    SingleMarqueeData data = this._allMarquee[key][j];
                    DebugEx.Log(new object[] { "[", data.Priority, "]: ", data.ContentStr });
                }
            }
        }

        public static UpdateMarqueeEvent Event { get; private set; }
    }

    public abstract class SingleMarqueeData
    {
        protected SingleMarqueeData()
        {
        }

        public void Clear()
        {
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// With a non-negative interval the entry is ready again after Int seconds. A negative
        /// interval leaves it not ready.
        /// </summary>
        public void ResetReadyTimer()
        {
            this.IsReady = false;
            if (this.Int >= 0)
            {
                TimerEx.Count(this, (float)this.Int).OnCompleted(delegate (float x) {
                    this.IsReady = true;
                }).Start(0f);
            }
        }

        public virtual string ContentStr
        {
            get
            {
                // Each concrete entry must override this.
                throw new NotImplementedException("ContentStr必須被override");
            }
        }

        public int Priority { get; protected set; }

        /// <summary>
        /// Seconds to wait after being shown before the entry is ready again; -1 disables
        /// repeating.
        /// </summary>
        public int Int { get; protected set; }

        /// <summary>
        /// Seconds until the entry becomes removable; -1 means no expiry timer.
        /// </summary>
        public int Exp { get; protected set; }

        public bool IsReady { get; protected set; }

        public bool IsRemove { get; protected set; }
    }

    public class ServerMarqueeData : SingleMarqueeData
    {
        private Json _contentJson;

        /// <summary>
        /// Index 0 is content, index 1 is priority and index 2 holds optional "int" and "exp".
        /// Without index 2, Int and Exp keep their default 0, so the entry repeats with no delay
        /// and a 0-second expiry timer starts. Int -1 makes the entry removable at once. Otherwise
        /// it repeats every Int seconds until Exp seconds pass.
        /// </summary>
        public ServerMarqueeData(Json data)
        {
            this._contentJson = data[0];
            base.Priority = (int)data[1];
            if ((data.ContainsKey(2) && !data.ExIsNull()))
            {
                base.Int = data[2].ContainsKey("int") ? ((int)data[2]["int"]) : -1;
                base.Exp = data[2].ContainsKey("exp") ? ((int)data[2]["exp"]) : -1;
            }
            base.IsReady = true;
            base.IsRemove = base.Int == -1;
            if (base.Exp >= 0)
            {
                TimerEx.Count(this, (float)base.Exp).OnCompleted(delegate (float x) {
                    base.IsRemove = true;
                }).Start(0f);
            }
        }

        public override string ContentStr
        {
            get
            {
                return CommonLanguagePackage.Get(this._contentJson);
            }
        }
    }
}
