/*
 * Lobby panel listing announcements under two tabs, Active and Announcement, each with its own
 * cached list. Showing the panel fetches the Active list, turns its tab on and sizes the scroll
 * list. The scroll list then fills each row through SetBox by index. TabClick either switches tabs
 * or refreshes the current one. Per-tab _recallRequest flags decide whether a fetch from the
 * server is needed, and closing sets both flags again. A completed purchase calls TabClick with no
 * index, which refetches the tab on show.
 */
using Cyrevio.UI;
using Common.Data;
using Common.Net;
using Engine.IAP;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyAnnouncementListPanel : UIPanel
{
	[Comment("List", CommentType.Info)]
	public ScrollRectV2 List;
	[Comment("TAB選單", CommentType.Info)]
	public TabButton[] TabButtons;
	private Common.Net.Announcement_BulletinRequest.Type _TabType;

	private List<SingleAnnouncementListData> _announcementDatas = new List<SingleAnnouncementListData>();

	private List<SingleAnnouncementListData> _activeDatas = new List<SingleAnnouncementListData>();

	/// <summary>
	/// Indexed by the tab type's int value. A true value means the next time that tab is shown, its
	/// data is fetched again.
	/// </summary>
	private bool[] _recallRequest = new bool[2]
	{
		true,
		true
	};

	protected override void ImplementAwake()
	{
		base.ImplementAwake();
		IAPManager.Event.AddCallback(UpdateIAP.PurchaseComplete, UpdateList);
	}

	protected override IEnumerator ImplementReadyShow(object[] showData)
	{
		yield return CoroutineV2.Single(CallAnnouncementBulletin(Common.Net.Announcement_BulletinRequest.Type.Active)).Start();
		_TabType = Common.Net.Announcement_BulletinRequest.Type.Active;
		SetUI(_TabType);
		yield return CoroutineV2.Single(updateUI()).Start();
	}

	protected override void ImplementDestroy()
	{
		IAPManager.Event.RemoveCallback(UpdateIAP.PurchaseComplete, UpdateList);
	}

	public static Coroutine ShowUI(GameObject parent)
	{
		UIRequest uIRequest = new UIRequest_LobbyAnnouncementListPanel();
		return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, uIRequest)).Start();
	}

	private IEnumerator CallAnnouncementBulletin(Common.Net.Announcement_BulletinRequest.Type type)
	{
		Announcement_BulletinRequest request = new Announcement_BulletinRequest(type);
		yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
		Common.Net.CasinoResponse result = request.Result;
		// The list is cleared before the result is checked. On failure the tab shows empty, and
		// NetError reports the request method and status.
		GetTypeListDatas(type).Clear();
		if (result.IsValid)
		{
			foreach (KeyValuePair<string, Json> item in result.Data)
			{
				SingleAnnouncementListData item2 = new SingleAnnouncementListData(item.Value);
				GetTypeListDatas(type).Add(item2);
			}
			yield break;
		}
		CSMessage.NetError(request.Method, result.Status);
	}

	private List<SingleAnnouncementListData> GetTypeListDatas(Common.Net.Announcement_BulletinRequest.Type type)
	{
		switch (type)
		{
		case Common.Net.Announcement_BulletinRequest.Type.Active:
			return _activeDatas;
		case Common.Net.Announcement_BulletinRequest.Type.Announcement:
			return _announcementDatas;
		default:
			return null;
		}
	}

	/// <summary>
	/// Called per visible row. When the current tab has no data, the row object is left untouched.
	/// </summary>
	public void SetBox(int index, GameObject go)
	{
		if (GetTypeListDatas(_TabType).Count > 0)
		{
			go.SetActive(true);
			go.GetComponent<LobbyAnnouncementListObj>().SetData(GetTypeListDatas(_TabType)[index]);
		}
	}

	private void SetUI(Common.Net.Announcement_BulletinRequest.Type type)
	{
		// Tab button i is on when i equals the type's int value, so the button order must match
		// the enum.
		for (int i = 0; i < 2; i++)
		{
			TabButton tabButton = TabButtons[i];
			tabButton.IsOn = (i == (int)type);
		}
	}

	private void UpdateList(object[] param = null)
	{
		TabClick();
	}

	private IEnumerator updateUI()
	{
		List.itemCount = 0;
		List.itemCount = GetTypeListDatas(_TabType).Count;
		// Returns the view to the first item after the count changes.
		List.ScrollToItem(0f);
		yield break;
	}

	private void closeUI()
	{
		Close();
		_recallRequest[0] = (_recallRequest[1] = true);
	}

	public void OnClick_Close()
	{
		closeUI();
	}

	/// <summary>
	/// idx 0 refreshes the current tab by forcing a refetch. Other values select a tab as idx - 1.
	/// For example, idx 2 selects type value 1. If that tab's flag is set, it is cleared, the tab
	/// is fetched and the list redrawn. Otherwise the cached list is only redrawn.
	/// </summary>
	public void TabClick(int idx = 0)
	{
		// Scrolling and row updates are halted and the list emptied before the tab's data can
		// change.
		List.StopAllCoroutines();
		List.StopMovement();
		List.itemCount = 0;
		if (idx > 0)
		{
			_TabType = (Common.Net.Announcement_BulletinRequest.Type)(idx - 1);
		}
		else
		{
			_recallRequest[(int)_TabType] = true;
		}
		if (_recallRequest[(int)_TabType])
		{
			_recallRequest[(int)_TabType] = false;
			// Serial waits for the fetch to finish before updateUI reads the count.
			CoroutineV2.Serial(CallAnnouncementBulletin(_TabType), updateUI()).Start();
		}
		else
		{
			CoroutineV2.Single(updateUI()).Start();
		}
	}
}
