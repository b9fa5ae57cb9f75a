/*
 * Renders one daily-mission row. SetMissionData stores the data and shows the state object that
 * matches its Receive value. Only for an OPEN mission does it also fill the progress bar, the
 * progress text, the title and the reward icon. The title format and its values come from mission
 * settings looked up by the mission's Id.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;

public class DailyMissionObj : MonoBehaviour
{
    DailyMissionData missionData;

    [Comment("MissionAllObj")]
    public GameObject MissionAllObj;

    [Comment("BaseObj")]
    public GameObject BaseObj;

    [Comment("Btn")]
    public SimpleButton Btn;

    [Comment("MissionInfoObj")]
    public GameObject MissionInfoObj;

    [Comment("MissionTitleTxet")]
    public Text MissionTitleTxet;

    [Comment("MissionBarTxet")]
    public Text MissionBarTxet;

    [Comment("MissionBar")]
    public GameObject MissionBar;

    [Comment("MissionGiftImgs")]
    public GameObject[] MissionGiftImgs;

    [Comment("LockMission")]
    public GameObject LockMission;

    [Comment("WaitToGetResObj")]
    public GameObject WaitToGetResObj;

    [Comment("DoneObj")]
    public GameObject DoneObj;

    public void SetMissionData(DailyMissionData data, int index)
    {
        missionData = data;

        BaseObj.SetActive(true);
        // These four checks exclude one another, so at most one state object is visible, while
        // BaseObj is shown in every case.
        MissionInfoObj.SetActive(data.Receive == ReceiveType.OPEN);
        LockMission.SetActive(data.Receive == ReceiveType.NOOPEN);
        WaitToGetResObj.SetActive(data.Receive == ReceiveType.DONE);
        DoneObj.SetActive(data.Receive == ReceiveType.RECEIVED);

        if (data.Receive == ReceiveType.OPEN)
        {
            // The bar's x-scale is twice the ratio; for example, 30 of 60 gives 0.5 and a scale of
            // 1, and a ratio of 0 hides the bar instead.
            float precent = (float)(data.Progress / data.Total);
            MissionBar.SetActive(!(precent == 0));
            MissionBar.transform.localScale = new Vector3(precent * 2, 1, 1);


            // The progress format string gets the total as its first argument and the progress as
            // its second.
            MissionBarTxet.text = string.Format(CSSettingsV3.String.Get(55008), data.Total.ExFormatNumberWithComma(), data.Progress.ExFormatNumberWithComma());

            // Mission types 7 and 8 fill two placeholders from Cond[0] and Cond[1]; every other
            // type fills one from Cond[0].
            if (CSSettingsV3.Mission.General[data.Id].Type != 7 && CSSettingsV3.Mission.General[data.Id].Type != 8) {
                MissionTitleTxet.text = string.Format(CSSettingsV3.String.Get(CSSettingsV3.Mission.General[data.Id].String), ((double)CSSettingsV3.Mission.General[data.Id].Cond[0]).ExFormatNumberWithComma());
            } else {
                MissionTitleTxet.text = string.Format(CSSettingsV3.String.Get(CSSettingsV3.Mission.General[data.Id].String), ((double)CSSettingsV3.Mission.General[data.Id].Cond[0]).ExFormatNumberWithComma(), ((double)CSSettingsV3.Mission.General[data.Id].Cond[1]).ExFormatNumberWithComma());
            }

            // Only the gift image at the given index is shown; an index outside the array hides
            // every image.
            for (int i = 0; i < MissionGiftImgs.Length; i++)
            {
                MissionGiftImgs[i].SetActive(i == index);
            }
        }
    }
}
