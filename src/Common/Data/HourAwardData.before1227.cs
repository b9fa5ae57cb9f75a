/*
 * Tracks the countdown and claim state of an hourly award, with two award kinds sharing one base.
 * BaseAwardData stores Time and State and raises an event on its own Event each time either is
 * set. SetData turns server data into NoTake with a running countdown, into Take when no positive
 * time is given, or into End when data is null. When the countdown ends it calls the subclass's
 * GetHourAwardData to fetch fresh data, so the cycle repeats. The payment subclass can also claim
 * the award, play item effects and reload afterward.
 */
using Common.Game;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using Engine.Utility;
using EngineU5;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Data
{
    public class UpdateHourAwardEvent : BaseEvent<UpdateHourAwardType>
    {
    }

    public abstract class BaseAwardData : IGameDatas
    {
        public enum HourAwardStateType
        {
            None = 0, NoTake = 1, Take = 2, End = 3
        }

        int _time = 0;
        public BaseAwardData()
        {
            Event = new UpdateHourAwardEvent();

            CanReceive = 0;
        }

        /// <summary>
        /// Per instance, unlike the static events of the other data classes, so each award kind has
        /// its own listeners.
        /// </summary>
        public UpdateHourAwardEvent Event { get; private set; }

        public int CanReceive
        {
            get;
            private set;
        }

        public int Time
        {
            get { return _time; }
            // A value at or below zero also sets State to Take, so Time = 0 raises a State event
            // before the Time event.
            set
            {
                _time = value;
                if (Time <= 0)
                    State = HourAwardStateType.Take;

                Event.DispatchCallback(UpdateHourAwardType.Time);
            }
        }

        HourAwardStateType _state = HourAwardStateType.None;
        public HourAwardStateType State
        {
            get { return _state; }
            set
            {
                _state = value;

                Event.DispatchCallback(UpdateHourAwardType.State);
            }
        }

        /// <summary>
        /// State is set through the property, so Clear raises a State event; Time keeps its value.
        /// </summary>
        public void Clear()
        {
            State = HourAwardStateType.None;
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// Puts "s" into the Json only when sec is positive, so SetData(0, 0) passes an empty Json
        /// rather than null and ends in Take with Time 0, not End.
        /// </summary>
        public void SetData(int idx, int sec)
        {
            Json data = new Json();
            if (sec > 0)
            {
                data["s"] = sec;
            }
            SetData(data);
        }

        /// <summary>
        /// Traces: {"s": 90} sets Time 90 and NoTake and starts the countdown; {} or a non-positive
        /// "s" sets Time 0, which switches State to Take; null sets End.
        /// </summary>
        public void SetData(Json data = null)
        {
            if (data != null)
            {
                if (data.ContainsKey("s") == true && (int)data["s"] > 0)
                {
                    Time = (int)data["s"];
                    State = HourAwardStateType.NoTake;
                    // The old countdown is removed first, so only one runs per instance.
                    TimerEx.RemoveTimer(this);
                    TimerEx.Countdown(this, Time)
                        .On1Second(x => { Time = (int)x; })
                        .OnCompleted(x =>
                        {
                            
                            // The fetch runs as a separate coroutine, so State is Take until its
                            // reply comes back and SetData runs again.
                            CoroutineV2.Single(GetHourAwardData()).Start();
                            Event.DispatchCallback(UpdateHourAwardType.Time);
                            State = HourAwardStateType.Take;
                        })
                        .Start();
                }
                else
                {
                    Time = 0;
                }

                if (CanReceive > 0)
                    State = HourAwardStateType.Take;
            }
            else
            {
                CanReceive = 0;
                Time = 0;
                State = HourAwardStateType.End;
                Event.DispatchCallback(UpdateHourAwardType.Time);
            }


            // Every call, including the null case, notifies LoginData listeners.
            LoginData.Event.DispatchCallback(UpdateLoginData.UpdateHourAwardData);
        }

        /// <summary>
        /// The base version yields nothing; each subclass supplies its own request.
        /// </summary>
        protected virtual IEnumerator GetHourAwardData() { yield break; }
    }

    /// <summary>
    /// 每小時獎勵
    /// </summary>
    public class HourAwardData : BaseAwardData
    {
        public HourAwardData()
        {

        }


        /// <summary>
        /// NO_RECORD leads to SetData(null) and the End state; other errors leave the state
        /// unchanged and show no message.
        /// </summary>
        protected override IEnumerator GetHourAwardData()
        {
            HourAward_DataRequest request = new HourAward_DataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {
                SetData(result.Data);
            }
            else
            {
                switch (result.Status)
                {
                    //不存在
                    case StatusCode.NO_RECORD:
                        SetData(null);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the coroutine without starting it; the caller must run it.
        /// </summary>
        public static IEnumerator GetData()
        {
            return GameDatasManager.Get<HourAwardData>().GetHourAwardData();
        }
    }

    public class HourAwardData_Payment : BaseAwardData
    {
        public HourAwardData_Payment()
        {

        }


        protected override IEnumerator GetHourAwardData()
        {
            Hour2Award_DataRequest request = new Hour2Award_DataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {
                SetData(result.Data);
            }
            else
            {
                switch (result.Status)
                {
                    //不存在
                    case StatusCode.NO_RECORD:
                        SetData(null);
                        break;

                    default:
                        break;
                }
            }
        }

        public static IEnumerator GetData()
        {
            return GameDatasManager.Get<HourAwardData_Payment>().GetHourAwardData();
        }

        /// <summary>
        /// Acts only in the Take state. After the claim request, the award is reset and fetched
        /// again whether or not the claim succeeded.
        /// </summary>
        public static IEnumerator GetAward(GameObject obj)
        {

            if (GameDatasManager.Get<HourAwardData_Payment>().State == HourAwardStateType.Take)
            {
                Hour2Award_GetRequest request = new Hour2Award_GetRequest();
                yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

                var result = request.Result;
                if (result.IsValid == true)
                {
                    IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(result.Data["get"]);
                    
                    List<IEnumerator> routines = new List<IEnumerator>();
                    // The first effect starts at once, and each later one waits sec before
                    // starting. They all run in parallel, so with three items the second and third
                    // effects both start at about 0.85, not one after the other.
                    float sec = 0.85f;
                    if(items != null)
                    foreach (var i in items)
                    {
                        if (routines.Count > 0)
                        {
                            routines.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(sec), EffectItemFly.Show(obj, i.ResourceType, null, obj.transform.position)));
                        }
                        else
                        {
                            routines.Add(EffectItemFly.Show(obj, i.ResourceType, null, obj.transform.position));
                        }
                    }

                    yield return CoroutineV2.Parallel(routines).Start(obj);
                    // Resources are added only after every effect has finished.
                    ResourceManager.AddResourceItems(items);

                    MainControl.Instance.HideMask();

                    // Stops any coroutines still running on obj before the award state is reset.
                    CoroutineV2.StopCoroutinesBy(obj);

                    //清除本次紀錄
                    GameDatasManager.Get<HourAwardData_Payment>().SetData(0, 0);
                }
                else
                {
                    switch (result.Status)
                    {
                        //不存在
                        case StatusCode.NO_RECORD:
                            break;
                        // FULL shows a message with only a Yes button, built from string-table
                        // entry 27503; NO_RECORD shows nothing.
                        case StatusCode.FULL:
                            MessageManager.AddMessage(MessageNormalData.CreateYes(
                                    CSSettingsV3.String.Get(27503),
                                    null
                                    ));
                            break;

                        default:
                            CSMessage.NetError(request.Method, result.Status);
                            break;
                    }
                }

                //重新取得該小時獎勵
                yield return CoroutineV2.Single(GetData()).Start();
            }
        }
    }

}
