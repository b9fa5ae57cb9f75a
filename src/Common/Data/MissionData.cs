/*
 * Tracks starter and daily missions, filled by two coroutines that fetch each set and pass the
 * reply to the matching Set method. The constructor wires the static Event back into this object.
 * The StarterMissionComplete dispatch at the end of SetStarterMissionData sets CanReceive, and a
 * DailyMissionUpdateProgress dispatch writes progress into the current daily mission. The starter
 * countdown runs on a timer owned by this object and reports each second and its end through the
 * same event.
 */
namespace Common.Data
{
    using Common.Net;
    using Common.Net.Internal;
    using Engine.GameDatas;
    using Engine.Message;
    using EngineU5.GameDatas;
    using EngineU5.NetManagerV2;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Settings;

    public class MissionData : IGameDatas
    {
        public MissionData()
        {
            Event = new UpdateMissionEvent();
            // These callbacks are the only paths here that change CanReceive and daily progress.
            Event.AddCallback(UpdateMissionType.StarterMissionComplete, CompleteStarterMission);
            Event.AddCallback(UpdateMissionType.DailyMissionUpdateProgress, SetDailyMissionProgress);
            CanReceive = false;
            StarterMissions = new Dictionary<int, StarterMissionItemData>();
            StarterRemainTime = 0;
            DailyMissions = new Dictionary<int, DailyMissionData>();
            DailyRemainTime = 0;
            WeekRemainTime = 0;
        }

        public static UpdateMissionEvent Event { get; private set; }
        public int StarterRemainTime { get; private set; }
        public bool CanReceive { get; private set; }

        public void Clear()
        {
            TimerEx.RemoveTimer(this);
            CanReceive = false;
            StarterRemainTime = 0;
            StarterMissions.Clear();
            DailyMissions.Clear();
        }

        /// <summary>
        /// param[0] must be a bool; SetStarterMissionData passes whether any starter mission is
        /// waiting.
        /// </summary>
        private void CompleteStarterMission(params object[] param)
        {
            CanReceive = (bool)param[0];
        }

        public void SetStarterMissionData(Json data)
        {

            if (data.ContainsKey("t"))
            {
                StarterRemainTime = (int)data["t"];
                // The earlier countdown is removed first so only one timer updates
                // StarterRemainTime.
                TimerEx.RemoveTimer(this);
                TimerEx.Countdown(this, StarterRemainTime)
                    .On1Second(x =>
                    {
                        StarterRemainTime = (int)x;
                        Event.DispatchCallback(UpdateMissionType.StarterMissionTime);
                    })
                    .OnCompleted(x =>
                    {
                        StarterRemainTime = 0;
                        Event.DispatchCallback(UpdateMissionType.StarterMissionExpired);
                    })
                    .Start();
            }
            else
            {
                StarterRemainTime = 0;
            }
            // "m" maps mission IDs, as string keys, to mission data. Known IDs are updated in
            // place and new ones added, while IDs absent from the reply stay stored.
            Json json = data["m"];int num;
            foreach (KeyValuePair<string, Json> pair in json)
            {
                num = int.Parse(pair.Key);
                if (!StarterMissions.ContainsKey(num))
                {
                    StarterMissions.Add(num, new StarterMissionItemData(num, pair.Value));
                }
                else
                {
                    StarterMissions[num].SetData(num, pair.Value);
                }
            }
            bool isComplete = false;
            // True when any starter mission is WAITING; dispatching it sets CanReceive through the
            // constructor's callback.
            isComplete = StarterMissions.Any(x => x.Value.Receive == StarterMissionItemData.ReceiveType.WAITING);
            Event.DispatchCallback(UpdateMissionType.StarterMissionComplete, isComplete);
        }
        public static IEnumerator GetData(bool isLogin = false)
        {
            Mission_StarterInfoRequest request = new Mission_StarterInfoRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<MissionData>().SetStarterMissionData(response.Data);
            }
            else if ((!isLogin) && (response.Status == 11))
            {
                // Only status 11 outside login shows this message from string setting 26308; other
                // failures are ignored.
                MessageManager.AddMessage(new MessageNormalData(CSSettingsV3.String.Get(26308), null, null, false, null, null, null));
            }
        }

