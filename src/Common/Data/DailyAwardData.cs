/*
 * Tracks the current daily-award day and a seconds countdown sent by the server, and broadcasts
 * Time changes through a static event. GetData fetches the state and passes the JSON to SetData on
 * the registered instance. The int overload builds the same JSON shape, so both paths share one
 * countdown setup. The timer is keyed on this instance, so Clear and each new SetData stop the
 * previous countdown.
 */
using System.Collections;
using System.Collections.Generic;

using Common.Net;

using EngineU5.NetManagerV2;

using UnityEngine;
using Common.Data;

namespace Common.Data {
    public class UpdateDailyAwardEvent : BaseEvent<UpdateDailyAwardType> {

    }

    public class DailyAwardData : IGameDatas {
        #region Property
        public static UpdateDailyAwardEvent Event { get; private set; }
        public int CurrectDay { get; private set; }

        public int Time { get; private set; }
        #endregion
        #region Const
        public const int MAX_DAY = 7;
        #endregion
        
        #region Constructor
        public DailyAwardData() {
            Event = new UpdateDailyAwardEvent();
            CurrectDay = 1;
            Time = 0;
        }
        #endregion

        #region Method - Implementation of IGameDatas
        public void Clear() {
            TimerEx.RemoveTimer(this);
        }
        #endregion

        #region Method - Public
        /// <summary>
        /// A sec value of zero or less leaves out "s", so Time becomes 0 and no timer starts; for
        /// example, SetData(3, 0) only sets the day.
        /// </summary>
        public void SetData(int day, int sec) {
            Json data = new Json();
            data["d"] = day;
            if (sec > 0) {
                data["s"] = sec;
            }
            SetData(data);
        }
        public void SetData(Json data)
        {
            CurrectDay = (int)data["d"];
            if (data.ContainsKey("s")) {
                Time = (int)data["s"];

                // Removing the old timer first stops two countdowns from writing Time at once.
                TimerEx.RemoveTimer(this);
                TimerEx.Countdown(this, Time)
                    .On1Second((x) => {
                    Time = (int)x;
                    Event.DispatchCallback(UpdateDailyAwardType.Time);
                    })
                    .OnCompleted((x) => {
                    Time = 0;
                    Event.DispatchCallback(UpdateDailyAwardType.Time);
                })
                    .Start();
            } else {
                Time = 0;
            }
            // Dispatched in every case, even when a timer has just started, so listeners refresh
            // at once.
            Event.DispatchCallback(UpdateDailyAwardType.Time);
        }

        /// <summary>
        /// On failure the error is reported and the stored day and time stay as they were.
        /// </summary>
        public static IEnumerator GetData()
        {
            DailyAward_DataRequest request = new DailyAward_DataRequest();
            yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse result = request.Result;
            if (result.IsValid)
            {
                Engine.GameDatas.GameDatasManager.Get<DailyAwardData>().SetData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }
        #endregion
    }
}
