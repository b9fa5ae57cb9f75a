/*
 * Shows a panel of newly obtained resource items, then, as it hides, plays fly-out effects,
 * credits the items and chains into stamp and VIP level-up follow-ups. ShowUI and ShowUIWaiting
 * wrap their arguments in a UIRequest_ObtainItemPanel. ImplementReadyShow reads them back from
 * showData by position: items, auto-close flag, style, second-button text and callback. Stamp-type
 * items are held apart from the rest, which are shown as icons and credited in ImplementHide;
 * stamps are credited later in checkShowStamp. The VIP level is sampled at show time and again
 * after crediting, so checkVipUp can detect a level-up.
 */
using Common.Settings;
using Engine.Resource;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Common.Data;
using Common.Resource;
using Engine;
using HeavyDutyInspector;
using Engine.GameDatas;
using Common;
using Common.Settings.TablesV3;
using Common.Data.HourAward;
using static Common.Settings.TablesV3.ShopTable;

/// <summary>
/// The ordinal of DEFAULT and EX is used as an index into _defaultPosX to place the default button;
/// BOTH also turns on the second button.
/// </summary>
public enum ObtainUIStyle
{
    DEFAULT,
    EX,
    BOTH,
}

public class ObtainItemPanel : UIPanel
{
    [Comment("內容", CommentType.Info)]
    public GameObject content;
    [Comment("獲得道具內容", CommentType.Info)]
    public GameObject ItemContent;
    [Comment("爆炸粒子", CommentType.Info)]
    public GameObject Boom;
    [Comment("預設按鈕", CommentType.Info)]
    public GameObject DefaultBtn;
    [Comment("第二顆按鈕", CommentType.Info)]
    public GameObject SecBtn;
    [Comment("第二顆按鈕Txt", CommentType.Info)]
    public Text SecBtnTxt;

    /// <summary>
    /// Captured from LoginData on every show; after hiding, true routes follow-ups through
    /// checkVipUp and false goes straight to checkShowStamp.
    /// </summary>
    public static bool OldIsFullMember;
    private List<IResourceItem> _items = new List<IResourceItem>();
    private List<IResourceItem> _stamps = new List<IResourceItem>();
    /// <summary>
    /// Default button x per style ordinal: DEFAULT gives 0 and EX gives -116.
    /// </summary>
    private int[] _defaultPosX = { 0, -116 };
    /// <summary>
    /// Index 0 holds the VIP level before showing, index 1 the level after the items are credited.
    /// </summary>
    private int[] vip = new int[2];
    private Action ExCallBack;
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        content.SetActive(true);
        vip[0] = GameDatasManager.Get<UserData>().VipLevel;
        OldIsFullMember = GameDatasManager.Get<LoginData>().IsFullMember;
        IResourceItem[] items = (IResourceItem[])showData[0];
        for (int i = 0; i < items.Length; i++)
        {
            // Stamps and stamp packages get no icon here; they are credited separately, after the
            // other items, by checkShowStamp.
            if (items[i].ResourceType != ResourceItemType.StampPackage && items[i].ResourceType != ResourceItemType.Stamp)
            {
                _items.Add(items[i]);
            }
            else
            {
                _stamps.Add(items[i]);
            }
        }

        ItemContent.ExRemoveAllChildren();
        foreach (var item in _items)
        { 
            item.AddIconObj(ItemContent, null);
        }

        // With auto-close on, a timer of the Fixed setting 11801 closes the panel; ImplementHide
        // removes the timer so it cannot fire again.
        if ((bool)showData[1])
        {
            TimerEx.Count(this, CSSettingsV3.Fixed[11801].Value).OnCompleted((x) => { Close(null); }).Start();
        }

        ObtainUIStyle style = (ObtainUIStyle)showData[2];
        SecBtn.SetActive(style == ObtainUIStyle.BOTH);

        var t = DefaultBtn.transform.localPosition;
        t.x = _defaultPosX[(int)style];
        DefaultBtn.transform.localPosition = t;

