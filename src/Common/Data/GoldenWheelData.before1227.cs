/*
 * Keeps a Times count and a countdown value from server data and publishes Time events as the
 * countdown moves. GetData fetches the data and passes it to SetData. When "s" is present, SetData
 * restarts a countdown keyed on this instance, which rewrites Time on every tick and sets it to
 * zero at the end, each time dispatching Time. Clear cancels the countdown but leaves Time and
 * Times as they are.
 */
using System.Collections;
using EngineU5;
using Engine;
using Engine.GameDatas;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

namespace Common.Data
{
    public class UpdateGoldenWheelEvent : BaseEvent<UpdateGoldenWheelType>
    {
    }

    public class GoldenWheelData : IGameDatas
    {
        public GoldenWheelData()
        {
            Event = new UpdateGoldenWheelEvent();

            Time = 0;
            Times = 0;
        }

        public static UpdateGoldenWheelEvent Event { get; private set; }

        public int Time
        {
            get;
            private set;
        }

        public int Times
        {
            get;
            private set;
        }

        public void Clear()
        {
            TimerEx.RemoveTimer(this);
        }

        /// <summary>
        /// A missing "t" keeps the previous Times; a missing "s" sets Time to 0. Time is dispatched
        /// at the end in both cases, including right after a countdown starts.
        /// </summary>
        public void SetData(Json data)
        {
            if (data.ContainsKey("t"))
            {
                Times = (int)data["t"];
            }

            if (data.ContainsKey("s"))
            {
                Time = (int)data["s"];
                TimerEx.RemoveTimer(this);
                // The old countdown is removed first, so only one runs per instance.
                TimerEx.Countdown(this, Time)
                    .On1Second(x => { Time = (int)x; Event.DispatchCallback(UpdateGoldenWheelType.Time); })
                    .OnCompleted(x => { Time = 0; Event.DispatchCallback(UpdateGoldenWheelType.Time); })
                    .Start();
            }
            else
            {
                Time = 0;
            }
            Event.DispatchCallback(UpdateGoldenWheelType.Time);
        }

        public static IEnumerator GetData()
        {
            GoldenWheel_DataRequest request = new GoldenWheel_DataRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

            var result = request.Result;
            if (result.IsValid == true)
            {

                GameDatasManager.Get<GoldenWheelData>().SetData(result.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }
    }
}
