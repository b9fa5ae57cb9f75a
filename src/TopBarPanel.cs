/*
 * Top information bar that switches between two layouts and keeps its VIP icon, Facebook head
 * picture and achievement marker current. Awake subscribes to VIP point resource updates and to
 * the login data achievement event, and Destroy removes the same callbacks. ReadyShow sets the
 * main money icon, applies the layout chosen by showData[0], then refreshes all shown data through
 * SetDatas. Member and guest object groups are shown according to whether the login is a full
 * member. Facebook pictures load asynchronously, with a check that drops results that no longer
 * apply.
 */
using System.Collections;
using Common.Data;
using Common.Net;
using Common.Resource;
using Common.Settings;

using Engine.Facebook;
using Engine.GameDatas;
using Engine.Utility;

using HeavyDutyInspector;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
//--------------------------------------------------------------------------------
/// <summary>
/// 上方資訊欄.
/// </summary>
//--------------------------------------------------------------------------------
public class TopBarPanel : TopBarPanel_Portrait
{

	//--------------------------------------------------------------------------------
    /// <summary>
    /// 體驗類
    /// </summary>
    //--------------------------------------------------------------------------------
	[Comment("體驗顯示", CommentType.Info)]
	public GameObject[] GuestObjs;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 正式會員顯示
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("會員顯示", CommentType.Info)]
    public GameObject[] MemberObjs;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// VipLevel
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("VIP Icon", CommentType.Info)]
    public Image UIVipIcon;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// UI Spum Achievement 的提示圖片
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("成就提示圖", CommentType.Info)]
    public GameObject UIAchievement;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// FB好友頭像
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("FB好友頭像", CommentType.Info)]
    public RawImage UIFBHead;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 賠率表
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("賠率表", CommentType.Info)]
    public GameObject PaytableContent;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 回到大廳
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("返回大廳", CommentType.Info)]
    public GameObject HomeContent;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 設定
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("設定(大廳)", CommentType.Info)]
    public GameObject LobbySettingContent;
    /// <summary>
    /// Shown only in the No_2 layout, while LobbySettingContent is shown only in No_1.
    /// </summary>
    [Comment("設定(遊戲)", CommentType.Info)]
    public GameObject GmaeSettingContent;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 事件
    /// </summary>
    //--------------------------------------------------------------------------------
    [Comment("事件", CommentType.Info)]
    public GameObject EventContent;


    /// <summary>
    /// 切换类型.
    /// </summary>
    //--------------------------------------------------------------------------------
    public enum TopBarType
    {
        /// <summary>
        /// Layout with the lobby settings and event content.
        /// </summary>
        No_1,
        /// <summary>
        /// Layout with the paytable, home and game settings content.
        /// </summary>
        No_2
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 產生APP的回調
    /// </summary>
    //--------------------------------------------------------------------------------
    private static System.Action<GameObject> cph;

	//--------------------------------------------------------------------------------
	// 私有方法.
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Awake.
	/// </summary>
	//--------------------------------------------------------------------------------
	protected override void ImplementAwake()
	{
        // Base setup runs first; the callbacks added here are removed in ImplementDestroy.
        base.ImplementAwake();

		// 資源更新事件.
		CSResource.Event.AddCallback(ResourceItemType.VipPoint, this.UpdateVipExp);

        // LoginData 指定欄位10
        LoginData.Event.AddCallback(UpdateLoginData.UpdateAchievement, UpdateAchievement);
	}
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 要顯示的會在這裡處理呀...
    /// </summary>
    /// <param name="showData">顯示內容.</param>
    //--------------------------------------------------------------------------------
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // 主金幣.
        MainControl.Instance.MainSourceManager.ResourceItemIcon.SetMoney(this.UIMoneyIcon, false);  
        
        // UI 類型變換
        TopBarPanel.TopBarType type = (TopBarType)showData[0];
        // showData[0] must be a TopBarType. The layout is applied before the data refresh, and
        // yield break ends the show step at once.
        this.Switch(type);
        this.SetDatas();     
        yield break;
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// ImplementDestroy.
    /// </summary>
    //--------------------------------------------------------------------------------
    protected override void ImplementDestroy()
	{
        // Removing the same delegates keeps the event sources from calling into a destroyed panel.
        base.ImplementDestroy();

		// 資源更新事件.
		CSResource.Event.RemoveCallback(ResourceItemType.VipPoint, this.UpdateVipExp);
        // LoginData 指定欄位10
        LoginData.Event.RemoveCallback(UpdateLoginData.UpdateAchievement, UpdateAchievement); //更新成就UI
	}
    /// <summary>
    /// 切換UI
    /// </summary>
    /// <param name="type"></param>
    //--------------------------------------------------------------------------------
    public void Switch(TopBarType type)
    {
        // Each object is on in exactly one layout: paytable, home and game settings belong to
        // No_2, and lobby settings and events belong to No_1.
        this.PaytableContent.SetActive(type == TopBarType.No_2);
        this.HomeContent.SetActive(type == TopBarType.No_2);
        this.LobbySettingContent.SetActive(type == TopBarType.No_1);
        this.GmaeSettingContent.SetActive(type == TopBarType.No_2);
        this.EventContent.SetActive(type == TopBarType.No_1);

        // 顯示與否
        bool IsMemberObj = GameDatasManager.Get<LoginData>().IsFullMember;

        // Member state is read when Switch runs. Full members see MemberObjs and everyone else
        // sees GuestObjs, never both groups.
        System.Array.ForEach(this.MemberObjs, x => 
        {
            x.SetActive(IsMemberObj);
        });
        System.Array.ForEach(this.GuestObjs, x => 
        {
            x.SetActive(!IsMemberObj);
        });
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// FB註冊狀態更新
    /// </summary>
    //--------------------------------------------------------------------------------
    public override void UpdateFBRegister(object[] param = null)
    {
        // The picture depends on the Facebook registration state, so it is reloaded after the base
        // update.
        base.UpdateFBRegister(param);
        this.UpdatePic();
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 設定資料
    /// </summary>
    //--------------------------------------------------------------------------------
    protected override void SetDatas()
    {
        base.SetDatas();

        // Refreshes the VIP icon, the Facebook picture and the achievement marker on show; later
        // VIP and achievement changes arrive through the event callbacks.
        this.UpdateVipExp();
        this.UpdatePic();

        this.UpdateAchievement(null); //成就UI
    }

    //--------------------------------------------------------------------------------
    /// <summary>
    /// 更新FB 圖片
    /// </summary>
    //--------------------------------------------------------------------------------
    private void UpdatePic()
    {
        string FBID = GameDatasManager.Get<LoginData>().FBID;
        // A picture is requested only when the account is registered, an FBID is set and the image
        // exists. Otherwise an existing head image is hidden.
        if (GameDatasManager.Get<LoginData>().IsFBRegister && FBID != string.Empty && this.UIFBHead != null)
        {
            // Asks for a 150 by 150 picture; UpdateFBPicture receives the result later.
            FacebookManager.GetUserPicture(FBID, this.UIFBHead, 150, 150, this.UpdateFBPicture);
        }
        else if (this.UIFBHead != null)
        {
            this.UIFBHead.gameObject.SetActive(false);
        }
    }

    //--------------------------------------------------------------------------------
    /// <summary>
    /// 更新FB圖片
    /// </summary>
    //--------------------------------------------------------------------------------
    private void UpdateFBPicture(string fbid, RawImage img, Texture2D texture)
    {
        // Drops a result whose FBID no longer matches the logged-in account, or whose image is
        // gone, so a late download cannot show the wrong picture.
        if (GameDatasManager.Get<LoginData>().FBID != fbid || img == null)
        {
            return;
        }

        // Applies the texture and enables the image, since UpdatePic may have hidden it earlier.
        img.texture = texture;
        img.enabled = true;        
        img.gameObject.SetActive(true);
    }

    /// <summary>
    /// 更新VIP數字
    /// </summary>
    //--------------------------------------------------------------------------------
    public void UpdateVipExp(object[] param = null)
    {
        //切換圖片模式
        MainControl.Instance.MainSourceManager.Vip.Set(this.UIVipIcon, GameDatasManager.Get<UserData>().VipLevel,false);
    }

    /// <summary>
    /// 更新成就UI
    /// </summary>
    public void UpdateAchievement(object[] param = null)
    {        
        // The marker follows the login data flag. param is ignored, so this method works both as
        // the event callback and when SetDatas calls it with null.
        bool _Achievement = GameDatasManager.Get<LoginData>().bAchievement;

        this.UIAchievement.SetActive(_Achievement);
    }
}
