/*
 * Shows a detail popup for one stamp, made of its picture, its number and a set of tabs. ShowUI
 * passes a collection ID and a stamp ID, which ImplementReadyShow stores before it turns on the
 * stamp tab. CheckStampUI then picks the bonus or the get tab from the stamp's Bonus setting and
 * shows content 0. OnClick_Tab switches which ContentAry entry is active, and only tab 0 redraws
 * the stamp.
 */
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.UI;

public class BonusStampsPanel : UIPanel {
	[HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] ContentAry;
	[HeavyDutyInspector.Comment("BonusTab", HeavyDutyInspector.CommentType.Info)]
	public GameObject BonusTab;
	[HeavyDutyInspector.Comment("GetTab", HeavyDutyInspector.CommentType.Info)]
	public GameObject GetTab;
	[HeavyDutyInspector.Comment("StampTab", HeavyDutyInspector.CommentType.Info)]
	public TabButton StampTab;

	private int _tabIndex;
	private int _stampID;
	private int _collID;
	[HeavyDutyInspector.Comment("郵票編號的文字", HeavyDutyInspector.CommentType.Info)]
	public Text StampIDTx;
	[HeavyDutyInspector.Comment("郵票介面", HeavyDutyInspector.CommentType.Info)]
	public BonusStampsTicketObj _bonusStamp;
	public enum StampsPanelType {
		Stamp = 1,
		Get = 2,
		BonusGet = 3

	}
	#region UIPanelControl
	protected override void ImplementAwake() {
		base.ImplementAwake();
	}

	protected override IEnumerator ImplementReadyShow(object[] showData) {
		_collID = (int)showData[0];
		_stampID = (int)showData[1];
		StampTab.IsOn = true;
		CheckStampUI();
		yield break;
	}

	protected override IEnumerator ImplementShow() {
		yield break;
	}
	#endregion
	private void CheckStampUI() {
		// Any non-zero Bonus setting counts as a bonus stamp, so exactly one of the two tabs is
		// visible.
		bool isBonus = CSSettingsV3.StampBook.Stamp[_stampID].Bonus == 0 ? false : true;
		BonusTab.SetActive(isBonus);
		GetTab.SetActive(!isBonus);
		setUI(0);
	}
	public void OnClick_Cancel() {
		Close();
	}
	public void OnClick_Tab(int tabIdx) {
		_tabIndex = tabIdx;
		setUI(_tabIndex);
	}

	private void setUI(int tabIdx) {
		// Only the content whose index equals tabIdx stays active.
		for (int i = 0; i < ContentAry.Length; i++) {
			ContentAry[i].SetActive(tabIdx == i);
		}
		if (tabIdx == 0) {
			setStampUI();
		}
	}

	private void setStampUI() {
		// The stamp is drawn in its isPlay state when none of it is owned.
		bool isPlay = GameDatasManager.Get<BonusStampsData>().GetStampDatas(_stampID).Amount > 0 ? false : true;
		_bonusStamp.SetStampUI(_collID, _stampID, isPlay);
		// Pads the ID to four digits; for example, stamp 42 shows as "#0042".
		StampIDTx.text = "#" + _stampID.ToString("0000");
	}

	protected override void ImplementDestroy() {
		base.ImplementDestroy();
	}

	public static Coroutine ShowUI(GameObject parent, int cid, int sid) {
		UIRequest_StampsPanel req = new UIRequest_StampsPanel(cid, sid);
		return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
	}
}


public class UIRequest_StampsPanel : UIRequest {
	public UIRequest_StampsPanel(int cid, int sid) {
		// Order must match ImplementReadyShow: collection ID first, then stamp ID.
		ShowData = new object[] { cid, sid };
	}

	public override string Path {
		get { return "prefabs/UI/BonusStamp/BonusStampsPanel"; }
	}
}
