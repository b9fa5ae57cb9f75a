/*
 * Shows the VIP exchange panel from the current user data. ShowUI asks the UI manager to create
 * and show it. Once ready, ImplementReadyShow waits a frame, then writes the title, current
 * points, points still needed for the next level and the level icon, and only then refreshes the
 * bar. The tip button shows the remaining VIP time, and the click handler opens the benefit panel
 * in place of this one.
 */
using System;
using System.Collections;
using System.Linq;

using Common.Settings;
using Common.Data;
using Engine.GameDatas;

using UniLinq;

using UnityEngine;
using UnityEngine.UI;


using Common.Resource;

public class VIPExclusivePanel : UIPanel {

	[HeavyDutyInspector.Comment("UI標題", HeavyDutyInspector.CommentType.Info)]
	public Text UITitle;

	[HeavyDutyInspector.Comment("BarUI", HeavyDutyInspector.CommentType.Info)]
	public VIPExclusiveBar ExclusiveBar;

	[HeavyDutyInspector.Comment("ICON", HeavyDutyInspector.CommentType.Info)]
	public Image VIPIcon;

	/// <summary>
	/// Both text arrays are read at indexes 0 and 1, so each needs at least two entries.
	/// </summary>
	[HeavyDutyInspector.Comment("目前所需, 生級所需標題", HeavyDutyInspector.CommentType.Info)]
	public Text[] DescriptionFields;
	[HeavyDutyInspector.Comment("目前所需, 生級所需內容", HeavyDutyInspector.CommentType.Info)]
	public Text[] InfoFields;

	[HeavyDutyInspector.Comment("VIP Tip按鈕", HeavyDutyInspector.CommentType.Info)]
	public Button BtnVip;

    /// <summary>
    /// 打開介面的方法
    /// </summary>
    /// <param name="parent">要放在哪個節點的目錄下</param>
    public static Coroutine ShowUI(GameObject parent) {
        UIRequest_VIPExclusivePanel req = new UIRequest_VIPExclusivePanel { IsRecovery = true };

        // Callers can yield on the returned Coroutine to wait until the panel has been created and
        // shown.
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start(null);
    }

    protected override IEnumerator ImplementReadyShow(System.Object[] showData) {
        yield return null;

        UpdateInfo();
        ExclusiveBar.UpdateBar();
	}

	void UpdateInfo() {
		// VIP兌換商店 (標題)
		UITitle.text = CSSettingsV3.String.Get(828);

		var level = GameDatasManager.Get<UserData>().VipLevel;
		var levelNext = level + 1;

		// Past the top level, the next-level title and points-needed fields are left blank: with a
		// maximum of 9 and level 9, next level 10 passes it. Otherwise points needed is Set1 of
		// the next level's row minus current points, so 5000 and 3200 show 1,800.
		var isNextFinish = levelNext > CSSettingsV3.Level.LevelVip.GetMaxVipLevel();

		// VIP兌換商店 (所需點數前值)
		DescriptionFields[0].text = CSSettingsV3.String.Get(828);

		// VIP兌換商店 (所需點數後值 [生級後VIP商店])
		DescriptionFields[1].text = isNextFinish ? string.Empty : CSSettingsV3.String.Get( 828).ExCombineString(CSSettingsV3.String.Get(81 + levelNext));

		// 目前VIP積分
		InfoFields[0].text = GameDatasManager.Get<UserData>().VipPoint.ExFormatNumberWithComma();

		// 現在積分可升級下超VIP等級點數
		InfoFields[1].text = isNextFinish ? string.Empty : (CSSettingsV3.Level.LevelVip.GetRow(levelNext).Set1 - GameDatasManager.Get<UserData>().VipPoint).ExFormatNumberWithComma();

		// VIP目前狀態 VIP圖示
		MainControl.Instance.MainSourceManager.Vip.Set(VIPIcon, GameDatasManager.Get<UserData>().VipLevel);
	}

	/// <summary>
	/// VIP分數說明Tip
	/// </summary>
	public void OnShowTip() {
		string text;
		// A remaining time of at least one day's seconds uses format string 53; anything shorter
		// uses 54.
		if (GameDatasManager.Get<UserData>().VipTimer >= (24 * 60 * 60)) {
			text = Convert.ToString(GameDatasManager.Get<UserData>().VipTimer.ExFormatTimeDDHHMM(CSSettingsV3.String.Get(53)));
		} else {
			text = GameDatasManager.Get<UserData>().VipTimer.ExFormatTimeDDHHMM(CSSettingsV3.String.Get(54));
		}
		// Level 0 or below gets fixed string 52 with no time; higher levels get string 51 with the
		// formatted time inserted. The tip sits at the button's local x and a fixed y of 200.
		Engine.Tip.TipManager.ShowTip( TipID.DescribeTip
							, GameDatasManager.Get<UserData>().VipLevel <= 0? CSSettingsV3.String.Get(52) : String.Format(CSSettingsV3.String.Get(51), text)
							, new Vector3(BtnVip.transform.localPosition.x, 200)
						  );
	}

	/// <summary>
	/// 有能力兌換 VIP商品項目的點擊
	/// </summary>
	public void OnClick() {
        VIPExclusiveBenefitPanel.ShowUI(MainControl.NowCanvas);
        Close();
    }
}
