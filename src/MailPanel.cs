/*
 * Mail box panel that lists the player's mails and shows the selected mail's text, timer and
 * reward items. It also claims rewards from the server and deletes read or timed-out mail.
 * Selection goes through OnSelect, which calls OnRead on the mail. The detail area is redrawn by
 * UpdateState whenever a State event names the current mail's ID; that callback and UpdateTime are
 * registered on MailData.MailEvent in ImplementAwake and removed in ImplementDestroy. _mails,
 * _currentMail and _awards are shared with the scroll-list item callbacks, so each list's data
 * must be set before its itemCount is changed.
 */
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine;
using Engine.GameDatas;
using Engine.Message;
using EngineU5.NetManagerV2;
using Engine.Resource;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MailPanel : UIPanel
{
    [Comment("內文內容")]
    public GameObject ContentInfo;
    [Comment("獎勵內容")]
    public GameObject ContentAward;
    [Comment("信件選單")]
    public ScrollRectV2 MailList;
    [Comment("信件選單")]
    public GameObject noMailText;
    [Comment("信件內文滑動")]
    public ScrollRect MailContentScroll;
    [Comment("獎項選單")]
    public ScrollRectV2 AwardList;
    [Comment("信件標題")]
    public Text UIMailTitle;
    [Comment("信件內文")]
    public Text UIMailContent;
    [Comment("信件時限")]
    public Text UIMailTime;
    [Comment("刪除按鈕")]
    public Button BtnDelete;
    [Comment("領獎按鈕")]
    public Button BtnReward;

    /// <summary>
    /// Backs MailList; SetMailBox indexes it, so Reset replaces it together with
    /// MailList.itemCount.
    /// </summary>
    private List<SingleMailData> _mails = new List<SingleMailData>();
    /// <summary>
    /// Reward items of the current award mail, or null when no award panel is shown; both
    /// SetAwardBox and OnUseBonusCard read it.
    /// </summary>
    private IResourceItem[] _awards;
    private SingleMailData _currentMail;

    protected override void ImplementAwake()
    {
        // Removed again in ImplementDestroy, so the event keeps no callback into a destroyed
        // panel.
        MailData.MailEvent.AddCallback(UpdateMailType.State, UpdateState);
        MailData.MailEvent.AddCallback(UpdateMailType.Time, UpdateTime);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // showData[0] is cast to the mail list; ShowUI builds the request from
        // MailData.GetAllMail().
        Reset((List<SingleMailData>)showData[0]);
        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();

        MailData.MailEvent.RemoveCallback(UpdateMailType.State, UpdateState);
        MailData.MailEvent.RemoveCallback(UpdateMailType.Time, UpdateTime);
    }

    /// <summary>
    /// Rebuilds the panel for a new mail list: it toggles the empty-list text, allows delete only
    /// when mail exists, and selects the first mail, or null to clear the detail area.
    /// </summary>
    private void Reset(List<SingleMailData> mails)
    {
        _mails = mails;

        MailList.itemCount = _mails.Count;

        if (MailList.itemCount > 0)
        {
            noMailText.SetActive(false);
            MailList.ScrollToItem();
        }
        else if (MailList.itemCount == 0)
        {
            noMailText.SetActive(true);
        }

        BtnDelete.interactable = (_mails.Count > 0);

        if (_mails.Count > 0)
            OnSelect(_mails[0]);
        else
            OnSelect(null);
    }

    private void OnSelect(SingleMailData data)
    {
        _currentMail = data;

        // With no mail, UpdateState(null) is called directly; its null branch never reads param,
        // so the null array is not indexed.
        if (_currentMail != null)
        {
            _currentMail.OnRead();
        }
        else
        {
            UpdateState(null);
        }
    }

    /// <summary>
    /// Claims the current mail's reward through Mail_RewardRequest. On success it turns the
    /// response's "get" data into items, masks input while one fly effect plays per item, then adds
    /// the items, disables the button and calls OnReadAward. A failure with status 11 shows string
    /// 1310; any other failure ends with no message.
    /// </summary>
    private IEnumerator OnReward()
    {
        if (_currentMail != null)
        {
            var request = new Mail_RewardRequest(_currentMail.ID);
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            var result = request.Result;

            if (result.IsValid)
            {
                IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(result.Data["get"]);
                MainControl.Instance.ShowMask(MainControl.MaskType.Empty);

                 var routines = new List<IEnumerator>();
                 const float sec = 0.85f;

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        // The first item flies at once, and each later item waits its own 0.85 s.
                        // Because all routines run in parallel, three items start at 0, 0.85 and
                        // 0.85 seconds.
                        if (routines.Count > 0)
                        {
                            routines.Add( CoroutineV2.Serial(
                            CoroutineV2.WaitTime(sec),
                            EffectItemFly.Show(BtnReward.gameObject, item.ResourceType, null, BtnReward.transform.position)
                            ));
                        }
                        else
                        {
                            routines.Add(EffectItemFly.Show(BtnReward.gameObject, item.ResourceType, null, BtnReward.transform.position));
                        }
                    }
                }


                yield return CoroutineV2.Parallel(routines).Start(gameObject);

                // Resources are added only after every effect has finished; after that the mask is
                // lifted and any coroutines left on this object are stopped.
                ResourceManager.AddResourceItems(items);
                MainControl.Instance.HideMask(MainControl.MaskType.Empty);

                CoroutineV2.StopCoroutinesBy(gameObject);
                BtnReward.interactable = false;
                _currentMail.OnReadAward();

                OnUseBonusCard(items);
            }
            else
            {
                switch (result.Status)
                {
                    case 11:
                        MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(1310)));
                        break;
                    default:
                        yield break;
                }
            }
        }
    }

    void OnUseBonusCard(IResourceItem[] items)
    {
        if (items != null)
        {
            // Looks in _awards, the displayed list, rather than in the server items, which are
            // only checked for null; a bonus card there opens its slot with its SlotID and Level.
            var award = _awards.FirstOrDefault(x => x.ResourceType == ResourceItemType.BonusCard);
            if (award != null)
            {
                var bonusCard = (BonusCardItem)award;
                LobbyController.OnSlot(bonusCard.SlotID, bonusCard.Level);
            }
        }
    }

    /// <summary>
    /// isFull gives the text area its 530 height for mails without rewards; 288 leaves room for the
    /// award panel. The content scroll is reset to its origin for each mail.
    /// </summary>
    private void SetInfoContent(bool isShow, bool isFull = false)
    {
        if (isShow)
        {
            UIMailTitle.text = _currentMail.TitleStr;
            UIMailContent.text = _currentMail.ContentStr;
            MailContentScroll.content.localPosition = Vector2.zero;

            if (_currentMail.IsHaveTimer)
            {
                // Fills the timer text at once; later changes arrive as Time events.
                UpdateTime(new object[]{
                    _currentMail.ID
                });

                UIMailTime.gameObject.SetActive(true);
            }
            else
            {
                UIMailTime.gameObject.SetActive(false);
            }

            ContentInfo.GetComponent<RectTransform>().sizeDelta = isFull ? new Vector2(614, 530) : new Vector2(614, 288);
        }

        ContentInfo.SetActive(isShow);
    }

    private void SetAwardContent(bool isShow)
    {
        if (isShow)
        {
            _awards = _currentMail.GetAwardItems();
            AwardList.itemCount = _awards.Length;

            if (AwardList.itemCount > 0)
            {
                AwardList.ScrollToItem();
            }

            var bonusCard = _awards.FirstOrDefault(x => x.ResourceType == ResourceItemType.BonusCard);

            // The button label is string 1311 when a bonus card is among the rewards, otherwise
            // 1301; claiming is allowed only while the mail is NoRead.
            BtnReward.GetComponentInChildren<Text>().text = (bonusCard != null) ? CSSettingsV3.String.Get(1311) : CSSettingsV3.String.Get(1301);
            BtnReward.interactable = (_currentMail.StateType == SingleMailData.MailStateType.NoRead);
        }
        else
        {
            _awards = null;
        }

        ContentAward.SetActive(isShow);
    }

    private void UpdateState(object[] param)
    {
        if (_currentMail != null)
        {
            // param[0] must be the int ID of the updated mail; events for other mails are ignored.
            var updateId = (int) param[0];
            if (updateId == _currentMail.ID)
            {
                // Select is broadcast with the ID before the redraw.
                MailData.MailEvent.DispatchCallback(UpdateMailType.Select, new object[]{
                   _currentMail.ID
                });

                // Normal mails get the full-height text and no award panel, and Award mails get
                // both; any other type leaves the view as it was.
                switch (_currentMail.Type)
                {
                    case SingleMailData.MailType.Normal:
                        SetInfoContent(true, true);
                        SetAwardContent(false);
                        break;
                    case SingleMailData.MailType.Award:
                        SetInfoContent(true);
                        SetAwardContent(true);
                        break;
                }
            }
        }
        else
        {
            // With no current mail, Select is broadcast with null and both content areas are
            // hidden.
            MailData.MailEvent.DispatchCallback(UpdateMailType.Select, null);

            SetInfoContent(false);
            SetAwardContent(false);
        }
    }

    private void UpdateTime(object[] param)
    {
        if (_currentMail != null)
        {
            var updateId = (int) param[0];
            if (updateId == _currentMail.ID)
            {
                // A positive Time shows prefix 1304 plus the remaining time formatted with 1308;
                // zero or less shows string 1305 instead.
                if (_currentMail.Time > 0)
                {
                    UIMailTime.text = CSSettingsV3.String.Get(1304) + _currentMail.Time.ExFormatTimeDDHHMMSS(CSSettingsV3.String.Get(1308));
                }
                else
                {
                    UIMailTime.text = CSSettingsV3.String.Get(1305);
                }
            }
        }
    }

    #region 介面
    public void OnClick_Cancel()
    {
        Close();
    }

    public void OnClick_Reward()
    {
        CoroutineV2.Single(OnReward()).Start();
    }

    public void OnClick_Delete()
    {
        // After confirmation, timed-out and read mails are removed from MailData and the panel is
        // rebuilt from what remains.
        MessageManager.AddMessage(MessageNormalData.CreateYesNo(CSSettingsV3.String.Get(1307), x =>
        {
            var data = GameDatasManager.Get<MailData>();
            data.RemoveTimeoutData();
            data.RemoveReadData();
            Reset(data.GetAllMail());
        }));
    }
    #endregion

    #region ScrollRectV2
    public void SetMailBox(int index, GameObject go)
    {
        go.SetActive(true);
        var mailObj = go.GetComponent<MailObj>();
        mailObj.SetData(_mails[index]);
        // Highlights the row whose mail ID matches the current mail; with no current mail, no row
        // is highlighted.
        mailObj.SetSelect(_currentMail != null ? _currentMail.ID == mailObj.Data.ID : false);
    }

    public void SetAwardBox(int index, GameObject go)
    {
        // While _awards is null, the item object is left untouched.
        if (_awards != null)
        {
            go.SetActive(true);
            var awardObj = go.GetComponent<MailAwardObj>();
            awardObj.SetData(_awards[index]);
        }
    }
    #endregion

    public void OnResultMessage_ClickMail(object[] param)
    {
        // param[0] is the clicked SingleMailData.
        OnSelect((SingleMailData)param[0]);
    }

    public static Coroutine ShowUI(GameObject parent)
    {
        // Timed-out mail is dropped first, so the opened panel never lists it.
        GameDatasManager.Get<MailData>().RemoveTimeoutData();

        UIRequest_MailPanel uiRequest = new UIRequest_MailPanel(GameDatasManager.Get<MailData>().GetAllMail());
        uiRequest.IsRecovery = true;

        return CoroutineV2.Single(
            UIManager.Instance.CreateThenShow(parent, uiRequest)
            ).Start();
    }
}
