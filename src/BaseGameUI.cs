/*
 * Base for slot game panels: it takes the controller, base state and setting from its initial
 * data, and gives subclasses empty coroutine hooks to override for setup, respin setup, spin,
 * stop, click-stop and start or end animations. SetJpData fills the jackpot labels from game data.
 * The static Create wraps the three shared objects in a request that the UI manager builds into a
 * panel.
 */
using Engine;
using Engine.GameDatas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseGameUI : UIPanel
{
    [HeavyDutyInspector.Comment("JP(BIG 1 SUPER 2 MEGA 3 HUGE 4 JP 5)", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllJPText;
    protected SlotController _controller { get; set; }
    protected BaseState _baseState { get; set; }
    protected BaseSlotSetting _setting { get; set; }

    public bool IsInit { get; set; }

    protected override void ImplementInitial(object[] initData)
    {
        // The init array must hold the controller, state and setting at indexes 0, 1 and 2 in that
        // order; a wrong type at any index throws an invalid cast.
        _controller = (SlotController)initData[0];
        _baseState = (BaseState)initData[1];
        _setting = (BaseSlotSetting)initData[2];
    }

    public virtual void SetData(object[] initData)
    {
    }
    public virtual void ReSetData(Json datas)
    {
    }
    public virtual void RefreshUI()
    {
    }
    public virtual IEnumerator InitialUI()
    {
        yield break;
    }
    public virtual IEnumerator InitialUIByReSpin()
    {
        yield break;
    }

    protected virtual void TestCode()
    {

    }

    public virtual void SetJpData(int ID)
    {
        // Unity's null check, so a missing or destroyed label root turns the call into a no-op.
        if (!AllJPText)
            return;

        for (int i = 0; i < 5; i++)
        {
            // Children named Jp1 to Jp5 map to jackpot types 1 to 5, and a child that is missing
            // or has no Text is skipped; e.g. i = 2 looks up Jp3 and shows type 3 at the bet level
            // the common data holds for this ID.
            Transform text = AllJPText.transform.Find("Jp" + (i + 1).ToString());

            if (text != null)
                if (text.GetComponent<UnityEngine.UI.Text>() != null)
                {
                    text.GetComponent<UnityEngine.UI.Text>().text = GameDatasManager.Get<Common.Data.SlotData>().GetJP((SlotJackpotType)(i + 1), ID, SlotController.CommonData.GetBetLevel(ID)).ExFormatNumberWithComma();
                }
        }
    }

    public virtual IEnumerator Spin()
    {
        yield break;
    }
    public virtual IEnumerator Stop(Json results, Json elseDatas = null)
    {
        yield break;
    }
    public virtual IEnumerator ClickStop(Json results)
    {
        yield break;
    }
    public virtual IEnumerator StartGameAni()
    {
        yield break;
    }
    public virtual IEnumerator EndGameAni()
    {
        yield break;
    }

    public static IEnumerator Create(GameObject parent, string path, SlotController controller, BaseState state, BaseSlotSetting setting, Action<UIPanel> onComplete)
    {
        UIRequest_BaseGameUI request = new UIRequest_BaseGameUI(path, controller, state, setting);
        return UIManager.Instance.Create(parent, request, onComplete);
    }
}
