/*
 * Shows a slot's jackpot amounts in a one-jackpot or a three-jackpot layout, and animates them
 * when new values arrive. During the base SetUI, setJP runs setJPObj to pick the layout from
 * checkJP's list and then calls InitialJp, which the base calls once more afterwards. setJPObj
 * stores in _startJPIdx where this slot's texts begin in JpTx, and InitialJp and UpdateJpData both
 * rely on it.
 */
using Common.Data;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class MachineType_2 : SlotBetMachineTypeBase
{
    [Comment("JP 樣式-1或3", CommentType.Info)]
    public GameObject[] JPObj;

    [Comment("JP text", CommentType.Info)]
    public Text[] JpTx;

    [Comment("JP img", CommentType.Info)]
    public Sprite[] JpImg;

    [Comment("JP 素材", CommentType.Info)]
    public Image[] JpSource;

    /// <summary>
    /// Set to 0 for one jackpot and 1 for three, so three jackpots write JpTx[1] to JpTx[3]. It is
    /// -1 for no list or any other length, which makes both jackpot methods return at once.
    /// </summary>
    private int _startJPIdx;

    public override void SetUI(SlotMachineData data)
    {
        base.SetUI(data);
    }

    protected override void InitialJp()
    {
        if (_startJPIdx == -1) return;
        for (int i = 0; i < jpCount; i++)
        {
            oldJp[i] = GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(int)checkJP()[i], slotData.ID, GameDatasManager.Get<SlotData>().GetMaxBetLevel());
            // A value of zero or less leaves the text as it was.
            if (oldJp[i] > 0)
            {
                if (tweenMaxwin[i] != null)
                {
                    tweenMaxwin[i].Kill();
                }
                JpTx[_startJPIdx + i].text = NumberExtension.ExFormatNumberWithComma(oldJp[i]);
            }
        }
    }

    protected override void UpdateJpData(object[] param)
    {
        if (_startJPIdx == -1) return;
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
                    // Counts from the shown value to the new one over five seconds. oldJp changes
                    // only on completion, so a tween killed early leaves the next one starting
                    // from the older value. Auto kill is off so the stored handle stays valid for
                    // Kill.
                    tweenMaxwin[i] = DOTween.To(() => oldJp[idx], x =>
                    {
                        JpTx[_startJPIdx + idx].text = NumberExtension.ExFormatNumberWithComma(x);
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
        _startJPIdx = -1;

        if (checkJP() == null)
        {
            JPObj[0].SetActive(false);
            JPObj[1].SetActive(false);
            jpCount = 0;
        }
        else
        {
            if (checkJP().Count == 1)
            {
                _startJPIdx = 0;
                JPObj[0].SetActive(true);
                JPObj[1].SetActive(false);
                jpCount = 1;
            }
            else if (checkJP().Count == 3)
            {
                _startJPIdx = 1;
                JPObj[0].SetActive(false);
                JPObj[1].SetActive(true);
                // The badges use the second and third jackpot types minus one, so a type of 2
                // selects JpImg[1].
                JpSource[0].ExSetSprite(JpImg[(int)checkJP()[1] - 1]);
                JpSource[1].ExSetSprite(JpImg[(int)checkJP()[2] - 1]);
                jpCount = 3;
            }
        }
    }
}
