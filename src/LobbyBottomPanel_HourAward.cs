/*
 * Lobby widget for the hourly award. It shows a countdown while HourAwardData.Time is positive;
 * once the time reaches zero, it plays the On animation and shows how much money a claim is worth.
 * A click while the data state is Take runs GetAward, which claims from the server, flies the
 * obtained items toward this widget, adds them to the player's resources and then reloads
 * HourAwardData. UI updates come from the Time callback registered in Awake and removed in
 * OnDestroy.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using Engine.Resource;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyBottomPanel_HourAward : MonoBehaviour
{
    #region Unity Func

    private void Awake()
    {
        GameDatasManager.Get<HourAwardData>().Event.AddCallback(UpdateHourAwardType.Time, UpdateTime);
        // Called directly so the widget is drawn before the first event arrives.
        UpdateTime();
    }

    private void OnDestroy()
    {
        GameDatasManager.Get<HourAwardData>().Event.RemoveCallback(UpdateHourAwardType.Time, UpdateTime);
    }

    /// <summary>
    /// 狀態
    /// </summary>
    protected void SetState(bool isCanGet)
    {
        // Plays the animator state by name on every call, with no check for a changed state.
        if (isCanGet)
            _animator.Play("On");
        else
            _animator.Play("Idle");
    }

    private void UpdateTime(object[] param = null)
    {
        var isCanGetAward = GameDatasManager.Get<HourAwardData>().CanReceive;

        var time = GameDatasManager.Get<HourAwardData>().Time;

        if (time > 0)
        {
            SetState(false);
            UITime.SetActive(true);            
            SetMoneyUI(false);
            // The timer text is looked up by the child name "TextTimer" under UITime on every
            // update, so that child must exist.
            UITime.transform.Find("TextTimer").GetComponent<Text>().text = time.ExFormatTimeHHMMSS();
        }
        else
        {
            SetState(true);
            UITime.SetActive(false);
            SetMoneyUI(true);
        }
    }

    private void SetMoneyUI(bool show)
    {
        MoneyObj.SetActive(show);
        if(show)
        {
            // The amount is the lobby hour-award money for the user's level times the Set15 field
            // of the LevelVip entry at VipLevel + 1. It is cut to long and shortened with
            // ExTransferToBMK; for example, a base of 1000 and a Set15 of 2 gives 2000 before
            // shortening.
            var getMoney = CSSettingsV3.Level.LevelMoney.GetLobbyHourAwardMoney(GameDatasManager.Get<UserData>().Level) * CSSettingsV3.Level.LevelVip[GameDatasManager.Get<UserData>().VipLevel + 1].Set15;
            string showMoney = ((long)getMoney).ExTransferToBMK();
            MoneyText.text =  showMoney;
        }
    }

    /// <summary>
    /// 領取獎勵
    /// </summary>
    private IEnumerator GetAward()
    {
        // A mask covers input for the whole claim, including the refetch at the end.
        MainControl.Instance.ShowMask(MainControl.MaskType.Empty);
        var request = new HourAward_GetRequest();
        yield return NetManager.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            var items = ResourceManager.GetResoureItemsFromServer(response.Data["get"]);
            var routines = new List<IEnumerator>();
            // The first item flies at once, and each later item is wrapped in its own 0.85 s wait;
            // all routines then run in parallel. So three items start flying at 0, 0.85 and 0.85
            // s.
            var sec = 0.85f;
            if(items != null)
            {
                foreach (var item in items)
                {
                    if (routines.Count > 0)
                    {
                        routines.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(sec), EffectItemFly.Show(this.gameObject, item.ResourceType, null, transform.position)));
                    }
                    else
                    {
                        routines.Add(EffectItemFly.Show(this.gameObject, item.ResourceType, null, transform.position));
                    }
                }
            }

            // Items are added to resources only after all flights end. The parallel run is bound
            // to this gameObject, and any coroutines left on it are stopped afterwards. SetData(0,
            // 0) clears the local award data until the refetch.
            yield return CoroutineV2.Parallel(routines).Start(this.gameObject);

            ResourceManager.AddResourceItems(items);
            MainControl.Instance.HideMask(MainControl.MaskType.Empty);
            CoroutineV2.StopCoroutinesBy(this.gameObject);
            GameDatasManager.Get<HourAwardData>().SetData(0, 0);
        }
        else
        {
            // Status 11 is passed over silently, status 12 shows message 27503, and any other
            // status goes to NetError.
            switch (response.Status)
            {
                case 11:
                    break;
                case 12:
                    Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(27503.Get<string>()));
                    break;
                default:
                    CSMessage.NetError(request.Method, response.Status);
                    break;
            }
        }

        // Whether or not the claim succeeded, the data is reloaded from the server before the mask
        // is hidden.
        yield return CoroutineV2.Single(HourAwardData.GetData()).Start(null);
        MainControl.Instance.HideMask(MainControl.MaskType.Empty);
    }

    #endregion

    #region Events
    /// <summary>
    /// Clicks are ignored unless HourAwardData is in the Take state.
    /// </summary>
    public void OnClick()
    {
        if (GameDatasManager.Get<HourAwardData>().State == HourAwardData.HourAwardStateType.Take)
        {
            CoroutineV2.Single(GetAward()).Start(null);
        }
    }
    #endregion

    /// <summary>
    /// 下一次領取時間
    /// </summary>
    [SerializeField]
    [Comment("下一次領取時間", CommentType.Info)]
    public GameObject UITime;

    /// <summary>
    /// 錢的顯示
    /// </summary>
    [SerializeField]
    [Comment("錢的顯示", CommentType.Info)]
    public GameObject MoneyObj;
    /// <summary>
    /// 金額Text
    /// </summary>
    [SerializeField]
    [Comment("金額Text", CommentType.Info)]
    public Text MoneyText;

    /// <summary>
    /// 動畫機
    /// </summary>
    [SerializeField]
    [Comment("動畫機", CommentType.Info)]
    private Animator _animator;
}
