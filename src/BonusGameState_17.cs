using Common.Utils.DataFlowController;
using Slot.BonusGame.UI;
using UnityEngine;
using Common.Utils;

public class BonusGameState_17 : BaseBonusState
{
    public BonusGameState_17()
    {
    }
}
