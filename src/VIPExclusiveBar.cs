/*
 * Fills the VIP progress bar: the current and next VIP level entries, the fill toward the next
 * level, and the points that level needs.
 */
using System;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using Engine.GameDatas;
using Common.Data;
using Engine.Tip;
using HeavyDutyInspector;

/// <summary>
/// VIP狀態列顯示
/// </summary>
public class VIPExclusiveBar : MonoBehaviour
{
    [Comment("Logo" , CommentType.Info)] public Image VIPLogo = null;
    [Comment("等級標題 - 現在 - 下一個" , CommentType.Info)] public Text[] LevelTitles = null;
    [Comment("等級資訊 - 現在 - 下一個" , CommentType.Info)] public GameObject[] LevelContainer = null;
    [Comment("Bar條" , CommentType.Info)] public Image VIPImg = null;
    [Comment("Bar條%數" , CommentType.Info)] public Text BarPercentTxt = null;
    [Comment("總分數" , CommentType.Info)] public Text BarScoreTxt = null;
    [Comment("VIP Tip按鈕" , CommentType.Info)] public Button BtnVip = null;
    
    [Comment("LvObj" , CommentType.Info)] public GameObject VIPLevelObj = null;
    /// <summary>
    /// Read from the settings table on each access rather than cached.
    /// </summary>
    private int MaxLevel { get { return CSSettingsV3.Level.LevelVip.GetMaxVipLevel(); } }

    public void UpdateBar()
    {
        var nowVipLevel = GameDatasManager.Get<UserData>().VipLevel;
        MainControl.Instance.MainSourceManager.Vip.Set(VIPLogo, nowVipLevel, false);

        var nextVipLevel = nowVipLevel + 1;
        var isMaxLevel = nowVipLevel >= MaxLevel;

        /* 目前等級資訊 */
        Enumerable.Range(0, LevelContainer.Length)
            .ToList()
            .ForEach(x =>
                     {
                         var level = LevelContainer[x];
                         level.ExRemoveAllChildren();
                         var spawnLevel = level.ExAddChild(VIPLevelObj).GetComponent<VIPLevel>();
                         // Slot 0 shows the current level and slot 1 the next one. UpdateUI
                         // receives the level plus one, so VipLevel 2 passes 3 and 4.
                         var curLevel = x == 0 ? nowVipLevel : nextVipLevel;
                         spawnLevel.UpdateUI(curLevel + 1);
                     });

        // At max level there is no next level, so its title and slot are hidden.
        LevelTitles[1].transform.gameObject.SetActive( ! isMaxLevel );
        LevelContainer[1].SetActive( ! isMaxLevel );
     
        /* 下一個等級的進度與分數 */
        var vipLevel = isMaxLevel == false ? nextVipLevel : nowVipLevel;
        // Points needed come from Set1 of the target row: the next level normally, or the current
        // level at max.
        var vipPointNeed = CSSettingsV3.Level.LevelVip.GetRow(vipLevel).Set1;

        var myVipPoint = GameDatasManager.Get<UserData>().VipPoint;

        // Worked example: 450 points of 600 needed gives 75, which fills 0.75 and shows "75%". At
        // max level the bar is full and the score reads MAX.
        var prcent = (float)myVipPoint / (float)vipPointNeed * 100;

        VIPImg.fillAmount = isMaxLevel == false ? prcent * 0.01f : 1.0f;
        BarPercentTxt.text = isMaxLevel == false ? Math.Floor(prcent) + "%" : "100%";
        BarScoreTxt.text = isMaxLevel == false ? vipPointNeed.ToString() : "MAX";
    }

    public void OnShowTip()
    {
        TipManager.ShowTip(TipID.DescribeTip, CSSettingsV3.String.Get(55), new Vector3(BtnVip.transform.localPosition.x, 200));
    }
}
