/*
 * Sets up the 4-row, 5-column reel grid of slot 4 and lights a column while a ready-hand runs on
 * it. Each Spin registers the run and stop handlers on the roller events before the base spin
 * starts. The handlers switch the matching Column child of slot effect 1 on and off.
 * FreeSpinRoller_4 extends this class and overrides both handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static EngineU5.UI.ImageExtension;
using static EngineU5.UI.GameObjectExtension;

public class Roller_4 : RollerType1
{
    protected override float AllLinWinShowTime { get { return 3.05f; } }
    protected override float LinWinShowTime { get { return 3.05f; } }

    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 2);
        SymbolContentWH = new Vector2[] { new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140) };
        SymbolWH = new Vector2[] { new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140), new Vector2(176, 140) };
        // Rows sit 142 apart for symbols 140 high, leaving a 2-unit gap between rows.
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 142), new Vector2(0, 142), new Vector2(0, 142),
            new Vector2(0, 142), new Vector2(0, 142) };
        ReelXY = new Vector3[] { new Vector2(-370, 195), new Vector2(-185, 195), new Vector2(0, 195), new Vector2(185, 195), new Vector2(370, 195) };
        
        ReadyHandSymbolType = new int[] { 2 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;

    }
    public override IEnumerator Spin()
    {
        // Registered before base.Spin so that events raised during the spin reach these handlers.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);


        yield return base.Spin();
    }

    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        // param[0] must be the reel index as an int. A null param, or no child named Column plus
        // that index, throws.
        int rollerIndex = (int)param[0];
        Transform tempLight = _controller.GetSlotEffect(1).Find("Column" + rollerIndex);
        tempLight.gameObject.SetActive(true);
    }
    protected virtual void ReadyHandAniStop(object[] param = null)
    {
        int rollerIndex = (int)param[0];
        Transform tempLight = _controller.GetSlotEffect(1).Find("Column" + rollerIndex);
        tempLight.gameObject.SetActive(false);
    }
}
