/*
 * Tracks the online reward: CanReceive counts claimable rewards, Time holds seconds until the next
 * one and State drives the view. Each change is announced through the static Event. SetData
 * applies the server reply and starts a countdown whose end raises CanReceive and fetches the data
 * again. A null reply marks the reward finished.
 */
namespace Common.Data
{
    using Common.Net;
    using Common.Net.Internal;
    using Engine.GameDatas;
    using EngineU5.GameDatas;
    using EngineU5.NetManagerV2;
    using System;
    using System.Collections;

    public class UpdateOnlineAwardEvent : BaseEvent<UpdateOnlineAwardType>
    {
        public UpdateOnlineAwardEvent() { }
    }

    public class OnlineAwardData : IGameDatas
    {
        public const int MAX_RECEIVE = 3;
        public int _CurrectStep;
        private int _time;
        private OnlineAwardStateType _state;

        public OnlineAwardData()
        {
            Event = new UpdateOnlineAwardEvent();
            CanReceive = 0;
        }

        public void Clear()
        {
            State = OnlineAwardStateType.None;
            TimerEx.RemoveTimer(this);
        }

        public static UpdateOnlineAwardEvent Event { get; private set; }

        public int CanReceive { get; private set; }

        public OnlineAwardStateType State
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
                Event.DispatchCallback(UpdateOnlineAwardType.State);
            }
        }

        /// <summary>
        /// Setting 0 or less also forces State to Take, so any other state must be set after Time.
        /// </summary>
        public int Time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
                if (this.Time <= 0)
                {
                    this.State = OnlineAwardStateType.Take;
                }
                Event.DispatchCallback(UpdateOnlineAwardType.Time);
            }
        }

        public static bool OnlineRewardOnStatus
        {
            get
            {
                return true;
            }
        }
        
        public static IEnumerator GetData()
        {
            OnlineAward_DataRequest request = new OnlineAward_DataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<OnlineAwardData>().SetData(response.Data);
            }
            else
            {
                int status = response.Status;
                if (status == 11)
                {
                    // Status 11 ends the cycle through SetData(null); other failures are ignored.
                    GameDatasManager.Get<OnlineAwardData>().SetData(null);
                }
            }
        }

        /// <summary>
        /// Builds the server reply shape: "d" is the claimable count and "s" the seconds left. "s"
        /// is omitted when not positive, so Time becomes 0.
        /// </summary>
        public void SetData(int idx, int sec)
        {
            Json data = new Json();
            data["d"] = idx;
            if (sec > 0)
            {
                data["s"] = sec;
            }
            this.SetData(data);
        }

        public void SetData(Json data = null)
        {
            if (data != null)
            {
                this.CanReceive = (int)data["d"];
                if (data.ContainsKey("s"))
                {
                    this.Time = (int)data["s"];
                    this.State = OnlineAwardStateType.NoTake;
                    // The old countdown is removed so two timers never write Time.
                    TimerEx.RemoveTimer(this);
                    TimerEx.Countdown(this, (float)this.Time).On1Second(delegate (float x) {
                        this.Time = (int)x;
                    }).OnCompleted(delegate (float x) {
                        // The count is raised locally, then refreshed by a new GetData run.
                        this.CanReceive++;
                        CoroutineV2.Single(GetData()).Start();
                        Event.DispatchCallback(UpdateOnlineAwardType.Time);
                    }).Start(0f);
                }
                else
                {
                    this.Time = 0;
                }
                // Any claimable reward overrides NoTake with Take.
                if (this.CanReceive > 0)
                {
                    this.State = OnlineAwardStateType.Take;
                }
            }
            else
            {
                this.CanReceive = 0;
                this.Time = 0;
                // Must follow Time = 0, which sets Take first; End then replaces it.
                this.State = OnlineAwardStateType.End;
                Event.DispatchCallback(UpdateOnlineAwardType.Time);
            }
        }

        public enum OnlineAwardStateType
        {
            None,
            NoTake,
            Take,
            End
        }
    }
}
