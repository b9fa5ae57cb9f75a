using Common.Settings;
using Engine.GameDatas;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 機台 55 的收集頁 (代幣類型 2): 代幣集滿一級時開啟, 玩金色美鈔遊戲 (BonusRoller_55 的 show data 2), 美鈔總額乘上倍數
/// </summary>
public class SlotCollectPanel_2 : BaseCollectPanel
{
    #region Field

    [HeavyDutyInspector.Comment("TxToken", HeavyDutyInspector.CommentType.Info)]
    public Text TxToken;

    [HeavyDutyInspector.Comment("TxLevel", HeavyDutyInspector.CommentType.Info)]
    public Text TxLevel;

    #endregion Field
    #region Property

    MainState_55 _mainState
    {
        get
        {
            return (MainState_55)_controller.GetState(GameType.MAIN);
        }
    }

    //這一轉集滿的收集資料 {level, notes, mult, pay, c}
    Json _collectData
    {
        get
        {
            return CommonData.GameRunData(GameType.MAIN)["collect"];
        }
    }

    private bool _canClick { get; set; }

    #endregion Property

    #region Override

    protected override IEnumerator ImplementReadyShow(object[] showData = null)
    {
        yield return base.ImplementReadyShow(showData);

        TxToken.text = GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(_collectId).ExFormatNumberWithComma();

        SetPage(_collectData != null ? (int)_collectData["level"] : 0);

        _canClick = true;
    }

    protected override IEnumerator ImplementShow()
    {
        yield return base.ImplementShow();

        //沒有集滿的資料就直接關閉
        if (_collectData == null)
        {
            _canClick = false;
            OnCanel();
            yield break;
        }

        //一段時間沒按就自己開始
        CoroutineV2.Single(AutoStart()).Start(this);
    }

    protected override void SetPage(int page)
    {
        base.SetPage(page);

        TxLevel.text = (_currentPage + 1) + " / " + _maxPage;
    }

    #endregion Override

    #region Function

    private IEnumerator AutoStart()
    {
        yield return CoroutineV2.WaitTime(CSSettingsV3.Slot055.Fixed[1301].CValue).Start(this);
        OnClickStart();
    }

    public void OnClickStart()
    {
        if (!_canClick)
            return;
        _canClick = false;

        SlotController.SlotSoundPool.Play(55132);

        CoroutineV2.Single(PlayCollect()).Start();
    }

    /// <summary>金色美鈔遊戲, 玩完後換成伺服器的收集資料, 升一級, 扣掉這一級的代幣</summary>
    private IEnumerator PlayCollect()
    {
        Json collect = _collectData;

        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { 2, collect["notes"], (int)collect["mult"], (int)collect["level"] }, SlotDefaultSound.BonusBg)).Start();

        CommonData.SlotInData["c"] = collect["c"];
        _mainState.SetCollectLevelUp();
        Engine.Resource.ResourceManager.AddResourceItemsFromServer(collect["pay"]);

        OnCanel();
    }

    #endregion Function
}
