/*
 * Shows a panel listing up to ten newly received stamps. ShowUI wraps the stamp ids in a request
 * whose Path picks the portrait or landscape prefab. UIManager then shows the panel at once or
 * queues it, depending on BonusStampsData.AutoShowPanel. ImplementReadyShow reads the ids, sets
 * the title with the count, fills the slots and scales the content up. closeUI also tells
 * BonusStampsData to stop waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using DG.Tweening;
using Engine.GameDatas;
using Common.Audio;
using Common.Settings;
using UnityEngine.UI;
using Common.Data;
using HeavyDutyInspector;

public class UIRequest_StampGetPanel : UIRequest
{
    /// <summary>
    /// ImplementReadyShow reads this list back as showData[0].
    /// </summary>
    public UIRequest_StampGetPanel(List<int> IDs)
    {
        ShowData = new object[] { IDs};
    }

    public override string Path
    {
        get
        {
            if (MainControl.Instance.IsPortrait)
            {
                return "prefabs/UI/BonusStamp/BonusStampsGetPanel_Portrait";
            }
            return "prefabs/UI/BonusStamp/BonusStampsGetPanel";
        }
    }
}

public class BonusStampGetPanel : UIPanel
{
    [Comment("標題Tx", CommentType.Info)]
    public Text TitleTx;
    private Json _datas;
    [Comment("郵票Obj", CommentType.Info)]
    public BonusStampsTicketObj[] StampObjs;
    [Comment("郵票容器", CommentType.Info)]
    public GameObject StampContent;
    [Comment("按鈕", CommentType.Info)]
    public GameObject Button;
    public enum StampResourceType
    {
        Stamp = 10,
        StampPackage = 11
    }
    private List<int> _stampList = new List<int>();
    /// <summary>
    /// StampObjs needs at least this many entries, and ids past the tenth are not shown.
    /// </summary>
    readonly int Max = 10;

    private float scaleUp = 1;
    private float scaleUpTime = 1.5f;

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }
    private void closeUI(object[] param = null)
    {
        Close();
        GameDatasManager.Get<BonusStampsData>().StopWaitPanl();
        BonusStampsData.Event.RemoveCallback(UpdateStampsType.ClearStampPanl, closeUI);       
    }
    /// <summary>
    /// 倒數時間、方法區
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CSAudio.Play(701);
        _stampList = (List<int>)showData[0];
        // A ClearStampPanl event can close the panel only in auto-show mode, and closeUI removes
        // that registration.
        if (BonusStampsData.AutoShowPanel)
            BonusStampsData.Event.AddCallback(UpdateStampsType.ClearStampPanl, closeUI);
        Button.SetActive(false);
        // setStampUI tweens the scale up from zero and then shows the button.
        StampContent.transform.localScale = Vector3.zero;
        TitleTx.text = string.Format(CSSettingsV3.String.Get(40164),(object)_stampList.Count);
        setStampUI();
        yield break;
    }
    /// <summary>
    /// UI設定區
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        yield break;
    }

    private void setUI()
    {
        // Type 10 takes field 1's first id from each entry, and type 11 takes every id in the
        // first entry's field 1. Other types leave the list empty.
        int _type = (int)_datas[0][0];
        _stampList.Clear();
        switch (_type)
        {
            case (int)StampResourceType.Stamp:
                checkStampList();
                break;

            case (int)StampResourceType.StampPackage:
                checkStampPackageList();
                break;
        }
        setStampUI();
    }
    private void setStampUI()
    {
        int _cid = 0;
        int _sid = 0;
        for (int i = 0; i < Max; i++)
        {
            // With three ids, slots 0 to 2 are filled and slots 3 to 9 are hidden.
            if (_stampList.Count - 1 >= i)
            {
                _sid = _stampList[i];
                _cid = CSSettingsV3.StampBook.Stamp[(int)_sid].Cid;
                StampObjs[i].SetStampUI(_cid, (int)_sid, false);
                StampObjs[i].gameObject.SetActive(true);
            }
            else
            {
                StampObjs[i].gameObject.SetActive(false);
            }
        }
        // The button is set active on each tween update, so it shows as soon as the scale tween
        // starts.
        StampContent.transform.DOScale(scaleUp, scaleUpTime).SetEase(Ease.OutBack).OnUpdate(() => { Button.SetActive(true); });
        CSAudio.StopSound();
    }

    private void checkStampList()
    {
        for (int i = 0; i < _datas.Count; i++)
            _stampList.ExAdd((int)_datas[i][1][0]);
    }
    private void checkStampPackageList()
    {
        var _datasList = _datas[0][1];
        for (int i = 0; i < _datasList.Count; i++)
            _stampList.ExAdd((int)_datasList[i]);
    }
    /// <summary>
    /// 關閉時的行為
    /// </summary>
    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }

    /// <summary>
    /// 點OK時
    /// </summary>
    public void OnClick_OK()
    {
        CSAudio.Play(712);
        closeUI();
    }

    public static Coroutine ShowUI(GameObject parent, List<int> IDs)
    {
        var request = new UIRequest_StampGetPanel(IDs);
        // Both branches return the started CoroutineV2.Single coroutine.
        if (BonusStampsData.AutoShowPanel)
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
        else
            return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }

    public static IEnumerator ShowUIRoutines(GameObject parent, List<int> IDs)
    {
        yield return ShowUI(parent, IDs);
    }
}
