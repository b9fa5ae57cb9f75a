/*
 * Shows every jackpot of the slot in one container, with one text per jackpot in list order. The
 * base SetUI, which this class keeps, runs setJPObj to show the container and set jpCount before
 * InitialJp writes the current amounts at the maximum bet level. UpdateJpData then animates later
 * changes, but only for this slot's ID.
 */
using Common.Data;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MachineType_5 : SlotBetMachineTypeBase
{
    [Comment("JP容器", CommentType.Info)]
    public GameObject JPObj;

    [Comment("JP text", CommentType.Info)]
    public Text[] JpTx;

    protected override void InitialJp()
    {
        if (checkJP() == null) return;
        for (int i = 0; i < jpCount; i++)
        {
            oldJp[i] = GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(int)checkJP()[i], slotData.ID, GameDatasManager.Get<SlotData>().GetMaxBetLevel());
            if (oldJp[i] > 0)
            {
                if (tweenMaxwin[i] != null)
                {
                    tweenMaxwin[i].Kill();
                }
                // Text i matches list entry i, so JpTx needs as many entries as the list. The base
                // arrays hold five, so at most five jackpots fit.
                JpTx[i].text = NumberExtension.ExFormatNumberWithComma(oldJp[i]);
            }
        }
    }

    protected override void UpdateJpData(object[] param)
    {
        if (checkJP() == null) return;
        if (slotData != null)
        {
            var id = (int)param[0];
            if (id == slotData.ID)
            {
                for (int i = 0; i < jpCount; i++)
                {
                    var idx = i;
                    var nowJp = GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(int)checkJP()[i], slotData.ID, GameDatasManager.Get<SlotData>().GetMaxBetLevel());

                    if (tweenMaxwin[i] != null)
                    {
                        tweenMaxwin[i].Kill();
                    }
                    // Counts from the shown value to the new one over five seconds. oldJp is set
                    // only on completion, and auto kill is off so the stored handle can still be
                    // killed.
                    tweenMaxwin[i] = DOTween.To(() => oldJp[idx], x =>
                    {
                        JpTx[idx].text = NumberExtension.ExFormatNumberWithComma(x);
                    }, nowJp, 5).OnComplete(() =>
                    {
                        oldJp[idx] = nowJp;
                    }).SetAutoKill(false);
                }
            }
        }
    }
    protected override void setJP()
    {
        setJPObj();
        base.setJP();
    }

    private void setJPObj()
    {
        if (checkJP() == null)
        {
            JPObj.SetActive(false);
            jpCount = 0;
        }
        else
        {
            JPObj.SetActive(true);
            jpCount = checkJP().Count;
        }
    }
}
