/*
 * Hosts the slot 48 bonus game. ImplementReadyShow reads the game type from showData[0]; type 1
 * (ChoicePage) does nothing, while any other value stores showData[1] and creates the poke panel
 * under BonusPokeObj. ImplementShow then runs StartBonusGame without waiting, which waits for the
 * poke panel to finish with that data, empties the container and closes this UI.
 */
using System.Collections;
using UnityEngine;

public class SlotBonusGame_48 : BaseSlotBonusGame
{
    public enum GameType
    {
        ChoicePage = 1,
        BonusPoke = 2
    }

    int type;

    [HeavyDutyInspector.Comment("bonusGame戳戳樂的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject BonusPokeObj;
    SlotBonusPoke_48 BonusPoke;

    Json BonusData;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        type = (int)showData[0];
        switch ((SlotBonusGame_48.GameType)type)
        {
            case GameType.ChoicePage:
                break;
            case GameType.BonusPoke:
            default:
                BonusData = (Json)showData[1];
                yield return CoroutineV2.Single(CreateBonusPoke());
                break;
        }
    }

    public override void SetData(params object[] param)
    {
        // Only activates this object; the parameters are not read.
        gameObject.SetActive(true);
    }

    IEnumerator CreateBonusPoke()
    {
        // The creation callback assigns BonusPoke, so creation is skipped while it is still set.
        if (BonusPoke == null)
        {
            yield return CoroutineV2.Single(BaseGameUI.Create(BonusPokeObj, "Slot/UI/BonusGame/Bonus48/SlotBonusPoke_48", _controller, _baseState, _setting, (x) => BonusPoke = (SlotBonusPoke_48)x)).Start(null);
        }
    }

    protected override IEnumerator ImplementShow()
    {
        CoroutineV2.Single(StartBonusGame()).Start(null);
        yield break;
    }

    IEnumerator StartBonusGame()
    {
        switch ((SlotBonusGame_48.GameType)type)
        {
            case GameType.ChoicePage:
                break;
            case GameType.BonusPoke:
            default:
                yield return UIManager.Instance.Waiting(BonusPoke, BonusData);
                BonusPokeObj.ExRemoveAllChildren();
                break;
        }
        // Reached for every type, so a ChoicePage round closes at once.
        Close(null);
    }
}
