/*
 * Panel for slot 35's bonus pick. SetData stores the MainState_35 passed by Roller_35, and
 * OnClickBonus forwards the card number to its ClickBonus, so SetData has to run first. Ready and
 * hide do nothing here.
 */
using Common.Settings;
using System.Collections;
using UnityEngine;

public class SlotBonusGame_35 : BaseSlotBonusGame
{
    MainState_35 _mainState;
    public override void SetData(params object[] param)
    {
        _mainState = (MainState_35)param[0];
    }
    /// <summary>
    /// id is the 1-based card number that MainState_35 compares with the loop index plus one.
    /// </summary>
    public void OnClickBonus(int id) {
        _mainState.ClickBonus(id);
    }
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
    }
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        yield break;
    }
    protected override IEnumerator ImplementHide(object[] hideData)
    {
        yield break;
    }
}
