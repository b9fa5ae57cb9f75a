/*
 * Shows one collection page of a stamp book, with its stamps, reward amount, page buttons and a
 * bonus stamp that can be torn off. The panel opens with a book ID and a collection ID, and
 * ChangePageUI rebuilds every widget for that collection; the page buttons reuse it. Tapping the
 * bonus plays a tear-off animation and then opens the roller. When the roller reports back through
 * UpdateAfterRoller, checkPanel queues the reward panels and runs them in order. It then reopens
 * the roller for any remaining rewards or refreshes the bonus state, with _collID and
 * _rollerReward shared across these steps.
 */
using Common.Audio;
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusStampsPagePanel : UIPanel {
	[HeavyDutyInspector.Comment("上頁按鈕", HeavyDutyInspector.CommentType.Info)]
	public GameObject PreBtn;
	[HeavyDutyInspector.Comment("下頁按鈕", HeavyDutyInspector.CommentType.Info)]
	public GameObject NextBtn;
	[HeavyDutyInspector.Comment("獎勵金額-top", HeavyDutyInspector.CommentType.Info)]
	public Text MoneyTx;
	[HeavyDutyInspector.Comment("說明Tx", HeavyDutyInspector.CommentType.Info)]
	public Text DescriptionTx;
	[HeavyDutyInspector.Comment("郵票容器", HeavyDutyInspector.CommentType.Info)]
	public GameObject StampContent;
	[HeavyDutyInspector.Comment("回上一頁按鈕", HeavyDutyInspector.CommentType.Info)]
	public GameObject BackBtn;
	[HeavyDutyInspector.Comment("分冊圖", HeavyDutyInspector.CommentType.Info)]
	public RawImage CollImg;
	[HeavyDutyInspector.Comment("bonus郵票效果", HeavyDutyInspector.CommentType.Info)]
	public GameObject BonusContent;
	private GameObject stampObj;
	[HeavyDutyInspector.Comment("bonus郵票Ani", HeavyDutyInspector.CommentType.Info)]
	public BonusStampsTicketObj BonusStampAni;
	private int _collID;
	private int _bookID;
	/// <summary>
	/// Position of the shown collection in _collection, used by the page buttons.
	/// </summary>
	private int _booksIndex;
	private List<int> _collection = new List<int>();
	/// <summary>
	/// Bonus amount of the collection's bonus stamp; zero hides the bonus area in checkBonus.
	/// </summary>
	private long _bonusFlag;
	/// <summary>
	/// Roller results; each entry holds a StampsBonusType at [0] and its data at [1][0], and the
	/// first entry is consumed each round.
	/// </summary>
	private Json _rollerReward;
	/// <summary>
	/// Queue of panel routines that checkPanel runs one after another.
	/// </summary>
	private List<IEnumerator> _panlIEList = new List<IEnumerator>();
	/// <summary>
	/// Blocks repeat bonus taps; cleared on show and when checkBonus finds a bonus again.
	/// </summary>
	private bool _clickLock;
	/// <summary>
	/// Position of the bonus stamp within a collection's Stamps list, so the tenth stamp.
	/// </summary>
	private readonly int BonusIndex = 9;

	public enum StampsBonusType {
		UltimateBouns = 1,
		StampPackage = 2,
		Advanced=3,
		Coin=4,
		Repeat = 5
	}
	#region UIPanelControl
	protected override void ImplementAwake() {
		// Paired with OnClick_return, which dispatches OpenPanl with 1 when leaving.
		BonusStampsData.Event.DispatchCallback(UpdateStampsType.OpenPanl, 2);
		// Removed again in ImplementDestroy so a destroyed panel gets no roller results.
		BonusStampsData.Event.AddCallback(UpdateStampsType.UpdateAfterRoller, UpdateInfo);
		base.ImplementAwake();
		LoadNeedPrefab();
	}

	protected override IEnumerator ImplementReadyShow(object[] showData) {
		_clickLock = false;
		// Reset before ChangePageUI, because it only sets the index when the collection is found
		// in the book; otherwise the index stays 0.
		_booksIndex = 0;
		ChangePageUI((int)showData[0], (int)showData[1]);
		yield break;
	}

	protected override IEnumerator ImplementShow() {
		yield break;
	}

	private void UpdateInfo(params object[] param) {
		_rollerReward = (Json)param[0];
		CoroutineV2.Serial(checkPanel()).Start();
	}

	#endregion
	protected void LoadNeedPrefab() {
		stampObj = (GameObject)Resources.Load("prefabs/UI/BonusStamp/BonusStampObj");
	}

	private IEnumerator checkPanel() {
		BonusStampsData.AutoShowPanel = false;
		// The first reward entry is turned into its own panel routine and queued first.
		addPanelIE_Ary(checkBonusPanel((int)_rollerReward[0][0], _rollerReward[0][1][0]));
		// A stamp package also lists its stamp IDs at [0][1][0][1][1], which are shown in a get
		// panel after the package panel.
		if ((int)_rollerReward[0][0] == (int)StampsBonusType.StampPackage) {
			List<int> list = new List<int>();
			for (int i = 0; i < _rollerReward[0][1][0][1][1].Count; i++) {
				list.Add((int)_rollerReward[0][1][0][1][1][i]);
			}
			addPanelIE_Ary(BonusStampGetPanel.ShowUIRoutines(MainControl.NowCanvas, list));
		}
		List<int> completeList = GameDatasManager.Get<BonusStampsData>().GetCollCompleteList();
		if (completeList.Count > 0) {
			for (int i = 0; i < completeList.Count; i++) {
				addPanelIE_Ary(BonusStampCompletePanel.ShowUIRoutines(MainControl.NowCanvas, completeList[i]), 5.0f);
			}
		}
		// When NoOpenPackage is raised while entry k-1 runs, the loop skips entries k and k+1.
		// Example: the flag is seen at i=1, so pass=2 and i=1 and i=2 are skipped, and at i=3 pass
		// resets to 0 and that entry runs.
		int pass = 0;
		for (int i = 0; i < _panlIEList.Count; i++) {
			if (BonusStampsData.NoOpenPackage) {
				pass = i + 1;
				BonusStampsData.NoOpenPackage = false;
			}
			if (pass != 0 && i <= pass) {
				continue;
			} else {
				pass = 0;
				yield return CoroutineV2.Single(_panlIEList[i]).Start();
			}
		}
		// The book completion panel is queued separately so it plays after all collection panels.
		_panlIEList.Clear();
		if (GameDatasManager.Get<BonusStampsData>().Reward == 1) {
			addPanelIE_Ary(BonusStampCompletePanel.ShowBookUIRoutines(MainControl.NowCanvas, GameDatasManager.Get<BonusStampsData>().InActivityBookID()), 5.0f);
		}
		yield return CoroutineV2.Serial(_panlIEList).Start();
		GameDatasManager.Get<BonusStampsData>().ClearCollCompleteList();
		_panlIEList.Clear();
		// Drops the reward just shown. If more remain, the roller opens again with them, and its
		// next UpdateAfterRoller re-enters here, so one entry is used per round.
		_rollerReward = removeJsonIdx(0);
		if (_rollerReward.Count > 0) {
			BonusStampsRoller.ShowUI(MainControl.NowCanvas, getCollStamp(), _rollerReward);
		} else {
			// Once all rewards are done, the collection data is reloaded before the bonus amount
			// is read again.
			yield return CoroutineV2.Single(GameDatasManager.Get<BonusStampsData>().GetCurCollectStampData(_collID)).Start();
			_bonusFlag = useBonus();
			checkBonus();
			CSAudio.Play(51);
		}
		yield break;
	}

	/// <summary>
	/// Removes the entry at idx and copies the remaining non-null entries into a new Json; for
	/// example, [a,b,c] becomes [b,c].
	/// </summary>
	private Json removeJsonIdx(int idx = 0) {
		_rollerReward.Remove(idx);
		Json reward = new Json();
		for (int i = 0; i < _rollerReward.Count; i++) {
			if (_rollerReward[i] != null)
				reward.AddItem(_rollerReward[i]);
		}

		return reward;
	}

	private long useBonus() {
		// Reads the owned bonus amount of the bonus stamp found by getCollStamp.
		return GameDatasManager.Get<BonusStampsData>().GetStampDatas(getCollStamp()).BonusAmount;
	}

	private void addPanelIE_Ary(IEnumerator ie, float time = 4.0f) {
		_panlIEList.Add(ie);
	}

	private IEnumerator waitAndClearPanel(float t) {
		yield return CoroutineV2.WaitTime(t).Start("clear");
		BonusStampsData.Event.DispatchCallback(UpdateStampsType.ClearStampPanl);
	}

	public void StopWaitPanl() {
		CoroutineV2.StopCoroutinesBy("clear");
	}

	/// <summary>
	/// Maps a reward type to a panel routine. Package and Advanced rewards first register their
	/// resource items with ResourceManager. Types 1 and 4 use the award panel with false and type 5
	/// with true; any other type returns null.
	/// </summary>
	private IEnumerator checkBonusPanel(int type, Json data) {
		List<int> list = new List<int>();
		IEnumerator ie = null;
		Json rData;
		IEnumerable<IResourceItem> result;
		switch (type) {
			case (int)StampsBonusType.StampPackage:
				Json n1 = Json.Parse("[]");
				n1.AddItem(data[0]);
				n1.AddItem(data[1]);
				rData = Json.Parse("[]");
				rData.AddItem(data);
				result = Engine.Resource.ResourceManager.GetResoureItemsFromServer(rData);
				Engine.Resource.ResourceManager.AddResourceItems(result);
				ie = BonusStampPackagePanel.ShowUIRoutines(MainControl.NowCanvas, data[1]);
				break;
			case (int)StampsBonusType.Advanced:
				rData = Json.Parse("[]");
				rData.AddItem(data);
				result = Engine.Resource.ResourceManager.GetResoureItemsFromServer(rData);
				Engine.Resource.ResourceManager.AddResourceItems(result);
				// For Advanced rewards, data[1][0] is the single stamp ID to show.
				list.Add((int)data[1][0]);
				ie = BonusStampGetPanel.ShowUIRoutines(MainControl.NowCanvas, list);
				break;
			case (int)StampsBonusType.UltimateBouns:
			case (int)StampsBonusType.Coin:
				ie = BonusStampsAwardPanel.ShowUIRoutines(MainControl.NowCanvas, data, false);
				break;
			case (int)StampsBonusType.Repeat:
				ie = BonusStampsAwardPanel.ShowUIRoutines(MainControl.NowCanvas, data, true);
				break;
			default:
				break;
		}
		return ie;
	}

	private int getCollStamp() {
		return (int)CSSettingsV3.StampBook.Collection[_collID].Stamps[BonusIndex];
	}

	/// <summary>
	/// Sets _bonusFlag before checkBonus reads it, and rebuilds _collection from the book's
	/// collection list. Example: list [301,302,303] with cid 302 gives _booksIndex 1.
	/// </summary>
	private void ChangePageUI(int bid, int cid) {
		_bookID = bid;
		_collID = cid;
		_bonusFlag = useBonus();
		_collection.Clear();
		int temp = 0;
		for (int i = 0; i < CSSettingsV3.StampBook.GetStampCollectionList(bid).Count; i++) {
			temp = (int)CSSettingsV3.StampBook.GetStampCollectionList(bid)[i];
			_collection.Add(temp);
			if (temp == cid)
				_booksIndex = i;
		}
		StampBookMethod.SetCollectionImg(_collID, CollImg);
		checkPageBtn();
		setStampsUI();
		setTx();
		checkBonus();
	}

	private void checkBonus() {
		// With no bonus, the book is told to update its bonus tip for this collection.
		if (_bonusFlag == 0) {
			BonusContent.SetActive(false);
			BonusStampsData.Event.DispatchCallback(UpdateStampsType.UpdataBookBonusTip, _collID);
		} else {
			// A new bonus unlocks tapping again and plays its idle animation.
			_clickLock = false;
			BonusContent.SetActive(true);

			Animator am = BonusStampAni.GetComponent<Animator>();
			am.Play("BonusStamps_BonusStamps");
			BonusStampAni.SetStampUI(_collID, getCollStamp(), false);
		}
	}

	private void setTx() {
		MoneyTx.text = countMoney().ExFormatNumberWithComma();
		DescriptionTx.text = CSSettingsV3.String.Get(40041);
	}

	private double countMoney() {
		// The shown amount is computed from the collection's Reward setting.
		return GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.Collection[_collID].Reward);
	}

	private void setStampsUI() {
		// Clears the container so each page change starts empty, then adds one object per stamp in
		// the collection.
		StampContent.ExRemoveAllChildren();
		bool isPlay = false;
		int sid = 0;
		Json temp = CSSettingsV3.StampBook.Collection[_collID].Stamps;
		for (int i = 0; i < temp.Count; i++) {
			sid = (int)temp[i];
			// isPlay is true when none of this stamp is owned, that is, when Amount is 0 or less.
			isPlay = getStampData(sid).Amount > 0 ? false : true;
			GameObject obj = stampObj;
			obj.GetComponentInChildren<BonusStampsTicketObj>().SetStampUI(_collID, sid, isPlay, getStampData(sid).NewFlag);
			StampContent.ExAddChild(obj);
		}
	}

	private SingleStampData getStampData(int sid) {
		return GameDatasManager.Get<BonusStampsData>().GetStampDatas(sid);
	}
	#region Btn
	/// <summary>
	/// With several collections, both buttons show except Pre on the first page and Next on the
	/// last; for example, count 3 at index 2 shows only Pre.
	/// </summary>
	private void checkPageBtn() {
		if(_collection.Count == 1) {
			PreBtn.SetActive(false);
			if(_booksIndex == 0)
				NextBtn.SetActive(true);
		} else { 
			PreBtn.SetActive(true);
			NextBtn.SetActive(true);
			if(_booksIndex == _collection.Count - 1)
				NextBtn.SetActive(false);
			else if(_booksIndex == 0) {
				PreBtn.SetActive(false);
			}
		}
	}

	public void OnClick_return() {
		BonusStampsData.Event.DispatchCallback(UpdateStampsType.OpenPanl, 1);
		Close();
	}

	public void OnClick_bonus() {
		if (_clickLock) { return; }
		// Locks until checkBonus or the next show clears the lock, and the roller opens after the
		// 0.6-second tear-off timer.
		_clickLock = true;
		CSAudio.Play(706);
		Animator am = BonusStampAni.GetComponent<Animator>();
		am.Play("BonusStamps_BonusTearOff");
		TimerEx.Count(this, 0.6f).OnCompleted(TimingEnd).Start();
	}

	private void TimingEnd(float t) {
		// The timer is removed before the roller opens, and the roller gets no reward data here.
		TimerEx.RemoveTimer(this);
		BonusStampsRoller.ShowUI(MainControl.NowCanvas, getCollStamp());
	}

	public void OnClick_PrePage() {
		// Clamped at the first page; ChangePageUI still runs and redraws the same page.
		if (_booksIndex != 0) {
			_booksIndex--;
		}
		ChangePageUI(_bookID, _collection[_booksIndex]);
	}

	public void OnClick_NextPage() {
		// Clamped at the last page; the page is still redrawn.
		if (_booksIndex != _collection.Count - 1) {
			_booksIndex++;
		}
		ChangePageUI(_bookID, _collection[_booksIndex]);
	}
	#endregion
	protected override void ImplementDestroy() {
		BonusStampsData.Event.RemoveCallback(UpdateStampsType.UpdateAfterRoller, UpdateInfo);
		base.ImplementDestroy();
	}


	/// <summary>
	/// The request's ShowData reaches ImplementReadyShow as showData[0] and showData[1].
	/// </summary>
	public static Coroutine ShowUI(GameObject parent, int bookID, int collID) {
		UIRequest_StampsPagePanel req = new UIRequest_StampsPagePanel(bookID, collID);
		return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
	}

	public static IEnumerator ShowUIRoutines(GameObject parent, int bookID, int collID) {
		// Loads the collection's stamp data before the panel is created.
		yield return CoroutineV2.Single(GameDatasManager.Get<BonusStampsData>().GetCurCollectStampData(collID)).Start();
		yield return ShowUI(parent, bookID, collID);
	}
}


public class UIRequest_StampsPagePanel : UIRequest {
	public UIRequest_StampsPagePanel(int bookID, int collID) {
		// Order must match ImplementReadyShow: bookID first, then collID.
		ShowData = new object[] { bookID, collID };
	}

	public override string Path {
		get { return "prefabs/UI/BonusStamp/BonusStampsPagePanel"; }
	}
}
