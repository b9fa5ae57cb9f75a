/*
 * Fills one row of a VIP comparison grid: a title cell plus one cell per slot, with slots showing
 * consecutive levels from a start level chosen by page. SetData writes one setting's value per
 * level and hides the icons. UpdateFixedVIPRow writes level names with icons and keeps one extra
 * column past the top level. Slots past the last level are cleared.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Common.Settings;
using UniLinq;

public class VIPExclusiveSetObj : MonoBehaviour{

	[HeavyDutyInspector.Comment("標題(左)", HeavyDutyInspector.CommentType.Info)]
	public Text UITitle;

	[HeavyDutyInspector.Comment("各VIP對應數值(右方)", HeavyDutyInspector.CommentType.Info)]
	public Text[] UIVipValues;

	[HeavyDutyInspector.Comment("ICON", HeavyDutyInspector.CommentType.Info)]
	public Image[] VIPIcon;

	public GameObject TipBtn;

	/// <summary>
	/// Set by SetData; OnTip shows string 56 plus this index.
	/// </summary>
	private int _index;

	public void SetData(int SetID, int page, int index) {
		_index = index;

		UITitle.text = CSSettingsV3.String.Get(SetID);
		UniLinq.Enumerable.Range(0, UIVipValues.Length)
					 .ToList()
					 .ForEach(x => {
						 	  int lv = PredictLV(page) + x;

							  // 最高級VIP+1
						  	  if (lv > MaxLevel) {
								  UpdateEmpty(x);

						  	  } else {
								  // 計算出來的VIP只能到最高級VIP
								  int keepLv = lv < MaxLevel? lv : MaxLevel;
								  // 關閉VIP等級列表圖示,自己抓取顯示 UIVipValues[x].text,需先把所有隱藏
								  ArrayExtension.ForEach(VIPIcon, img => img.gameObject.SetActive( false ));
								  UIVipValues[x].text = CSSettingsV3.Level.LevelVip[keepLv].GetSetValueStr( (VipSet)SetID );
						  	  }
						  });
	}

	/// <summary>
	/// VIP等級列表_固定格式
	/// </summary>
	public void UpdateFixedVIPRow(int page) {
		UITitle.text = CSSettingsV3.String.Get(40); // VIP等級表

		UniLinq.Enumerable.Range(0, UIVipValues.Length)
					 .ToList()
					 .ForEach(x => {
						 	  int lv = PredictLV(page) + x;
						  	  if (lv > MaxLevel + 1) {
							  	  UpdateEmpty(x);

						  	  } else {
								  int keepLv = lv < MaxLevel? lv : MaxLevel;
								  int stringID = 80 + keepLv;
								  // With MaxLevel 10, level 11 still shows string 91 with icon
								  // level 10, and level 12 is cleared. Other slots use string 80
								  // plus level and the icon one level below.
								  if (lv == MaxLevel + 1) stringID = stringID + 1;
								  UIVipValues[x].text = CSSettingsV3.String.Get(stringID);
								  int keepLevel = lv <= MaxLevel ? lv : MaxLevel + 1;
								  // 更新顯示VIP圖示
								  MainControl.Instance.MainSourceManager.Vip.Set(VIPIcon[x], keepLevel-1);
								  // Showing every icon again cannot undo a cleared slot, because
								  // levels rise with x and cleared slots always come last.
								  ArrayExtension.ForEach(VIPIcon, img => img.gameObject.SetActive( true ));
						  	  }
						  });
	}

	/// <summary>
	/// 清空該條 VIP (清空數值)
	/// </summary>
	void UpdateEmpty(int index) {
		UIVipValues[index].text = string.Empty;
		VIPIcon[index].gameObject.SetActive(false);
	}

	/// <summary>
	/// Page 1 starts at level 1, page 2 at 3 and page 3 at 5; slot x adds x to that.
	/// </summary>
	int PredictLV(int page) {
		return (page - 1) * 2  + 1;
	}

	/// <summary>
	/// With a highest VIP level of 9 this is 10, so SetData fills level 10 and clears 11.
	/// </summary>
	int MaxLevel { get { return CSSettingsV3.Level.LevelVip.GetMaxVipLevel() + 1; } }

	public void OnTip() {
		Engine.Tip.TipManager.ShowTip(TipID.DescribeTip, CSSettingsV3.String.Get(56 + _index), new Vector3(TipBtn.transform.position.x, TipBtn.transform.position.y));
	}
}
