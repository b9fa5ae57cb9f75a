/*
 * Uses the base machine layout unchanged, with no jackpot display of its own.
 */
using Common.Data;
using Common.Settings;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MachineType_3 : SlotBetMachineTypeBase
{
    public override void SetUI(SlotMachineData data)
    {
        base.SetUI(data);
    }
}
