using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 機台17的 Bonus 介面 (SlotBonusGamePanel_17): type 2 帽子滾輪 (BonusRoller_17), type 3 戳帽子 (BonusPoke_17)
/// </summary>
public class SlotBonusGame_17 : BaseSlotBonusGame
{
    public enum GameType
    {
        BonusRoller = 2,
        BonusPoke = 3
    }

    int type;

    [Comment("bonusGame戳帽子的容器", CommentType.Info)]
    public GameObject BonusPokeObj;
    BonusPoke_17 BonusPoke;

    [Comment("bonusGame帽子滾輪的容器", CommentType.Info)]
    public GameObject BonusRollerObj;
    BonusRoller_17 BonusRoller;

    Json BonusData;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        type = (int)showData[0];
        BonusData = (Json)showData[1];
        switch ((GameType)type)
        {
            case GameType.BonusRoller:
                yield return CoroutineV2.Single(CreateBonusRoller()).Start();
                break;
            case GameType.BonusPoke:
                yield return CoroutineV2.Single(CreateBonusPoke()).Start();
                break;
        }
    }

    IEnumerator CreateBonusPoke()
    {
        var request = new UIRequest_BonusPoke_17(new object[] { _controller, _baseState, _setting });
        yield return CoroutineV2.Single(UIManager.Instance.Create(BonusPokeObj, request, (x) => BonusPoke = (BonusPoke_17)x)).Start();
        BonusPoke.SetHatSource(_controller);
        BonusPoke.SetData(new object[] { BonusData });
    }

    IEnumerator CreateBonusRoller()
    {
        var state = new BonusRollerState_17();
        yield return CoroutineV2.Single(BaseGameUI.Create(BonusRollerObj, "Slot/UI/BonusGame/Bonus17/BonusRoller_17", _controller, state, _setting, (x) => BonusRoller = (BonusRoller_17)x)).Start();
        state.SetData(_controller, _setting, BonusRoller);
        yield return CoroutineV2.Single(state.GetGameInData()).Start();
        BonusRoller.SetData(new object[] { _setting, state.GameInData });
    }

    protected override IEnumerator ImplementShow()
    {
        CoroutineV2.Single(StartBonusGame()).Start(null);
        yield break;
    }

    IEnumerator StartBonusGame()
    {
        switch ((GameType)type)
        {
            case GameType.BonusRoller:
                yield return CoroutineV2.Single(UIManager.Instance.Show(BonusRoller)).Start();
                yield return CoroutineV2.Single(BonusRoller.RunBonus(BonusData[1])).Start();
                _thisState.BonusGameTotalWin = BonusRoller.GetTotalMoney();
                BonusRoller.ClearAllAni();
                BonusRollerObj.ExRemoveAllChildren();
                break;
            case GameType.BonusPoke:
                yield return CoroutineV2.Single(UIManager.Instance.Show(BonusPoke)).Start();
                yield return CoroutineV2.Single(BonusPoke.StartGame()).Start();
                _thisState.BonusGameTotalWin = BonusPoke.GetTotalMoney();
                BonusPoke.ClearAllAni();
                BonusPokeObj.ExRemoveAllChildren();
                break;
        }
        Close(null);
    }
}

/// <summary>
/// 機台17 Bonus 的特效編號 (SlotController.GetSlotEffect)
/// </summary>
public static class BonusGameEffectID
{
    public const int BonusBox_F3_17 = 9;//9~11: 錢、倍數、次數的寶箱
    public const int POKE_HAT = 12;//F3_poke
    public const int BonusBG_17 = 13;
    public const int SUM = 14;
    public const int ADD = 15;
    public const int F3_Text = 16;
    public const int HAT = 21;//帽子
}

/// <summary>
/// 機台17 Bonus 的音效編號
/// </summary>
public static class SoundID
{
    public const int COMMON_BUTTON = 17101;
    public const int B_POKE_MOVE = 17138;
    public const int B_MULTI_MOVE = 17139;
    public const int B_MONEY_OPEN = 17140;
    public const int B_MONEY_OPEN_END = 17141;
    public const int B_ADD = 17142;
}
