/*
 * Base behaviour for the machine part of the bet selection panel: it stores the slot, shows its
 * machine image and calls the jackpot hooks that subclasses override. SetUI stores the slot first,
 * because leftStyle, checkJP and type all look the slot up by slotID. OnDestroy kills any tween
 * the subclasses leave in tweenMaxwin.
 */
using Common.Data;
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SlotBetMachineTypeBase : MonoBehaviour
{
    [Comment("機台樣式", CommentType.Info)]
    public RawImage SlotImg;

    protected int slotID;
    protected bool showJp;
    protected SlotMachineData slotData;
    protected int jpCount;
    protected double[] oldJp = new double[5];
    protected Tween[] tweenMaxwin = new Tween[5];

    protected Json leftStyle
    {
        get
        {
            return CSSettingsV3.Slotset[slotID].LeftStyle;
        }
    }

    private void Awake()
    {
        SlotData.JpEvent.AddCallback(UpdateSlotType.JP, UpdateJpData);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < tweenMaxwin.Length; i++)
        {
            if (tweenMaxwin[i] != null)
            {
                tweenMaxwin[i].Kill();
            }
        }
        SlotData.JpEvent.RemoveCallback(UpdateSlotType.JP, UpdateJpData);
    }

    public virtual void SetUI(SlotMachineData data)
    {
        slotData = data;
        slotID = slotData.ID;
        SetSlotImg();
        setJP();
        InitialJp();
    }

    protected virtual void UpdateJpData(object[] param) { }
    protected virtual void InitialJp() { }
    protected virtual void setJP()
    {
        InitialJp();
    }

    protected Json checkJP()
    {
        // The style's second entry is the jackpot list. With one entry or none, null means the
        // slot has no jackpot.
        if (leftStyle.Count > 1)
        {
            return leftStyle[1];
        }
        return null;
    }

    protected int type()
    {
        return (int)leftStyle[0];
    }

    //取得圖片
    private void SetSlotImg()
    {
        // For example, type 2 and slot 7 give images/Lobby/MScreen/2/7.
        SlotImg.ExSetTexture(string.Format("images/Lobby/MScreen/{0}/{1}", type(), slotID));
    }
}