        // showData entries 3 and 4 are read only for BOTH, so other styles may omit them.
        if (style == ObtainUIStyle.BOTH)
        {
            SecBtnTxt.text = showData[3].ToString();
            ExCallBack = (Action)showData[4];
        }
        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        yield break;
    }

    /// <summary>
    /// Waits in unscaled real time, so a paused timeScale does not delay it, then hides content.
    /// </summary>
    private IEnumerator closeContent(float time = 1.7f)
    {
        yield return new WaitForSecondsRealtime(time);
        content.SetActive(false);
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        MainControl.Instance.ShowMask(MainControl.MaskType.Empty);
        float sec = 0.85f;
        var routines = new List<IEnumerator>();
        // The first icon's fly effect starts at once and each later one is wrapped with a 0.85 s
        // wait; all run in parallel, so with three icons the second and third both start at 0.85 s
        // rather than staggered.
        foreach (var item in ItemContent.GetComponentsInChildren<ResourceRecoveryContainer>(true))
        {
            var icon = item.GetComponentInChildren<CountableItemIcon>(true);

            if (icon != null)
                if (routines.Count > 0)
                    routines.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(sec),
                        EffectItemFly.Show(icon.UIImage.gameObject, icon.Item.ResourceType, new GameObject[] { Boom }, new Vector2(0, 0))));
                else
                    routines.Add(EffectItemFly.Show(icon.UIImage.gameObject, icon.Item.ResourceType, new GameObject[] { Boom }, new Vector2(0, 0)));
        }
        yield return CoroutineV2.Parallel(routines).Start(gameObject);
        // Items are credited only after the effects finish, and vip[1] is read after that so a
        // level gained from these items is seen.
        ResourceManager.AddResourceItems(_items);
        vip[1] = GameDatasManager.Get<UserData>().VipLevel;
        _items.Clear();

        MainControl.Instance.HideMask(MainControl.MaskType.Empty);
        TimerEx.RemoveTimer(this);
        // Clears this panel's timer and coroutines; the follow-ups below are started afterwards so
        // this call does not cancel them.
        CoroutineV2.StopCoroutinesBy(gameObject);
        if (OldIsFullMember)
            CoroutineV2.Single(checkVipUp()).Start();
        else
            CoroutineV2.Single(checkShowStamp()).Start();
        yield break;
    }

    IEnumerator checkVipUp()
    {
        // Both branches show stamps first; the level-up panel follows only when the level changed.
        if (vip[0] == vip[1])
        {
            yield return CoroutineV2.Single(checkShowStamp()).Start();
        }
        else
        {
            yield return CoroutineV2.Single(checkShowStamp()).Start();

            yield return CoroutineV2.Single(VIPLevelUpPanel.ShowUIRoutines(MainControl.NowCanvas, 0)).Start();
        }
    }

    public void OnClick_Enter_Default()
    {
        Close(null);
    }

    public void OnClick_Enter_Ex()
    {
        // The extra callback runs before the panel closes.
        if (ExCallBack != null) ExCallBack();
        Close(null);
    }

    IEnumerator checkShowStamp()
    {
        if (_stamps == null)
            yield break;

        // Stamps are credited here, then copied into an array for the stamp panel check, which is
        // awaited before the list is cleared.
        ResourceManager.AddResourceItems(_stamps);
        IResourceItem[] stamp = new IResourceItem[_stamps.Count];
        for (int i = 0; i < _stamps.Count; i++)
        {
            stamp[i] = _stamps[i];
        }
        yield return CoroutineV2.Single(GameDatasManager.Get<BonusStampsData>().CheckGetStampPanl(stamp, false)).Start();
        _stamps.Clear();
    }

    public static Coroutine ShowUI(GameObject parent, IResourceItem[] items, bool isAutoClose = false, ObtainUIStyle style = ObtainUIStyle.DEFAULT,
                                   string secBtnTxt = "", Action exCallBack = null)
    {
        UIRequest uiRequest = new UIRequest_ObtainItemPanel(items, isAutoClose, style, secBtnTxt, exCallBack);

        // Starts creation and showing and returns the running Coroutine.
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, uiRequest)).Start();
    }

    public static IEnumerator ShowUIWaiting(GameObject parent, IResourceItem[] items, bool isAutoClose = false, ObtainUIStyle style = ObtainUIStyle.DEFAULT,
                                    string secBtnTxt = "", Action exCallBack = null)
    {
        UIRequest uiRequest = new UIRequest_ObtainItemPanel(items, isAutoClose, style, secBtnTxt, exCallBack);
        // Returns the UIManager's waiting enumerator for the caller to yield on, instead of
        // starting it here.
        return UIManager.Instance.CreateThenShowWaiting(parent, uiRequest);
    }
}
