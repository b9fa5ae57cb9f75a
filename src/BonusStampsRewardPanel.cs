/*
 * Panel listing stamp collection rewards. Before showing, it writes the active book's total
 * reward, takes the first open book, and collects that book's collection IDs. The scroll list item
 * count is set from those IDs, and SetBox fills each item object through BonusStampsRewardObj.
 * Tabs switch which ContentAry entry is active, and ShowUI creates the panel through UIManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using System;
using Cyrevio.UI;
using Common.Settings;
using Engine.GameDatas;
using Common.Data;
using HeavyDutyInspector;

public class BonusStampsRewardPanel : UIPanel
{
	public enum StampsPanelType
	{
		/// <summary>
		/// Numbering starts at 1, so Book is 2 and Bonus is 3.
		/// </summary>
		Season = 1,
		Book,
		Bonus,
	}

	[Comment("蒐集冊選單", CommentType.Info)]
	public ScrollRectV2 List;
	[Comment("金額", CommentType.Info)]
	public Text MoneyTx;

	protected override void ImplementAwake()
	{
		base.ImplementAwake();
	}

	protected override IEnumerator ImplementReadyShow(object[] showData)
	{
		MoneyTx.text = countMoney().ExFormatNumberWithComma();
		//==============================================================
		// 取得集章表的ID
		//==============================================================

		_bookID = GameDatasManager.Get<BonusStampsData>().OpenBookList()[0];
		//==============================================================
		// 傳送獎勵資料
		//==============================================================
		for (int i = 0; i < CSSettingsV3.StampBook.GetStampCollectionList(_bookID).Count; i++)
		{
			// IDs are appended to the list. OnClick_Cancel is what empties it.
			_allStaCollData.Add((int)CSSettingsV3.StampBook.GetStampCollectionList(_bookID)[i]);
		}

		_tabIndex = 0;
		TabButtons[0].IsOn = true;
		// The item count must be set after the IDs are collected.
		List.itemCount = _allStaCollData.Count;
		OnClick_Tab(0);
		yield break;
	}

	protected override IEnumerator ImplementShow()
	{
		yield break;
	}

	[Comment("內容", CommentType.Info)]
	public GameObject[] ContentAry;
	[Comment("TAB選單", CommentType.Info)]
	public TabButton[] TabButtons;
	private int _tabIndex = 0;
	private int _bookID;
	private List<int> _allStaCollData = new List<int>();

	private void setUI()
	{
		for (int i = 0; i < ContentAry.Length; i++)
		{
			// Exactly the content at _tabIndex is active, and all others are hidden.
			ContentAry[i].SetActive(_tabIndex == i);
		}
	}

	private double countMoney()
	{
		return GameDatasManager.Get<BonusStampsData>().CountRewardMoney(CSSettingsV3.StampBook.GetStampBookReward(GameDatasManager.Get<BonusStampsData>().InActivityBookID()));
	}

	public void SetBox(int index, GameObject go)
	{
		// With no collected IDs the item object is left as it was. Otherwise index must be within
		// the list.
		if (_allStaCollData.Count > 0)
		{
			go.SetActive(true);
			go.GetComponent<BonusStampsRewardObj>().SetData(_allStaCollData[index]);
		}
	}

	public void OnClick_Cancel()
	{
		_allStaCollData.Clear();
		Close();
	}

	public void OnClick_Tab(int tabIdx = 0)
	{
		_tabIndex = tabIdx;
		setUI();
	}

	protected override void ImplementDestroy()
	{
		base.ImplementDestroy();
	}

	public static Coroutine ShowUI(GameObject parent)
	{
		UIRequest_StampsRewardPanel req = new UIRequest_StampsRewardPanel();
		// Wraps the create-then-show routine in CoroutineV2.Single and returns the started
		// coroutine.
		return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
	}
}
