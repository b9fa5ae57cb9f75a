/*
 * A clickable hat that shows a slot effect as its animation and reports its own id through a
 * callback when clicked. init must run before ChangeAni or OnClick_PokeHat, because both use the
 * controller and the callback that it stores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusPokeHat_17 : MonoBehaviour
{
    [HeavyDutyInspector.Comment("ani content", order = 0)]
    public GameObject AniContetnt;

    [HeavyDutyInspector.Comment("btn", order = 0)]
    public SimpleButton Btn;
    private int PokeID;

    private Action<int> _clickCallback;
    private SlotController _controller;

    public void init(int id, Action<int> fun, SlotController controller, int AniId)
    {
        PokeID = id;
        _clickCallback = fun;
        _controller = controller;

        ChangeAni(AniId);
    }

    public GameObject ChangeAni(int AniID)
    {
        // Clearing first means repeated calls leave only one animation under AniContetnt.
        AniContetnt.ExRemoveAllChildren();
        //創建玩法的動畫
        GameObject obj = _controller.GetSlotEffect(AniID).GetChild(0).gameObject;
        AniContetnt.ExAddChild(obj);
        return obj;
    }

    public void removeAni()
    {
        AniContetnt.ExRemoveAllChildren();
    }

    public void OnClick_PokeHat()
    {
        _clickCallback.Invoke(PokeID);
    }
}
