/*
 * Promotion member page. Open records a Ftue_SetRequest, reloads member data when PopularizeData
 * asks for it, shows the player's code and ad image, and rebuilds the member list and claim
 * button. The list is backed by _allMembers, the members matching UIInputNickname, and SetBox
 * fills each row from it by index. GetAllPoint claims bonus points, shows the items, then clears
 * and reloads the data before refreshing. The share handlers post the code through native share or
 * an FB share URL.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Resource;
using Common.Settings;
using EngineU5.NetManagerV2;
using Facebook.Unity;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Resource;
using Engine;
using Engine.Extensions;
using Engine.GameDatas;

public class PopularizeSystemPanel : FriendSubPanel
{
	[Comment("綁定FB或首儲內容", CommentType.Info)]
	public GameObject ContentFbOrMoney;

	[Comment("成員內容", CommentType.Info)]
	public GameObject ContentMember;

	[Comment("FB分享內容", CommentType.Info)]
	public GameObject ContentFBShare;

	[Comment("推廣碼", CommentType.Info)]
	public Text UICode;

	[Comment("輸入暱稱框", CommentType.Info)]
	public InputField UIInputNickname;

	[Comment("取得紅利點數鈕", CommentType.Info)]
	public Button BtnGetPoint;

	[Comment("成員選單", CommentType.Info)]
	public ScrollRectV2 List;

	[Comment("成員選單Bar", CommentType.Info)]
	public Scrollbar ListBar;

	[Comment("沒成員提示", CommentType.Info)]
	public Text UINoMember;

	[Comment("推廣AD", CommentType.Info)]
	public RawImage UIAd;

	[Comment("回饋提示字串", CommentType.Info)]
	public Text FeedbackText;

	private List<SinglePopularizeMemberData> _allMembers = new List<SinglePopularizeMemberData>();

	#region Override

	public override IEnumerator Open(object[] param = null)
	{
		ContentFbOrMoney.SetActive(false);
		ContentMember.SetActive(true);

		NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.Popularize));

		// 更新面板資料
		if (GameDatasManager.Get<PopularizeData>().IsUpdateMemberData)
		{
			DebugEx.LogWarning("更新成員資料");
			yield return CoroutineV2.Single(PopularizeData.GetMemberData()).Start();
		}
		UICode.text = GameDatasManager.Get<PopularizeData>().MyCode;
		// Cleared before UpdateList, so the list is built with an empty nickname rather than a
		// leftover search.
		UIInputNickname.text = string.Empty;

		UIAd.ExSetTextureFromBundle(LanguageMethod.GetImgPath("images/Other/Popularize/Popularize"));

		UpdateList();
		UpdateBtn();

		// The FB share content is shown only when LoginData.IsFBRegister is true.
		ContentFBShare.SetActive(GameDatasManager.Get<LoginData>().IsFBRegister);

		this.gameObject.SetActive(true);
	}

	#endregion

	#region Method

	public void SetBox(int index, GameObject go)
	{
		// index must be below the itemCount set in UpdateList, because it reads _allMembers
		// directly.
		go.GetComponent<PopularizeMemberListObj>().SetData(_allMembers[index]);
	}

	private void UpdateBtn(object[] param = null)
	{
		var data = GameDatasManager.Get<PopularizeData>();

		BtnGetPoint.interactable = data.IsHasPoint();
	}

	private void UpdateList(object[] param = null)
	{
		var data = GameDatasManager.Get<PopularizeData>();

		_allMembers = data.GetMemberByNickname(UIInputNickname.text);
		// With a count of zero, the list and bar are hidden and UINoMember is shown; otherwise the
		// view scrolls back to the first row.
		List.itemCount = _allMembers.Count;
		if (List.itemCount > 0)
		{
			List.gameObject.SetActive(true);
			ListBar.gameObject.SetActive(true);
			UINoMember.gameObject.SetActive(false);
			List.ScrollToItem(0);
		}
		else
		{
			List.gameObject.SetActive(false);
			ListBar.gameObject.SetActive(false);
			UINoMember.gameObject.SetActive(true);
		}
	}

	private void Search()
	{
		UpdateList();
	}

	private IEnumerator GetAllPoint()
	{
		var req = new Popularize_GetPointRequest();
		yield return CasinoExtensions.SendAsync(req);

		var tResult = req.Result;

		if (tResult.IsValid)
		{
			var items = ResourceManager.GetResoureItemsFromServer(tResult.Data);
			yield return CoroutineV2.Single(ObtainItemPanel.ShowUIWaiting(MainControl.NowCanvas, items, false)).Start();

			// Points are cleared and member data fetched again before UpdateList and UpdateBtn, so
			// both read the new state.
			GameDatasManager.Get<PopularizeData>().ClearAllPoint();
			yield return PopularizeData.GetMemberData();
			UpdateList();
			UpdateBtn();
		}
		else
		{
			// Only these two failure codes show a message; any other status ends without one.
			switch ((Server.API.ResultCode) tResult.Status)
			{
				case Server.API.ResultCode.PopularizeERRCODE1:
					CSMessage.NetError(CSSettingsV3.String.Get(CSString.Strings.PROTRIZEPOINTNULL));
					break;
				case Server.API.ResultCode.PopularizeERRCODE2:
					CSMessage.NetError(CSSettingsV3.String.Get(CSString.Strings.PROTRIZEPOINTMAX));
					break;
			}
		}

	}
	#endregion

	#region Event

	public void OnClick_BindPhone()
	{
		new RegisterPhone(RegisterPhone.Type.Normal).Run();
	}

	public void OnClick_FirstPurchase()
	{
		PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
	}

	public void OnClick_Search()
	{
		Search();
	}

	public void OnClick_GetAllPoint()
	{
		CoroutineV2.Single(GetAllPoint()).Start();
	}

	public void OnClick_Help()
	{
		PopularizeSystemHelp.ShowUI(MainControl.NowCanvas);
	}

	public void OnClick_Share()
	{
		// {0} is filled with MyCode and {1} with Config.StorePath.
		NativeShare.Share(string.Format("這是我的邀請碼:{0}\n歡迎加入:{1}", GameDatasManager.Get<PopularizeData>().MyCode, Config.StorePath));
	}

	public void OnClick_FBShare()
	{
		// Both paths end in FBShareRequest; when IsInitialized is false, it is started from
		// AfterFBInitial, which is handed to Init, instead of at once.
		if (!FB.IsInitialized)
			FB.Init(AfterFBInitial);
		else
			CoroutineV2.StartCoroutine(FBShareRequest());
	}

	private void AfterFBInitial()
	{
		CoroutineV2.StartCoroutine(FBShareRequest());
	}

	private IEnumerator FBShareRequest()
	{
		NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.ShareClick));

		var request = new FBShareRequest();

		var strURL = CSSettingsV3.FbShare.GetUrl(FacebookShareType.PROMO_CODE);
		var code = GameDatasManager.Get<PopularizeData>().MyCode;
		var bonus = NumberExtension.ExFormatNumberWithComma((int)CSSettingsV3.Fixed[11301].Value);
		// The enum names become the query keys, so bonus text B and code AB12 give a URL ending in
		// ?probonus=B&promo=AB12.
		strURL = strURL + "?" + FacebookShareInfoType.probonus + "=" + bonus + "&" + FacebookShareInfoType.promo + "=" + code;

		yield return CoroutineV2.StartCoroutine(request.Send(strURL));

		// Only CANCEL and ERROR are treated as failures and just logged; any other result counts
		// as success and sends the ShareSuccess step.
		if (request.SuccessResult == FBResultType.CANCEL)
		{
			DebugEx.Log("塗鴉牆取消");
		}
		else if (request.SuccessResult == FBResultType.ERROR)
		{
			DebugEx.Log("塗鴉牆erroe");
		}
		else
		{
			DebugEx.Log("塗鴉牆發佈成功 success!");
		
			NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.ShareSuccess));
		}
	}
	#endregion
}
