/*
 * Holds the skip, ok and share buttons of the big-win panel. CreateUI loads the prefab under a
 * parent and stores a callback, and each click hands the callback the button's GameObject name.
 * CheckFb shows sharing only for Facebook-registered logins and moves the ok button to fit. A
 * share click reports itself, initializes the Facebook SDK when needed, posts a link and reports
 * again on success.
 */
using UnityEngine;
using System.Collections;
using Engine;
using Engine.GameDatas;
using System;
using Facebook.Unity;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using UnityEngine.UI;
using EngineU5;

public class UISlotBigWinBtn : MonoBehaviour
{
    [HeavyDutyInspector.Comment("略過按鈕text", HeavyDutyInspector.CommentType.Info)]
    public Text skipBtnTx;
    [HeavyDutyInspector.Comment("確認按鈕text", HeavyDutyInspector.CommentType.Info)]
    public Text okBtnTx;
    [HeavyDutyInspector.Comment("分享按鈕text", HeavyDutyInspector.CommentType.Info)]
    public Text shareBtnTx;
    [HeavyDutyInspector.Comment("略過按鈕", HeavyDutyInspector.CommentType.Info)]
    public SimpleButton skipBtn;
    [HeavyDutyInspector.Comment("確認按鈕", HeavyDutyInspector.CommentType.Info)]
    public SimpleButton okBtn;
    [HeavyDutyInspector.Comment("分享按鈕", HeavyDutyInspector.CommentType.Info)]
    public SimpleButton shareBtn;

    System.Action<string> _clickCallback;
    double _num;
    int _showIdx;
    Vector2 okBtnHasFBPos { get; set; }

    Vector2 okBtnNoFBPos { get; set; }

    void init(System.Action<string> callback)
    {
        _clickCallback = callback;
        // Both positions are captured right after creation: ok's own spot is used when share is
        // shown, and skip's spot lets ok stand alone otherwise.
        okBtnHasFBPos = okBtn.transform.position;
        okBtnNoFBPos = skipBtn.transform.position;
    }

    public void CheckFb(int showIdx, double num)
    {
        bool hasFB = GameDatasManager.Get<Common.Data.LoginData>().IsFBRegister;
        shareBtn.gameObject.SetActive(hasFB);
        _showIdx = showIdx;
        _num = num;
        if (hasFB)
        {
            okBtn.transform.position = okBtnHasFBPos;
        }
        else
        {
            okBtn.transform.position = okBtnNoFBPos;
        }
    }

    public void clickSkipBtn()
    {
        _clickCallback(skipBtn.name);
    }

    public void clickOkBtn()
    {
        _clickCallback(okBtn.name);
    }

    public void clickShareBtn()
    {
        // The button stays disabled until OnEnable, which blocks repeat clicks during the post;
        // this callback counts the click.
        shareBtn.interactable = false;
        _clickCallback(shareBtn.name);

        // FB.Init runs the share in its completion callback; when the SDK is already ready, the
        // share starts at once.
        if (!FB.IsInitialized)
        {
            FB.Init(AfterFBInitial);
        }
        else
        {
            CoroutineV2.StartCoroutine(SendShare());
        }
    }

    void AfterFBInitial()
    {
        CoroutineV2.StartCoroutine(SendShare());
    }

    IEnumerator SendShare()
    {
        CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.ShareClick));
        FBShareRequest request = new FBShareRequest();

        string strURL = CSSettingsV3.FbShare.GetUrl(FacebookShareType.BIG_WIN_V2);
        // 因FB只會取出一次資料（處理分享連結快取問題）
        string code = GameDatasManager.Get<Common.Data.PopularizeData>().MyCode;
        // The query carries the formatted amount, a setting string chosen by stage index and the
        // player's promo code.
        strURL = strURL + "?"
            + FacebookShareInfoType.score.ToString() + "=" + _num.ExFormatNumberWithComma()
            + "&" + FacebookShareInfoType.bigwin.ToString() + "=" + CSSettingsV3.String.Get(21050 + _showIdx)
            + "&" + FacebookShareInfoType.promo.ToString() + "=" + code
            ;

        yield return CoroutineV2.StartCoroutine(request.Send(strURL));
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
            CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.ShareSuccess));
            // A second callback after success lets the panel see two share reports and close.
            _clickCallback(shareBtn.name);
        }
    }

    public static UISlotBigWinBtn CreateUI(GameObject parent, System.Action<string> callback)
    {
        var path = MainControl.Instance.IsPortrait
            ? "Slot/UI/BigWin/BigWinButton_Portrait"
            : "Slot/UI/BigWin/BigWinButton";
        GameObject resObj = (GameObject)Resources.Load(path, (typeof(GameObject)));
        // The prefab root must carry UISlotBigWinBtn. init runs before any caller moves the
        // buttons, so the recorded positions are the prefab layout.
        UISlotBigWinBtn ui = parent.ExAddChild(resObj).GetComponent<UISlotBigWinBtn>();
        ui.init(callback);
        return ui;
    }

    public void OnEnable()
    {
        // Re-arms sharing each time the bar is shown again.
        shareBtn.interactable = true;
    }
}