        /// <summary>
        /// Expects progress, total and turns in param[0..2], each as text that parses as a number;
        /// a null third value sets turns to 0. NowDailyMissionId must be a key in DailyMissions, so
        /// this needs an earlier SetDailyMissionData that found an open or done mission.
        /// </summary>
        private void SetDailyMissionProgress(params object[] param)
        {
            GameDatasManager.Get<MissionData>().DailyMissions[NowDailyMissionId].Progress = Double.Parse(param[0].ToString());
            GameDatasManager.Get<MissionData>().DailyMissions[NowDailyMissionId].Total = Double.Parse(param[1].ToString());
            if (param[2] != null)
            {
                GameDatasManager.Get<MissionData>().NowDailyMissionTurns = Int32.Parse(param[2].ToString());
            }
            else
            {
                GameDatasManager.Get<MissionData>().NowDailyMissionTurns = 0;
            }
        }
        public void SetDailyMissionData(Json data)
        {
            // Reset so a reply without an open or done mission leaves no current mission.
            NowDailyMissionId = -1;
            if (data.ContainsKey("d"))
            {
                GameDatasManager.Get<MissionData>().DailyMissions.Clear();
                // Entries are keyed by their position in "d", not by Id, so NowDailyMissionId is a
                // position too.
                for (int i = 0; i < (data["d"]).Count; ++i)
                {
                    DailyMissionData tData = new DailyMissionData();
                    tData.Id = (int)data["d"][i]["i"];
                    tData.Receive = (ReceiveType)((int)data["d"][i]["s"]);
                    // Only open or done missions carry "p" as [progress, total] and a "remain"
                    // value; if several qualify, the last becomes current.
                    if (tData.Receive == ReceiveType.OPEN || tData.Receive == ReceiveType.DONE)
                    {
                        tData.Progress = (double)data["d"][i]["p"][0];
                        tData.Total = (double)data["d"][i]["p"][1];
                        // "remain" is read as a bool first and, when true, as the turn count.
                        if ((bool)data["d"][i]["remain"])
                        {
                            NowDailyMissionTurns = (int)data["d"][i]["remain"];
                        }else{
                            NowDailyMissionTurns = 0;
                        }
                        NowDailyMissionId = i;
                    }
                    else
                    {
                        tData.Progress = 0;
                        tData.Total = 0;
                    }
                    GameDatasManager.Get<MissionData>().DailyMissions.Add(i, tData);
                }
            }
            
            if (data.ContainsKey("dt"))
            {
                GameDatasManager.Get<MissionData>().DailyRemainTime = (int)data["dt"];
            }
            // Sent even when neither "d" nor "dt" is present.
            Event.DispatchCallback(UpdateMissionType.ProgressUpdate, null);
        }
        public static IEnumerator GetDaiiyMissonData()
        {
            Mission_DailyInfoRequest request = new Mission_DailyInfoRequest();
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            CasinoResponse response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<MissionData>().SetDailyMissionData(response.Data);
            }
            else
            {
                CSMessage.NetError(request.Method, response.Status);
            }
        }
       

        public Dictionary<int, StarterMissionItemData> StarterMissions;
        public Dictionary<int, DailyMissionData> DailyMissions;
        public int DailyRemainTime;
        public int DailyNowCount;
        public int DailyGetRewardCout;
        /// <summary>
        /// Position key of the current daily mission, or -1 when there is none.
        /// </summary>
        public int NowDailyMissionId;
        public int NowDailyMissionTurns;
        public int WeekRemainTime;
    }

    public class UpdateMissionEvent : BaseEvent<UpdateMissionType>
    {

    }
    public class DailyMissionData
    {
        public int Id;
        public double Progress;
        public double Total;
        public ReceiveType Receive;
    }
}
