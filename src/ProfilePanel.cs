/*
 * Shows a player's profile in a Unity panel with three tab pages: profile details, slot win
 * records and per-slot achievements. A static ShowUI overload either takes a ready ProfileData or
 * first downloads one by account id. The panel then receives the data in ImplementReadyShow and
 * fills the profile tab. Clicking the second or third tab starts a coroutine that requests data
 * from the server. That coroutine rebuilds a list collection, and the scroll lists read rows back
 * by index through SetListContent and SetAchievementListContent. Every refresh method reads the
 * shared _data field. Whether the profile is the viewer's own decides which controls are editable,
 * whether flag changes are sent and whether VIP events apply. Callbacks registered in
 * ImplementAwake are removed in ImplementDestroy.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;

using Common;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Operation;
using Common.Resource;
using Common.Settings;

using Engine;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.Message;
using Engine.Net;
using Engine.Utility;


using Cyrevio.UI;


public class ProfilePanel : UIPanel {

    /// <summary>
    /// Orders achievement rows by ascending sortId. The summary row gets 0 and the row for the
    /// current slot gets 1, so both rank ahead of rows with larger ids. List.Sort is not stable, so
    /// rows with equal sortId may change their relative order.
    /// </summary>
    public class sortId : IComparer<SlotAchievementListData> {
		public int Compare(SlotAchievementListData x, SlotAchievementListData y) {
			return x.sortId.CompareTo(y.sortId);
		}
	}

    #region Input Data

    /// <summary>
    /// Shown only when the profile belongs to a guest. MemberObjs is the opposite set, and
    /// UpdateProfilePage toggles both groups.
    /// </summary>
    [Comment("體驗顯示",   CommentType.Info)] public GameObject[] GuestObjs;
    [Comment("會員顯示",   CommentType.Info)] public GameObject[] MemberObjs;
    [Comment("UserID(Aid)",  CommentType.Info)] public Text         UIUserID;
    [Comment("FB好友頭像",  CommentType.Info)] public RawImage     UIFBHead;
    [Comment("暱稱",         CommentType.Info)] public Text         UINickname;
    [Comment("改名子的按鈕",  CommentType.Info)] public GameObject   RenameBtn;
    [Comment("錢幣Icon",     CommentType.Info)] public Image        UIMoneyIcon;
    [Comment("錢幣",         CommentType.Info)] public Text         UIMoneyNum;
    [Comment("等級",         CommentType.Info)] public Text         UILevel;
    [Comment("等級經驗值(%)", CommentType.Info)] public Text         UILevelExpPercent;
    [Comment("等級經驗值條",  CommentType.Info)] public Image        UILevelExpBar;
    [Comment("VIP Icon",     CommentType.Info)] public Image        UIVipIcon;
    [Comment("BtnVip",     CommentType.Info)] public GameObject     BtnVip;
    [Comment("BtnPen",  CommentType.Info)] public GameObject     BtnPen;
    [Comment("BtnFlag",     CommentType.Info)] public Button      BtnFlag;
    [Comment("國旗 Icon",     CommentType.Info)] public FlagStruct UIFlag;
    [Comment("總獎杯次數",     CommentType.Info)] public Text         TrophyTotalCountTxt;
    /// <summary>
    /// Template that ImplementAwake clones five times under ContentSlotInfo to build _slotInfoObjs.
    /// </summary>
    [Comment("SlotInfo物件資源",   CommentType.Info)] public GameObject   SourceSlotInfo;
    [Comment("SlotInfo物件位置",   CommentType.Info)] public GameObject   ContentSlotInfo;
    /// <summary>
    /// Indices 0 to 3 receive UltraWinTimes, TrophyCount, TotalWin and HighestScore of the selected
    /// slot record, so at least four texts are required.
    /// </summary>
    [Comment("機台各紀錄分數",        CommentType.Info)] public Text[] SlotScoreTxt;
    [Comment("尚無機台記錄文字", CommentType.Info)] public GameObject NoRecordTxt;
    [Comment("月卡群組",     CommentType.Info)] public GameObject   MonthCard;
    [Comment("金卡剩餘天數",  CommentType.Info)] public Text         GoldCardDayTxt;
    [Comment("銀卡剩餘天數",  CommentType.Info)] public Text         SliverCardDayTxt;
    [Comment("綁定手機物件",  CommentType.Info)] public GameObject   BindPhone;
    [Comment("綁定FB物件",  CommentType.Info)] public GameObject      BindFB;


    /// <summary>
    /// Expected to hold three buttons. OnClick_ChangeType reads the tab number from each button's
    /// name.
    /// </summary>
    [Comment("TAB選單",     CommentType.Info)] public TabButton[] TabButtons;
    /// <summary>
    /// Index 0 is the profile page, 1 the win record page and 2 the achievement page. Each refresh
    /// method activates exactly one of them.
    /// </summary>
    [Comment("TAB PAGE",    CommentType.Info)] public GameObject[] TabPages;
    [Comment("LSIT選單",       CommentType.Info)] public ScrollRectV2 Lists;
    [Comment("NO DATA TX", CommentType.Info)] public Text         UINoDataTx;
    [Comment("Tip", CommentType.Info)] public GameObject UITip;

    [Comment("成就FB好友頭像",     CommentType.Info)] public RawImage UIAchievementFBHead;
	[Comment("成就暱稱",            CommentType.Info)] public Text     UIAchievementNickname;
	[Comment("成就等級",            CommentType.Info)] public Text     UIAchievementLevel;
	[Comment("成就等級經驗值條",     CommentType.Info)] public Image    UIAchievementLevelExpBar;
	[Comment("成就VIP Icon",        CommentType.Info)] public Image    UIAchievementVipIcon;
	[Comment("成就徽章數",          CommentType.Info)] public Text     UIAchievementBadgeNum;
	[Comment("成就LSIT選單",        CommentType.Info)] public ScrollRectV2 AchievementLists;
	[Comment("成就Tip",            CommentType.Info)] public GameObject AchievementTip;
    [Comment("選國別的箭頭",        CommentType.Info)] public GameObject CountryArrow;
    [Comment("改名的筆",    CommentType.Info)] public GameObject      NamePen;
    [Comment("改名的筆物件",    CommentType.Info)] public GameObject      NamePenObj;
    [Comment("改名的筆數字",    CommentType.Info)] public Text NamePenNum;
    [Comment("改名的漂浮物件",    CommentType.Info)] public GameObject NameInfoObj;
    [Comment("改名的文字",    CommentType.Info)] public Text NameInfoText;
    #endregion


    /// <summary>
    /// Copy of _data.IsSelf, read by UpdateAchievementPic.
    /// </summary>
    private bool bSelf;
    private ProfileData _data;
    /// <summary>
    /// The request sends this value minus one, and UpdateList multiplies that by three as a
    /// settings offset. With the default 3, the request type is 2 and the offset is 6.
    /// </summary>
    private int _winRecordType = 3;
    private List<SlotWinRecordListData> _allListData {
		get; set;
	}
	private List<SlotAchievementListData> _allAchievementListData {
		get; set;
	}
    /// <summary>
    /// Five entries, created in ImplementAwake. Each entry's Index matches the position of the
    /// SlotRecords element it displays.
    /// </summary>
    private List<ProfileSlotInfoObj> _slotInfoObjs = new List<ProfileSlotInfoObj>();

    /// <summary>
    /// The tab currently shown. OnClick_ChangeType compares against it to ignore repeated clicks.
    /// </summary>
    private TabButton _nowTab {
        get; set;
    }

    #region Implement 必須實作的流程
    /// <summary>
    /// Runs once per panel instance, so the five slot info objects and the four event callbacks
    /// persist across shows. Assigning Index lets a clicked object report its position back through
    /// OnResultMessage_ProfileSlotInfoObj.
    /// </summary>
    protected override void ImplementAwake() {
        base.ImplementAwake();

        for (int i = 0; i < 5; i++)
        {
            var slotInfoObj = ContentSlotInfo.ExAddChild(SourceSlotInfo, null).GetComponent<ProfileSlotInfoObj>();
            _slotInfoObjs.Add(slotInfoObj);
            slotInfoObj.Index = i;
        }
        CSResource.Event.AddCallback(ResourceItemType.VipPoint, UpdateVipPoint);
        LoginData.Event.AddCallback(UpdateLoginData.UpdateAchievement, UpdateAchievement);
        LoginData.Event.AddCallback(UpdateLoginData.PhoneRegister, UpdateMonthCard);
        LoginData.Event.AddCallback(UpdateLoginData.FBRegister, UpdateMonthCard);
    }

    /// <summary>
    /// showData[0] must be a ProfileData. _data is set first because UpdateProfilePage and every
    /// later handler read it. Both list collections are recreated for each show. The panel starts
    /// on the first tab, and the win record tab is hidden when viewing another player.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData = null) {
        _data = (ProfileData)showData[0];
	    _allListData        = new List<SlotWinRecordListData>();
        _allAchievementListData       = new List<SlotAchievementListData>();

        _nowTab = TabButtons[0];
        bSelf = _data.IsSelf;

        CountryArrow.SetActive(_data.IsSelf);
        NamePen.SetActive(_data.IsSelf);

        TabButtons[0].IsOn = true;
        TabButtons[1].IsOn = false;
        TabButtons[1].gameObject.SetActive(_data.IsSelf);
        TabButtons[2].IsOn = false;

        UpdateProfilePage();
        UpdateAchievementPic();

		yield break;
    }

    /// <summary>
    /// Removes exactly the four callbacks added in ImplementAwake, so the events stop calling into
    /// a destroyed panel.
    /// </summary>
    protected override void ImplementDestroy() {
        base.ImplementDestroy();

        CSResource.Event.RemoveCallback(ResourceItemType.VipPoint, UpdateVipPoint);
        LoginData.Event.RemoveCallback(UpdateLoginData.UpdateAchievement, UpdateAchievement);
        LoginData.Event.RemoveCallback(UpdateLoginData.PhoneRegister, UpdateMonthCard);
        LoginData.Event.RemoveCallback(UpdateLoginData.FBRegister, UpdateMonthCard);
    }
    #endregion

    #region 成就列表
    /// <summary>
    /// Stops coroutines and scroll inertia still running on the list before starting a new fetch
    /// for the win record tab.
    /// </summary>
    private void UpdateWinRecord() {
		Lists.StopAllCoroutines();
		Lists.StopMovement();
		CoroutineV2.Single(GetListData()).Start();
	}

	/// <summary>
	/// Sends a win record request of type _winRecordType - 1. On success, _allListData is rebuilt
	/// with one entry per returned element, each given its index, the record type and string id
	/// 27131. The list is then refreshed and page 1 is shown. On failure, only the network error
	/// message appears, and both the list and the visible page stay as they were.
	/// </summary>
	IEnumerator GetListData() {
		CasinoRequest request  = new SlotWinRecordRequest(_winRecordType - 1, 0);

		yield return NetManager.SendAsync(request);

		CasinoResponse result  = request.Result;

		if (result.IsValid) {
			_allListData.Clear();
			for (int i = 0; i < result.Data.Count; i++)
			{
				var data = new SlotWinRecordListData(i, result.Data[i], _winRecordType, 27131);
				_allListData.Add(data);
			}
			UpdateList();
			TabPages[1].SetActive(true);
			TabPages[0].SetActive(false);
			TabPages[2].SetActive(false);
		}
		else {
			CSMessage.NetError(request.Method, result.Status);
		}

		yield break;
	}

	/// <summary>
	/// Sets the scroll list's item count and shows the no-data text only when the list is empty.
	/// For an empty list, the text depends on the current slot type: PLEBEIAN uses one fixed value,
	/// HIGH_ROLLER looks up a money limit, and any other type clears the text.
	/// </summary>
	private void UpdateList() {
		int dataCount = _allListData.Count;
		Lists.itemCount = dataCount;
		UINoDataTx.gameObject.SetActive(dataCount == 0);
		if (dataCount == 0)
		{
			int index = (_winRecordType - 1) * 3;
			switch (GameDatasManager.Get<SlotData>().SlotType)
			{
				case SlotType.PLEBEIAN: 
					// The fixed setting is truncated to an int before being formatted into string
					// 27137.
					var key = ((int)CSSettingsV3.Fixed[13313].Value).ToString();
					UINoDataTx.text = string.Format(CSSettingsV3.String.Get(27137), key);
					break;
                case SlotType.HIGH_ROLLER:
					// The settings key is 13301 plus the slot type's integer value plus index.
					// With _winRecordType 3, index is 6, so the key is 13307 plus the enum value.
					var moneyLimit = ((int)CSSettingsV3.Fixed[13301 + (int)GameDatasManager.Get<SlotData>().SlotType + index].Value).ExFormatNumberWithComma();
					UINoDataTx.text = string.Format(CSSettingsV3.String.Get(27129), moneyLimit);
					break;
				default:
					UINoDataTx.text = string.Empty;
					break;
			}
		}
	}

	/// <summary>
	/// Called by the scroll list for each cell it fills. An empty list hides the cell. Otherwise
	/// index must be below _allListData.Count.
	/// </summary>
	public void SetListContent(int index, GameObject go) {
		if (_allListData.Count == 0) {
			go.SetActive(false);
			return;
		}

		go.SetActive(true);
		SlotWinRecordListObj pc = go.GetComponent<SlotWinRecordListObj>();
		SlotWinRecordListData data = _allListData[index];
		pc.SetData(_winRecordType, data);
	}
	#endregion

	#region 個人資料
	/// <summary>
	/// Fills the profile tab from _data. Ownership here is decided by comparing Aid with the
	/// logged-in user's Aid, not by IsSelf. Another player's profile shows the month card and hides
	/// binding and rename controls. For the viewer's own profile, binding buttons replace the month
	/// card until phone or Facebook registration exists. Rename controls appear when a free rename
	/// or at least one rename card is available.
	/// </summary>
	private void UpdateProfilePage() {
        MainControl.Instance.MainSourceManager.ResourceItemIcon.SetMoney(UIMoneyIcon, false);

        GuestObjs.ForEach(x => x.SetActive(_data.IsGuest));
        MemberObjs.ForEach(x => x.SetActive(!_data.IsGuest));

        UIUserID.text = _data.Aid.ToString();
        UINickname.text = _data.Nickname;
        UIMoneyNum.text = _data.Money.ExFormatNumberWithComma();
        TrophyTotalCountTxt.text = _data.TrophyTotalCount.ToString();
        // Other players' card day counts are formatted with "--" in place of a number.
        GoldCardDayTxt.text = _data.IsSelf ? string.Format(CSSettingsV3.String.Get(321), _data.GoldCardDay.ToString()) : string.Format(CSSettingsV3.String.Get(321), "--");
        SliverCardDayTxt.text = _data.IsSelf ? string.Format(CSSettingsV3.String.Get(321), _data.SliverCardDay.ToString()) : string.Format(CSSettingsV3.String.Get(321), "--");
        if (_data.Aid != GameDatasManager.Get<UserData>().Aid)
        {
            MonthCard.SetActive(true);
            BindFB.SetActive(false);
            BindPhone.SetActive(false);

            NameInfoObj.SetActive(false);
            NamePen.SetActive(false);
            RenameBtn.SetActive(false);
        }
        else
        {
            if (GameDatasManager.Get<LoginData>().IsPhoneNumberRegister || GameDatasManager.Get<LoginData>().IsFBRegister)
            {
                MonthCard.SetActive(true);
                BindFB.SetActive(false);
                BindPhone.SetActive(false);
            }
            else
            {
                MonthCard.SetActive(false);
                BindPhone.SetActive(true);
                BindFB.SetActive(true);
            }

            // With no free rename and zero rename cards, every rename control is hidden.
            if (_data.bFreeChangeName == false && _data.ChangeNameCardNum == 0)
            {
                NameInfoObj.SetActive(false);
                NamePen.SetActive(false);
                RenameBtn.SetActive(false);
            }
            else
            {
                NameInfoObj.SetActive(true);
                NamePen.SetActive(true);
                RenameBtn.SetActive(true);
                NamePenNum.text = _data.ChangeNameCardNum.ToString();

                // A free rename hides the card counter and shows string 326 formatted with the
                // comma-formatted Fixed[1021] value. Otherwise string 327 is shown with the
                // counter.
                if (_data.bFreeChangeName == true)
                {
                    NamePenObj.SetActive(false);
                    NameInfoText.text = string.Format(CSSettingsV3.String.Get(326), ((double)CSSettingsV3.Fixed[1021].Value).ExFormatNumberWithComma());
                }
                else
                {
                    NameInfoText.text = CSSettingsV3.String.Get(327);
                    NamePenObj.SetActive(true);
                }
            }
        }
        
        // A null or empty record array closes all five slot objects and sets every score text to
        // "0".
        if (_data.SlotRecords.ExIsNullOrEmpty())
        {
            NoRecordTxt.SetActive(true);
            _slotInfoObjs.ForEach(x => x.Close());
            for (int i = 0, iMax = SlotScoreTxt.Length; i < iMax; ++i)
            {
                SlotScoreTxt[i].text ="0";
            }
        }
        else
        {
            NoRecordTxt.SetActive(false);
            _slotInfoObjs.ForEach(x => x.Close());
            // Each record opens the slot object at the same index, so the record count must not
            // exceed the five objects built in ImplementAwake.
            for (int i = 0; i < _data.SlotRecords.Length; i++)
            {
                _slotInfoObjs[i].Open(_data.SlotRecords[i].SlotID);
            }
            // The first record starts selected, and its four values fill the score texts. The
            // other objects are deselected.
            _slotInfoObjs[0].Select(true);
            for (int i = 1, iMax = _slotInfoObjs.Count; i < iMax ; i++)
                _slotInfoObjs[i].Select(false);
            SlotScoreTxt[0].text = _data.SlotRecords[0].UltraWinTimes;
            SlotScoreTxt[1].text = _data.SlotRecords[0].TrophyCount;
            SlotScoreTxt[2].text = _data.SlotRecords[0].TotalWin;
            SlotScoreTxt[3].text = _data.SlotRecords[0].HighestScore;
        }

        UIFlag.Set(_data.Flag);

        int level = _data.Level;
        UILevel.text = level.ToString();
        if (CSSettingsV3.Level.LevelPlayer.IsExist(level + 1))
        {
            // Progress is Exp minus the current level's Exp, divided by GetExp(level, level + 1).
            // For example, a current-level Exp of 1000, player Exp of 1300 and GetExp of 600 give
            // 0.5, shown as "50%". The int cast truncates, so 0.999 shows "99%".
            float percent = (float)(_data.Exp - CSSettingsV3.Level.LevelPlayer[level].Exp) / (float)CSSettingsV3.Level.LevelPlayer.GetExp(level, level + 1);

            UILevelExpBar.fillAmount = percent;
            UILevelExpPercent.text = "{0}%".ExFormat((int)(percent * 100));
        }
        else
        {
            // With no next level defined, the bar is full and string 309 replaces the percentage.
            UILevelExpBar.fillAmount = 1f;
            UILevelExpPercent.text = CSSettingsV3.String.Get(309);
        }

        UpdateVipPoint(_data.VipLevel);

        BtnFlag.interactable = _data.IsSelf;

		UpdatePic();

		// The profile page becomes the only visible page. This also happens when returning from
		// another tab.
		TabPages[0].SetActive(true);
		TabPages[1].SetActive(false);
		TabPages[2].SetActive(false);
    }

    /// <summary>
    /// Event handler for phone and Facebook registration. It repeats the month card and binding
    /// toggles from UpdateProfilePage, so the binding buttons disappear once registration
    /// completes. The parameter is ignored.
    /// </summary>
    private void UpdateMonthCard(object[] prama = null)
    {
        if (_data.Aid != GameDatasManager.Get<UserData>().Aid)
        {
            MonthCard.SetActive(true);
            BindFB.SetActive(false);
            BindPhone.SetActive(false);
        }
        else
        {
            if (GameDatasManager.Get<LoginData>().IsPhoneNumberRegister || GameDatasManager.Get<LoginData>().IsFBRegister)
            {
                MonthCard.SetActive(true);
                BindFB.SetActive(false);
                BindPhone.SetActive(false);
            }
            else
            {
                MonthCard.SetActive(false);
                BindPhone.SetActive(true);
                BindFB.SetActive(true);
            }
        }
    }
    #endregion

    #region 成就闖關
    /// <summary>
    /// Same reset-then-fetch pattern as UpdateWinRecord, applied to the achievement list.
    /// </summary>
    private void UpdateAchievementPage() {
		AchievementLists.StopAllCoroutines();
		AchievementLists.StopMovement();
		CoroutineV2.Single(GetAchievementListData()).Start();
	}

	/// <summary>
	/// Requests achievements with 0 for the viewer's own profile, or with the profile's Aid
	/// otherwise. Both success and failure build one row per achievement setting plus one summary
	/// row, sort the rows, refresh the list and show page 2. On success the response fields fill
	/// the rows. On failure every row keeps zero values, and rows are not filtered by machine
	/// state.
	/// </summary>
	IEnumerator GetAchievementListData()
	{
		CasinoRequest request;
		if (_data.IsSelf)
		{
			request = new AchievementRequest(0);
		}
		else
		{
			request = new AchievementRequest(_data.Aid);
		}

		yield return NetManager.SendAsync(request);

		CasinoResponse result  = request.Result;

		if (result.IsValid)
		{
			_allAchievementListData.Clear();

			UIAchievementNickname.text = _data.Nickname;

			// When the "c" entry tests true, its value becomes the badge count; otherwise the
			// count shows "0".
			if (result.Data["c"])
			{
				UIAchievementBadgeNum.text = result.Data["c"];
			}
			else
			{
				UIAchievementBadgeNum.text = "0";
			}

			int level = _data.Level;
			UIAchievementLevel.text = level.ToString();
			if (CSSettingsV3.Level.LevelPlayer.IsExist(level + 1))
			{
				// This bar divides total Exp by the next level's Exp, unlike the profile tab's
				// difference-based formula. Exp 1300 with a next-level Exp of 1600 gives 0.8125.
				float percent = (float)_data.Exp / (float)CSSettingsV3.Level.LevelPlayer[level + 1].Exp;

				UIAchievementLevelExpBar.fillAmount = percent;
			}
			else
			{
				UIAchievementLevelExpBar.fillAmount = 1f;
			}

			MainControl.Instance.MainSourceManager.Vip.Set(UIAchievementVipIcon, _data.VipLevel, false);

			if (_data.FBID != string.Empty && UIAchievementFBHead != null)
			{
				// The callback applies the texture only if _data.FBID still equals the requested
				// id, so a late reply for an earlier profile is discarded.
				FacebookManager.GetUserPicture(_data.FBID, UIAchievementFBHead, 150, 150, (fbid, img, texture) => {
					if (_data.FBID == fbid && img != null)
					{
						img.texture = texture;
						img.enabled = true;
						img.gameObject.SetActive(true);
					}
				});
			}
			else
			{
				UIAchievementFBHead.gameObject.SetActive(false);
			}

			// Skips settings entries whose slot has no machine data or whose machine is in the
			// ComingSoon state.
			foreach (var row in CSSettingsV3.Achievement.List)
			{
				var data = new SlotAchievementListData();
                if (GameDatasManager.Get<SlotData>().GetSlotMachine(row.Id) == null)
                    continue;
                else
                {
                    if (GameDatasManager.Get<SlotData>().GetSlotMachine(row.Id).State == SlotMachineData.StateType.ComingSoon)
                        continue;
				}

				
				data.slotId = row.Id;
                // The sort key comes from the slot settings. The slot the player is currently in
                // is forced to 1 so it sorts directly after the summary row.
                data.sortId = CSSettingsV3.Slotset[data.slotId].SlotId;
				data.bTop = false;

                if (GameDatasManager.Get<SlotData>().SlotID == data.slotId)
                    data.sortId = 1;

				data.highScore = 0d;
				data.bHighScoreNew = false;
				// Both arrays have five flags. An achievement id's flag sits at that id's index in
				// row.List.
				data.achievementsGet = new bool[5];
				data.achievementsNew = new bool[5];

				if (result.Data["l"][data.slotId] != null)
				{
					var j = result.Data["l"][data.slotId];

					// Within a slot's entry, "0" holds the high score and element 1 holds the list
					// of earned achievement ids.
					data.highScore = j["0"];

					if (result.Data["l"][data.slotId]["1"] != null)
					{
						for (int k = 0; k < j[1].Count; k++)
						{
							// Only ids listed for this slot in the settings count. With row.List
							// [101, 102, 103] and a received id 103, achievementsGet[2] becomes
							// true.
							if (row.List.ConvertTo<List<int>>().Contains((int)j[1][k]))
							{
								int sourceInt = (int)j[1][k];
								data.achievementsGet[row.List.ConvertTo<List<int>>().FindIndex(x => x == sourceInt)] = true;
							}
						}
					}

					// In the "n" section, a zero entry marks the slot's high score as new. A
					// nonzero entry marks the matching achievement as new at its row.List
					// position.
					if (result.Data["n"] != null && result.Data["n"]["l"] != null && result.Data["n"]["l"][data.slotId] != null)
					{
						j = result.Data["n"]["l"][data.slotId];

						for (int k = 0; k < j.Count; k++)
						{
							if ((int)j[k] != 0)
							{
								if (row.List.ConvertTo<List<int>>().Contains((int)j[k]))
								{
									int sourceInt = (int)j[k];
									data.achievementsNew[row.List.ConvertTo<List<int>>().FindIndex(x => x == sourceInt)] = true;
								}
							}
							else
							{
								data.bHighScoreNew = true;
							}
						}
					}
				}

				_allAchievementListData.Add(data);
			}

			// The summary row has bTop set and sortId 0. From "hs", element "1" is the slot id,
			// "0" the slot type and "2" the score. The row is flagged new when "n" contains "hs".
			var top = new SlotAchievementListData();
			top.bTop = true;
			top.sortId = 0;

			if (result.Data["hs"] != null)
			{
				top.slotId = result.Data["hs"]["1"];
				top.slotType = result.Data["hs"]["0"];
				top.highScore = result.Data["hs"]["2"];
				top.bHighScoreNew = result.Data["n"] != null && result.Data["n"]["hs"] != null;
			}
			else
			{
				top.slotId = 0;
				top.slotType = 0;
				top.highScore = 0d;
				top.bHighScoreNew = false;
			}

			// The jackpot fields follow the same layout, read from "jp" and from "n"["jp"].
			if (result.Data["jp"] != null)
			{
				top.JPSlotId = result.Data["jp"]["1"];
				top.JPSlotType = result.Data["jp"]["0"];
				top.JPHighScore = result.Data["jp"]["2"];
				top.bJPHighScoreNew = result.Data["n"] != null && result.Data["n"]["jp"] != null;
			}
			else
			{
				top.JPSlotId = 0;
				top.JPSlotType = 0;
				top.JPHighScore = 0d;
				top.bJPHighScoreNew = false;
			}

			_allAchievementListData.Add(top);

			_allAchievementListData.Sort(new sortId());

			UpdateAchievementList();
			// Scrolls back to the first item after rebuilding, so the summary row is visible.
			AchievementLists.ScrollToItem(0, false);

			TabPages[0].SetActive(false);
			TabPages[1].SetActive(false);
			TabPages[2].SetActive(true);

			// Viewing one's own achievements clears the pending flag, so the tip hides the next
			// time UpdateAchievementPic runs.
			if (_data.IsSelf)
			{
				GameDatasManager.Get<LoginData>().bAchievement = false;
			}
		}
		else
		{
			CSMessage.NetError(request.Method, result.Status);

			_allAchievementListData.Clear();

			UIAchievementNickname.text = _data.Nickname;
			UIAchievementBadgeNum.text = "0";

			int level = _data.Level;
			UIAchievementLevel.text = level.ToString();
			if (CSSettingsV3.Level.LevelPlayer.IsExist(level + 1))
			{
				float percent = (float)_data.Exp / (float)CSSettingsV3.Level.LevelPlayer[level + 1].Exp;

				UIAchievementLevelExpBar.fillAmount = percent;
			}
			else
			{
				UIAchievementLevelExpBar.fillAmount = 1f;
			}

			MainControl.Instance.MainSourceManager.Vip.Set(UIAchievementVipIcon, _data.VipLevel, false);

			if (_data.FBID != string.Empty && UIAchievementFBHead != null)
			{
				FacebookManager.GetUserPicture(_data.FBID, UIAchievementFBHead, 150, 150, (fbid, img, texture) => {
					if (_data.FBID == fbid && img != null)
					{
						img.texture = texture;
						img.enabled = true;
						img.gameObject.SetActive(true);
					}
				});
			}
			else
			{
				UIAchievementFBHead.gameObject.SetActive(false);
			}

			foreach (var j in CSSettingsV3.Achievement.List)
			{
				var data = new SlotAchievementListData();

				data.slotId = j.Id;
                data.sortId = CSSettingsV3.Slotset[data.slotId].SlotId;
                data.bTop = false;

                if (GameDatasManager.Get<SlotData>().SlotID == data.slotId)
                    data.sortId = 1;

				data.highScore = 0d;
				data.bHighScoreNew = false;
				data.achievementsGet = new bool[5];
				data.achievementsNew = new bool[5];

				_allAchievementListData.Add(data);
			}

			var top = new SlotAchievementListData();
			top.bTop = true;
			top.sortId = 0;

			top.slotId = 0;
			top.slotType = 0;
			top.highScore = 0d;
			top.bHighScoreNew = false;

			top.JPSlotId = 0;
			top.JPSlotType = 0;
			top.JPHighScore = 0d;
			top.bJPHighScoreNew = false;

			_allAchievementListData.Add(top);

			_allAchievementListData.Sort(new sortId());

			UpdateAchievementList();
			AchievementLists.ScrollToItem(0, false);

			TabPages[0].SetActive(false);
			TabPages[1].SetActive(false);
			TabPages[2].SetActive(true);

			if (_data.IsSelf)
			{
				GameDatasManager.Get<LoginData>().bAchievement = false;
			}
		}

		yield break;
	}

	/// <summary>
	/// Shares UINoDataTx with the win record list. Because the summary row is always added, the
	/// count here is at least one after a fetch.
	/// </summary>
	private void UpdateAchievementList() {
		int dataCount = _allAchievementListData.Count;
		AchievementLists.itemCount = dataCount;
		UINoDataTx.gameObject.SetActive(dataCount == 0);
	}

	/// <summary>
	/// Called by the achievement scroll list for each cell. index must be below
	/// _allAchievementListData.Count.
	/// </summary>
	public void SetAchievementListContent(int index, GameObject go) {
		if (_allAchievementListData.Count == 0) {
			go.SetActive(false);
			return;
		}

		go.SetActive(true);
		AchievementListObj pc = go.GetComponent<AchievementListObj>();
		SlotAchievementListData data = _allAchievementListData[index];
		pc.SetData(data);
	}
	#endregion

	#region 成就 Tip
	/// <summary>
	/// The tip shows only on the viewer's own profile while LoginData reports pending achievements.
	/// </summary>
	private void UpdateAchievementPic() {
		bool hasAchievement = GameDatasManager.Get<LoginData>().bAchievement;
		AchievementTip.SetActive(hasAchievement && bSelf);
	}

    /// <summary>
    /// Event handler for achievement updates. The parameter is ignored.
    /// </summary>
    public void UpdateAchievement(object[] param = null)
    {
        UpdateAchievementPic();
    }
    #endregion

    #region 等級 vip
    private void UpdateVipPoint(int vipLevel)
    {
        MainControl.Instance.MainSourceManager.Vip.Set(UIVipIcon, vipLevel, false);
    }

    /// <summary>
    /// VIP point event handler. It updates the icon only for the viewer's own profile, and param[0]
    /// must be the new VIP level as an int.
    /// </summary>
    private void UpdateVipPoint(object[] param = null)
    {
        if (_data.IsSelf)
            UpdateVipPoint((int)param[0]);
    }

    #endregion

    /// <summary>
    /// Closes the panel. For the viewer's own profile, full members then get the lobby announcement
    /// for leaving the profile. Otherwise, if LoginData asks for the bind-phone notification, phone
    /// registration starts.
    /// </summary>
    private void CloseThenOpenOther() {
		Close();

		if (_data.IsSelf) {
            if (GameDatasManager.Get<LoginData>().IsFullMember)
            {
                CoroutineV2.Single(LobbyAnnouncementPanel.ShowUI(MainControl.NowCanvas, LobbyAnnouncementPanel.PanelType.Type_2, Common.Net.Announcement_DataRequest.Type.LeaveProfilePanel)
                    ).Start();
            }
            else if(GameDatasManager.Get<LoginData>().IsShowBindPhoneNotification)
            {
                new RegisterPhone(RegisterPhone.Type.Normal).Run();
            }
		}
	}

    public void OnClick_Tip()
    {
        // The tip is anchored at UITip's position, raised by half of its RectTransform height.
        var pos = new Vector3(UITip.transform.position.x, UITip.transform.position.y + UITip.GetComponent<RectTransform>().sizeDelta.y / 2);
        string tip = string.Empty;
        // Only PLEBEIAN and HIGH_ROLLER set text. Any other slot type passes an empty string to
        // ShowTip. The HIGH_ROLLER settings key is 13307 plus the enum's integer value.
        switch (GameDatasManager.Get<SlotData>().SlotType)
        {
            case SlotType.PLEBEIAN:
                tip = string.Format(CSSettingsV3.String.Get(27135), CSSettingsV3.Fixed[13311].Value, (int)CSSettingsV3.Fixed[13313].Value);
                break;
            case SlotType.HIGH_ROLLER:
                tip = string.Format(CSSettingsV3.String.Get(27130), CSSettingsV3.Fixed[13311].Value, ((int)CSSettingsV3.Fixed[13307 + (int)GameDatasManager.Get<SlotData>().SlotType].Value).ExFormatNumberWithComma());
                break;
        }
        SlotCommonData.ShowTip(tip, pos);
    }

    public void OnClick_VipInfo()
    {
        Close();
        VIPExclusiveBenefitPanel.ShowUI(MainControl.NowCanvas);
    }

    #region OnClick 按鈕互動方式
    /// <summary>
    /// 選項更換
    /// </summary>
    /// <param name="button"></param>
    public void OnClick_ChangeType(TabButton button) {
		// Clicking the active tab does nothing, which avoids refetching data.
		if (_nowTab == button)
			return;

		_nowTab = button;

		// The tab number is the button's name with "Button" removed, so "Button3" yields 3 and
		// opens achievements. Convert.ToInt16 throws if the remainder is not a number.
		var nowTabName = Convert.ToInt16(_nowTab.name.Replace("Button", string.Empty));
		if (nowTabName == 1) {
			UpdateProfilePage();
        }
		else if (nowTabName == 2) {
            UpdateWinRecord();
		}
		else if (nowTabName == 3) {
            UpdateAchievementPage();

        }
	}

	/// <summary>
	/// Closing goes through CloseThenOpenOther so follow-up prompts can run.
	/// </summary>
	public void OnClick_Cancel() {
		CloseThenOpenOther();
	}

	/// <summary>
	/// Opens the rename panel with the displayed nickname and the free-rename flag. The callback
	/// given to it closes this panel.
	/// </summary>
	public void OnClick_Rename() {
        CoroutineV2.Single(RenamePanel.ShowUI(MainControl.NowCanvas, UINickname.text, () =>
        {
            Close();
        }, _data.bFreeChangeName)).Start();
	}

	/// <summary>
	/// Opens the flag picker under this panel at a fixed offset, starting from the currently
	/// displayed country.
	/// </summary>
	public void OnClick_SelectFlag() {
		ProfileSelectFlagObj.Create(this.gameObject, UIFlag.CurrentCountry, new Vector2(-118f, -130f));
	}

	public void OnClick_MonthCard(int id) {
		PaymentPanel.ShowMonthCardUI(MainControl.NowCanvas, id);
	}

	public void OnClick_FbRegister()
	{
		new RegisterFacebook().Run();
	}

	public void OnClick_PhoneRegister()
	{
		NetManager.Send(new Common.Net.Ftue_SetRequest(Common.Net.Ftue_SetRequest.FtueType.SettingPhoneRegisterBtn));
		new RegisterPhone(RegisterPhone.Type.Normal).Run();
	}
    #endregion

    #region OnResultMessage 接收必須要使用訊息交換的參數
    /// <summary>
    /// param[0] is the chosen CountryType and is shown immediately. Only on the viewer's own
    /// profile, and only if the choice differs from _data.Flag, a yes/no dialog appears whose
    /// callback starts OnSendFlag.
    /// </summary>
    public void OnResultMessage_SelectFlag(object[] param) {
		UIFlag.Set((CountryType)param[0]);

		if (_data.IsSelf && IsChangeFlag) {
			MessageManager.AddMessage(
				MessageNormalData.CreateYesNo(
					CSSettingsV3.String.Get(351),
					(x) => { CoroutineV2.Parallel(new[] { OnSendFlag() }).Start(); }
				)
			);
		}
	}

    /// <summary>
    /// param[0] is the clicked slot object's index. That object is selected and the others
    /// deselected, and the score texts show the matching record. The index must therefore be within
    /// SlotRecords.
    /// </summary>
    public void OnResultMessage_ProfileSlotInfoObj(object[] param)
    {
        var index = (int)param[0];
        for (int i = 0, iMax = _slotInfoObjs.Count; i < iMax; ++i)
        {
            if (i == index)
            {
                _slotInfoObjs[i].Select(true);
                SlotScoreTxt[0].text = _data.SlotRecords[i].UltraWinTimes;
                SlotScoreTxt[1].text = _data.SlotRecords[i].TrophyCount;
                SlotScoreTxt[2].text = _data.SlotRecords[i].TotalWin;
                SlotScoreTxt[3].text = _data.SlotRecords[i].HighestScore;
            }
            else
                _slotInfoObjs[i].Select(false);
        }
    }
    #endregion

    /// <summary>
    /// Constant false.
    /// </summary>
    private bool IsChangeMessage {
        get {
            return false;
        }
    }

    /// <summary>
    /// Compares the displayed nickname with the one in _data.
    /// </summary>
    private bool IsChangeNickname {
        get {
            return !UINickname.text.Equals(_data.Nickname);
        }
    }

    private bool IsChangeFlag {
        get {
            return !(UIFlag.CurrentCountry == _data.Flag);
        }
    }

    #region 送資料給 Server
    /// <summary>
    /// Returns an EmptyRoutine without sending anything.
    /// </summary>
    private IEnumerator OnSendMessage() {
		return new EmptyRoutine();
	}

	private IEnumerator OnSendNickName() {
		if (IsChangeNickname) {
			return InfoInputPanel.SendNickName(UINickname.text, this.gameObject);
		} else {
			return new EmptyRoutine();
		}
	}

	/// <summary>
	/// Sends the displayed flag only when it differs from _data.Flag. Otherwise it returns
	/// EmptyRoutine, so callers can run the result either way.
	/// </summary>
	private IEnumerator OnSendFlag() {
		if (IsChangeFlag) {
			return InfoInputPanel.SendFlag(UIFlag.CurrentCountry);
		} else {
			return new EmptyRoutine();
		}
    }
    #endregion

    #region define method
    /// <summary>
    /// 打開 ProfilePanel
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="data"></param>
    public static Coroutine ShowUI(GameObject parent, ProfileData data)
    {
        // Marks the UI request with IsRecovery and starts CreateThenShow. The returned Coroutine
        // lets callers yield until the panel has been shown.
        var request = new UIRequest_ProfilePanel(data);
        request.IsRecovery = true;

        return CoroutineV2.Single(
            UIManager.Instance.CreateThenShow(parent, request)
            ).Start();
    }

    /// <summary>
    /// 自己打自己的 ID 的時候
    /// </summary>
    /// <param name="parent"></param>
    public static Coroutine ShowUI(GameObject parent) {
		// Opens the viewer's own profile by downloading it with their own Aid.
		return CoroutineV2.Single(ShowUI(parent, GameDatasManager.Get<UserData>().Aid)).Start();
	}

	/// <summary>
	/// 從查詢下載
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="aid"></param>
	public static IEnumerator ShowUI(GameObject parent, int aid, string fbid = "") {
		// Downloads profile data by aid. Another player's data is built together with fbid, while
		// the viewer's own uses the single-argument constructor. Status 11 shows message 359.
		// Every other failure ends without a message.
		var request = new Profile_InfoRequest(aid);
		yield return CasinoExtensions.SendAsync(request);

		CasinoResponse result = request.Result;

		if (result.IsValid) {
			ProfileData data;
			if (aid != GameDatasManager.Get<UserData>().Aid)
			{
				data = new ProfileData(result.Data, fbid);
			}
			else
			{
				data = new ProfileData(result.Data);
			}

            // Yielding the Coroutine returned by the data overload makes this routine wait until
            // the panel has been shown.
            yield return ShowUI(parent, data);
		}
		else {
			switch (result.Status) {
			default:
				{
                    yield break;
                }

			case 11:
				{
					MessageManager.AddMessage(
						MessageNormalData.CreateYes(
							CSSettingsV3.String.Get(359),
							null
						)
					);
					break;
				}
			}
		}
    }
    #endregion

    /// <summary>
    /// Loads the Facebook picture into the profile tab's head image. The callback ignores replies
    /// whose id no longer matches _data.FBID. An empty FBID hides the image.
    /// </summary>
    private void UpdatePic() {
		if (_data.FBID != string.Empty && UIFBHead != null) {
			FacebookManager.GetUserPicture(_data.FBID, UIFBHead, 150, 150, (fbid, img, texture) => {
				if (_data.FBID == fbid && img != null) {
					img.texture = texture;
					img.enabled = true;
					img.gameObject.SetActive(true);
				}
			});
		}
		else {
			UIFBHead.gameObject.SetActive(false);
		}
    }
}
