/*
 * Lobby bottom bar panel, loaded from the resource path given by its UIRequest. Before showing, it
 * instantiates one announcement tile per listed type from Resources and initialises each one. It
 * also opens the gift panel on demand.
 */
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_LobbyBottomPanel : UIRequest
{
    public override string Path
    {
        get
        {
            return "Lobby/UI/LobbyBottomPanel";
        }
    }
}

[UIRequest(typeof(UIRequest_LobbyBottomPanel), true)]
public class LobbyBottomPanel : UIPanel
{
    /// <summary>
    /// Values start at 1. The names are also used to build prefab paths, so renaming a member
    /// changes which prefab is loaded.
    /// </summary>
    public enum AnnouncementType
    {
        Activity = 1,
        Community,
        Payment,
        Mail,
        Rank,
        StampAlbum,
        Vip
    }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    #region Leader Routines - 開始畫面 is Coroutine

    /// <summary>
    /// The list order decides the order in which tiles are added under AnnouncementGroup; Activity
    /// is not in the list.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(params object[] showData)
    {
        var needShowAnnouncementTypes = new List<AnnouncementType>()
        {
            AnnouncementType.Payment,
            AnnouncementType.Rank,
            AnnouncementType.StampAlbum,
            AnnouncementType.Community,
            AnnouncementType.Mail,
            AnnouncementType.Vip,
        };


        InitAnnouncementV2(needShowAnnouncementTypes.ToArray());

        yield break;
    }


    #endregion

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }

    #region Private Func

    /// <summary>
    /// 初始化公告欄
    /// </summary>
    /// <param name="types"></param>
    private void InitAnnouncementV2(params AnnouncementType[] types)
    {
        foreach (var type in types)
        {
            // The path is built from the enum name; for example, Payment loads
            // "Lobby/UI/AnnouncementObj/AnnouncementPaymentObj". The prefab must carry a
            // BaseAnnouncementObj so Initial can be called. A missing prefab throws and skips the
            // remaining types.
            var obj = (GameObject)Resources.Load("Lobby/UI/AnnouncementObj/" + "Announcement" + type.ToString() + "Obj", typeof(GameObject));
            if (obj != null)
            {
                var go = AnnouncementGroup.ExAddChild(obj);
                var baseObj = go.GetComponent<BaseAnnouncementObj>();
                baseObj.Initial();
                continue;
            }

            throw new System.NotSupportedException("找不到對應的廣告原件: " + type);
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Opens the gift panel on its Item sub-panel.
    /// </summary>
    public void OnClick_Gift()
    {
        GiftPanel.ShowUI(MainControl.NowCanvas, GiftPanel.SubPanelType.Item);
    }
    #endregion

    /// <summary>
    /// 公告選單
    /// </summary>
    [UnityEngine.SerializeField]
    [Comment("公告選單", CommentType.Info)]
    public GameObject AnnouncementGroup;

    /// <summary>
    /// 公告欄顯示清單
    /// </summary>
    private List<AnnouncementType> _announcements = new List<AnnouncementType>();

    /// <summary>
    /// 公告欄物件池
    /// </summary>
    private Dictionary<AnnouncementType, List<BaseAnnouncementObj>> _announcementPools = new Dictionary<AnnouncementType, List<BaseAnnouncementObj>>();
}
