/*
 * Displays one starter mission row and lets the player claim its reward. StarterMissionItemData
 * parses the server array for one mission, and SetData fills title, reward, icon and progress from
 * it plus the Newbie table row for the mission type. Claiming sends a request with the type,
 * stores the returned starter data in MissionData, redraws this row from the refreshed entry and
 * shows any granted items.
 */
using System.Collections;
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.Datas;
using Engine.GameDatas;
using EngineU5;
using UnityEngine;
using UnityEngine.UI;

public class StarterMissionItem : MonoBehaviour
{
    public const string MISSION_ICON_PATH = "images/Other/Mission/Mission_{0}";

    /// <summary>
    /// Last data passed to SetData; the click handlers read its type and level.
    /// </summary>
    StarterMissionItemData _data;

    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text UITitle;
    [HeavyDutyInspector.Comment("進度", HeavyDutyInspector.CommentType.Info)]
    public Text UIProgress;
    [HeavyDutyInspector.Comment("進度條", HeavyDutyInspector.CommentType.Info)]
    public Image UIProgressBar;
    [HeavyDutyInspector.Comment("獎勵Icon", HeavyDutyInspector.CommentType.Info)]
    public Image UIResourceIcon;
    [HeavyDutyInspector.Comment("獎勵數量", HeavyDutyInspector.CommentType.Info)]
    public Text UIAmount;
    [HeavyDutyInspector.Comment("任務Icon", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIMissionIcon;
    [HeavyDutyInspector.Comment("領取按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIReceive;
    [HeavyDutyInspector.Comment("已完成遮罩", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIFinishedMask;

    IResourceItem _reward;

    public void SetData(StarterMissionItemData data)
    {
        _data = data;
        var newbieTable = Common.Settings.CSSettingsV3.Mission.Newbie;
        Common.Settings.TablesV3.MissionTable.NewbieTable.Row row = newbieTable[_data.Type];
        UITitle.text = row.GetTitle(_data.Level);

        _reward = row.GetReward(_data.Level);
        MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(UIResourceIcon, _reward.ResourceType);
        UIAmount.text = _reward.IconStr;

        int iconId = row.GetIconId(_data.Level);

        // Icon id 0 hides the mission icon instead of loading a texture.
        if (iconId != 0)
        {
            var iconTable = CSSettingsV3.Mission.Icon;
            string fileName = iconTable[iconId].FileName;
            string path = string.Format(MISSION_ICON_PATH, fileName);
            UIMissionIcon.ExSetTextureFromBundle(path, iconTable[iconId].Version, StorageType.WeakSave);
        }
        else
        {
            UIMissionIcon.enabled = false;
        }

        UIProgress.text = (_data.Progress + " / " + _data.Contidion);

        // NO shows partial progress, so 3 of 10 fills 0.3; WAITING shows a full bar and the claim
        // button; RECEIVED shows the finished mask and hides the reward icon and amount.
        switch (_data.Receive)
        {
            case StarterMissionItemData.ReceiveType.NO:
                UIProgressBar.fillAmount = (float)_data.Progress / (float)_data.Contidion;
                UIReceive.SetActive(false);
                UIFinishedMask.SetActive(false);
                UIResourceIcon.gameObject.SetActive(true);
                UIAmount.gameObject.SetActive(true);
                break;
            case StarterMissionItemData.ReceiveType.WAITING:
                UIProgressBar.fillAmount = 1;
                UIReceive.SetActive(true);
                UIFinishedMask.SetActive(false);
                UIResourceIcon.gameObject.SetActive(true);
                UIAmount.gameObject.SetActive(true);
                break;
            case StarterMissionItemData.ReceiveType.RECEIVED:
                UIProgressBar.fillAmount = 1;
                UIReceive.SetActive(false);
                UIFinishedMask.SetActive(true);
                UIResourceIcon.gameObject.SetActive(false);
                UIAmount.gameObject.SetActive(false);
                break;
        }
    }

    public void OnClick_Info()
    {
        StarterMissionInfoPanel.ShowUI(MainControl.NowCanvas, _data.Type, _data.Level);
    }

    public void OnClick_Receive()
    {
        CoroutineV2.StartCoroutine(ReceiveReward(_data.Type));
    }

    private IEnumerator ReceiveReward(int type)
    {
        var request = new Mission_StarterRecieveRequest(type);
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var response = request.Result;

        if (response.IsValid)
        {
            GameDatasManager.Get<MissionData>().SetStarterMissionData(response.Data);

            // The row is redrawn only if the refreshed data still has an entry for this type.
            if (GameDatasManager.Get<MissionData>().StarterMissions.ContainsKey(type))
            {
                SetData(GameDatasManager.Get<MissionData>().StarterMissions[type]);
            }

            // Granted items are shown only when the response has a "g" field.
            if (response.Data.ContainsKey("g"))
            {
                ObtainItemPanel.ShowUI(MainControl.NowCanvas, Engine.Resource.ResourceManager.GetResoureItemsFromServer(response.Data["g"]));
            }
        }
        else
        {
            string txt = CSSettingsV3.String.Get(26310);
            // Status 11 shows the plain failure text; any other status is appended in brackets,
            // such as "[5]".
            if (response.Status != 11)
                txt += "[" + response.Status + "]";
            Engine.Message.MessageManager.AddMessage(new MessageNormalData(txt));
        }
    }
}

public class StarterMissionItemData
{
    /// <summary>
    /// Order matters: the server value 0, 1 or 2 is cast straight to NO, WAITING or RECEIVED.
    /// </summary>
    public enum ReceiveType
    {
        NO,
        WAITING,
        RECEIVED
    }

    public int Type { get; private set; }
    public int Level { get; private set; }
    public int Progress { get; private set; }
    public int Contidion { get; private set; }
    public ReceiveType Receive { get; private set; }

    public StarterMissionItemData(int type, Json json)
    {
        SetData(type, json);
    }

    void SetData(int type, int level, int progress, int condition, ReceiveType receive)
    {
        Type = type;
        Level = level;
        Progress = progress;
        Contidion = condition;
        Receive = receive;
    }

    /// <summary>
    /// Expects the array [level, [progress, condition], receive]; for example [2, [3, 10], 1] gives
    /// level 2, progress 3 of 10 and WAITING.
    /// </summary>
    public void SetData(int type, Json json)
    {
        SetData(type, (int)json[0], (int)json[1][0], (int)json[1][1], (ReceiveType)((int)json[2]));
    }
}
