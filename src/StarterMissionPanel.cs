/*
 * Lists the player's starter missions with a countdown, reusing row objects between shows. Each
 * show first awaits MissionData.GetData, rebuilds the rows only when their count differs from the
 * mission count, refreshes every row, then subscribes to the time and expiry events, which hide
 * and destroy unsubscribe. ShowUI refuses to open once the starter time is used up.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_StarterMissionPanel : UIRequest
{
    public override string Path { get { return "prefabs/UI/Mission/StarterMissionPanel"; } }
}

public class StarterMissionPanel : UIPanel
{
    [HeavyDutyInspector.Comment("倒數時間", HeavyDutyInspector.CommentType.Info)]
    public Text UITime;
    [HeavyDutyInspector.Comment("任務項目容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIContainer;
    [HeavyDutyInspector.Comment("任務項目來源", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIMissionItemResource;

    /// <summary>
    /// Row components in the same order as the missions are enumerated; the list is created in
    /// ImplementInitial and kept across shows.
    /// </summary>
    private List<StarterMissionItem> _missionItems;

    protected override void ImplementInitial(object[] initData)
    {
        _missionItems = new List<StarterMissionItem>();
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionTime, UpdateTime);
        MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionExpired, UpdateExpired);
        return base.ImplementHide(hideData);
    }

    protected override void ImplementDestroy()
    {
        MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionTime, UpdateTime);
        MissionData.Event.RemoveCallback(UpdateMissionType.StarterMissionExpired, UpdateExpired);
        base.ImplementDestroy();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        yield return CoroutineV2.StartCoroutine(MissionData.GetData(false));

        var missions = GameDatasManager.Get<MissionData>().StarterMissions;

        // With a different count the rows are discarded and the loop below recreates one per
        // mission; with the same count the existing rows are only refreshed.
        if (_missionItems.Count != missions.Count)
        {
            _missionItems.Clear();
            UIContainer.ExRemoveAllChildren();
        }

        int index = 0;
        foreach (var mission in missions)
        {
            if (_missionItems.Count < missions.Count)
            {
                var childObj = UIContainer.ExAddChild(UIMissionItemResource);
                _missionItems.Add(childObj.GetComponent<StarterMissionItem>());
            }

            _missionItems[index].SetData(mission.Value);

            index++;
        }

        // Subscribed on every show, paired with the removals in ImplementHide and
        // ImplementDestroy.
        MissionData.Event.AddCallback(UpdateMissionType.StarterMissionTime, UpdateTime);
        MissionData.Event.AddCallback(UpdateMissionType.StarterMissionExpired, UpdateExpired);

        yield break;
    }

    public void OnClick_Info()
    {
        Engine.Message.MessageManager.AddMessage(new MessageRulesData(CSSettingsV3.String.Get(26306), null, CSSettingsV3.String.Get(26305)));
    }

    public void OnClick_Cancel()
    {
        Close();
    }

    void UpdateTime(params object[] param)
    {
        // The event arguments are ignored; the remaining seconds are read from MissionData.
        int sec = GameDatasManager.Get<MissionData>().StarterRemainTime;
        UITime.text = sec.ExFormatTimeHHMMSS();
    }

    void UpdateExpired(params object[] param)
    {
        UITime.text = CSSettingsV3.String.Get(26311);
    }

    public static Coroutine ShowUI(GameObject parent)
    {
        // With no starter time left a message is shown and null is returned instead of a
        // coroutine.
        if (GameDatasManager.Get<MissionData>().StarterRemainTime <= 0)
        {
            Engine.Message.MessageManager.AddMessage(new MessageNormalData(CSSettingsV3.String.Get(26308)));
            return null;
        }

        UIRequest_StarterMissionPanel request = new UIRequest_StarterMissionPanel();
        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }

    public static IEnumerator ShowUIRoutines(GameObject parent)
    {
        // Checking the time first lets an expired starter period end this coroutine quietly,
        // without the message ShowUI would show.
        if (GameDatasManager.Get<MissionData>().StarterRemainTime <= 0)
            yield break;

        yield return ShowUI(parent);
    }
}
