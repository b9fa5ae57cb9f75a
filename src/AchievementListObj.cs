/*
 * Shows one row of a slot achievement list and turns a click on it into opening the bet selection
 * panel for that slot. SetData stores the row data and switches between two layouts: a top summary
 * with the best high-score slot and the best jackpot slot, or a normal row with one slot's icon,
 * high score and five achievement marks. OnClick and OnClickJp read the stored data, so SetData
 * must run before either of them. Each hands SlotBetSelectPanel a callback that later enters the
 * chosen slot through LobbyController.OnSlot.
 */
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using Engine.Stage;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class AchievementListObj : MonoBehaviour
{
    [Comment("下方Obj", CommentType.Info)]
    public GameObject normalObj;
    [Comment("slot圖片", CommentType.Info)]
    public RawImage slotImg;
    [Comment("slot圖片名稱", CommentType.Info)]
    public RawImage slotImgName;
    [Comment("最高贏分", CommentType.Info)]
    public Text highScore;
    [Comment("最高贏分newObj", CommentType.Info)]
    public GameObject highScoreNewObj;
    [Comment("成就GetImgObjs", CommentType.Info)]
    public GameObject[] achievementGetImgs;
    [Comment("成就敘述s", CommentType.Info)]
    public Text[] achievementTexts;
    [Comment("成就newObjs", CommentType.Info)]
    public GameObject[] achievementNewObjs;

    [Comment("上方Obj", CommentType.Info)]
    public GameObject topObj;
    [Comment("成就最高贏分newPic", CommentType.Info)]
    public GameObject UIAchievementHighScoreNewPic;
    [Comment("成就最高贏分slotPic", CommentType.Info)]
    public RawImage UIAchievementHighScorePic;
    [Comment("成就最高贏分slotPicName", CommentType.Info)]
    public RawImage UIAchievementHighScorePicName;
    [Comment("成就最高贏分name", CommentType.Info)]
    public Text UIAchievementHighScoreName;
    [Comment("成就最高贏分Score", CommentType.Info)]
    public Text UIAchievementHighScoreScore;
    [Comment("成就最高贏分noPic", CommentType.Info)]
    public GameObject UIAchievementHighScoreNoPic;

    [Comment("成就JPnewPic", CommentType.Info)]
    public GameObject UIAchievementJPNewPic;
    [Comment("成就JPslotPic", CommentType.Info)]
    public RawImage UIAchievementJPPic;
    [Comment("成就JPslotPicName", CommentType.Info)]
    public RawImage UIAchievementJPPicName;
    [Comment("成就JPname", CommentType.Info)]
    public Text UIAchievementJPName;
    [Comment("成就JPScore", CommentType.Info)]
    public Text UIAchievementJPScore;
    [Comment("成就JPnoPic", CommentType.Info)]
    public GameObject UIAchievementJPNoPic;

    /// <summary>
    /// Row data from the last SetData call; the click handlers and the slot-entry callbacks read
    /// slotId and JPSlotId from it.
    /// </summary>
    private SlotAchievementListData slotAchievementListData;

    public void SetData(SlotAchievementListData data)
    {
        slotAchievementListData = data;
        // Only one layout is active: bTop shows topObj and hides normalObj, and otherwise the
        // reverse.
        topObj.SetActive(data.bTop);
        normalObj.SetActive(!data.bTop);

        if (data.bTop)
        {
            // A slotId of 0 means there is no high-score slot, so the row shows dashes and the
            // no-picture object instead of an icon and a score.
            if (data.slotId != 0)
            {
                UIAchievementHighScoreNewPic.SetActive(data.bHighScoreNew);
                UIAchievementHighScorePic.enabled = true;
                LanguageMethod.SetSlotSmallIcon(data.slotId, UIAchievementHighScorePic, UIAchievementHighScorePicName);
                // Slot names are string ids offset by 500 from the slot id, so slot 12 reads
                // string 512.
                UIAchievementHighScoreName.text = CSSettingsV3.String.Get(data.slotId + 500);
                UIAchievementHighScoreScore.text = data.highScore.ExFormatNumberWithComma();
                UIAchievementHighScoreNoPic.SetActive(false);
            }
            else
            {
                UIAchievementHighScoreNewPic.SetActive(false);
                UIAchievementHighScorePic.enabled = false;
                UIAchievementHighScoreName.text = "-";
                UIAchievementHighScoreScore.text = "-";
                UIAchievementHighScoreNoPic.SetActive(true);
            }
            if (data.JPSlotId != 0)
            {
                UIAchievementJPNewPic.SetActive(data.bJPHighScoreNew);
                LanguageMethod.SetSlotSmallIcon(data.JPSlotId, UIAchievementJPPic, UIAchievementJPPicName);
                UIAchievementJPName.text = CSSettingsV3.String.Get(data.JPSlotId + 500);
                UIAchievementJPScore.text = data.JPHighScore.ExFormatNumberWithComma();
                UIAchievementJPNoPic.SetActive(false);

            }
            else
            {
                UIAchievementJPNewPic.SetActive(false);
                UIAchievementJPPic.enabled = false;
                UIAchievementJPName.text = "-";
                UIAchievementJPScore.text = "-";
                UIAchievementJPNoPic.SetActive(true);
            }
        }
        else
        {
            // The normal layout has no zero check, so it needs a real slot id.
            LanguageMethod.SetSlotSmallIcon(data.slotId, slotImg, slotImgName);
            highScore.text = data.highScore.ExFormatNumberWithComma();
            highScoreNewObj.SetActive(data.bHighScoreNew);

            // Every slot has five achievements here, so each UI array, each data flag array and
            // the slot's achievement list needs at least five entries.
            for (int i = 0; i < 5; i++)
            {
                achievementGetImgs[i].SetActive(data.achievementsGet[i]);
                achievementNewObjs[i].SetActive(data.achievementsNew[i]);

                var achievementId = (int)CSSettingsV3.Achievement.List[data.slotId].List[i];
                var number = CSSettingsV3.Achievement.Cond[achievementId].Value1;
                var unitString = string.Empty;
                // Ids below 100 show the target amount, shortened by the largest unit it reaches:
                // 50000 is at least 10000 but below 100000000, so it is divided by 10000 and shown
                // as 5 plus string 27303. Amounts under 10000 show with no unit.
                if (achievementId < 100)
                {
                    if (number >= 100000000)
                    {
                        unitString = CSSettingsV3.String.Get(27302);//億
                        number /= 100000000;
                    }
                    else if (number >= 10000)
                    {
                        unitString = CSSettingsV3.String.Get(27303);//萬
                        number /= 10000;
                    }
                    achievementTexts[i].text = number + unitString;
                }
                else if (achievementId == 101)
                {
                    // Id 101 shows fixed text; any other id of 100 or more leaves the text
                    // unchanged.
                    achievementTexts[i].text = CSSettingsV3.String.Get(27304);
                }
            }
        }
    }

    /// <summary>
    /// This only acts in the lobby stage and when the row has a high-score slot.
    /// </summary>
    public void OnClick()
    {
        BaseStage currentStage = StageManager.GetCurrentStage();
        if (currentStage.ExIsFrom(typeof(LobbyController)) && slotAchievementListData.slotId != 0)
        {
            // The break ends the loop right after Remove, so enumeration never goes on over the
            // changed collection.
            var tmpAllSlotData = GameDatasManager.Get<SlotData>().GetAllSlotMachine();
            foreach (SlotMachineData s in tmpAllSlotData)
            {
                if (s.ID == 1001)
                {
                    tmpAllSlotData.Remove(s);
                    break;
                }
            }
            var indexToChange = GameDatasManager.Get<SlotData>().GetSlotMachine(slotAchievementListData.slotId).ScrollerIndex;

            // The object array holds the slot id, its ScrollerIndex and the callback, in that
            // order.
            SlotBetSelectPanel.ShowUI(MainControl.NowCanvas, new object[] { slotAchievementListData.slotId, indexToChange, (System.Action<object[]>)CallSlotIn });
        }
    }

    public void OnClickJp()
    {
        BaseStage currentStage = StageManager.GetCurrentStage();
        if (currentStage.ExIsFrom(typeof(LobbyController)) && slotAchievementListData.JPSlotId != 0)
        {
            var tmpAllSlotData = GameDatasManager.Get<SlotData>().GetAllSlotMachine();
            foreach (SlotMachineData s in tmpAllSlotData)
            {
                if (s.ID == 1001)
                {
                    tmpAllSlotData.Remove(s);
                    break;
                }
            }
            var indexToChange = GameDatasManager.Get<SlotData>().GetSlotMachine(slotAchievementListData.JPSlotId).ScrollerIndex;

            SlotBetSelectPanel.ShowUI(MainControl.NowCanvas, new object[] { slotAchievementListData.JPSlotId, indexToChange, (System.Action<object[]>)CallSlotInJp });
        }
    }

    /// <summary>
    /// Passes the int at index 1 of the array that the bet panel hands back as the second argument
    /// of OnSlot.
    /// </summary>
    private void CallSlotIn(object[] datas)
    {
        LobbyController.OnSlot(slotAchievementListData.slotId, (int)datas[1]);
    }

    private void CallSlotInJp(object[] datas)
    {
        LobbyController.OnSlot(slotAchievementListData.JPSlotId, (int)datas[1]);
    }
}
