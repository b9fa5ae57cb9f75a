using System.Collections;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_58 : RollerType1
{
    [Comment("鳳凰飛過盤面的動畫", CommentType.Info)]
    public GameObject phoenixFlyAni;

    [Comment("各軸起火的動畫(一軸一個子物件)", CommentType.Info)]
    public GameObject rollerFireOpenAni;

    [Comment("各軸熄火的動畫(一軸一個子物件)", CommentType.Info)]
    public GameObject rollerFireCloseAni;

    /// <summary>
    /// 鳳凰轉場
    /// </summary>
    public GameObject phoenixChangeSceneAni
    {
        get { return _controller.GetSlotEffect(7).GetChild(0).gameObject; }
    }

    /// <summary>
    /// 鳳凰飛不飛 (依機率)
    /// </summary>
    protected PhoenixCheck phoenixCheck = new PhoenixCheck();

    /// <summary>
    /// 這一轉鳳凰會飛過盤面 (盤面有Wild)
    /// </summary>
    private bool isPhoenixFly;

    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0f, -224f);
        SymbolContentWH = new Vector2[] { new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f) };
        SymbolWH = new Vector2[] { new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f), new Vector2(140f, 110f) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 110f), new Vector2(0f, 110f), new Vector2(0f, 110f), new Vector2(0f, 110f), new Vector2(0f, 110f) };
        ReelXY = new Vector3[] { new Vector2(-284f, 135f), new Vector2(-142f, 135f), new Vector2(0f, 135f), new Vector2(142f, 135f), new Vector2(284f, 135f) };
        ReadyHandSymbolType = new int[0];
        ReadyHandSymbolTypeOfNum = new int[1];
        WillShowReadyHandSymbolMaximum = new int[5];
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load<GameObject>("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = Resources.Load<GameObject>("Slot/UI/Symbol/McSymbolType_58");
    }

    /// <summary>
    /// 停輪前 (已有這一轉的盤面) 檢查鳳凰要不要飛過
    /// </summary>
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        yield return CoroutineV2.Single(PhoenixFlyCheck()).Start();
        if (isPhoenixFly)
        {
            phoenixFlyAni.SetActive(true);
            yield return CoroutineV2.WaitTime(2f).Start();
            phoenixFlyAni.SetActive(false);
        }
        yield return base.Stop(results, readyHand);
    }

    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        ShowChosenSymAni(reelIndex);
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start();
    }

    protected void ReadyHandAniRun(object[] param = null)
    {
        int reelIndex = (int)param[0];
        _controller.GetSlotEffect(1).Find("Column" + reelIndex).gameObject.SetActive(true);
    }

    protected void ReadyHandAniStop(object[] param = null)
    {
        int reelIndex = (int)param[0];
        _controller.GetSlotEffect(1).Find("Column" + reelIndex).gameObject.SetActive(false);
    }

    /// <summary>
    /// 停輪時該軸的Scatter(14)演出
    /// </summary>
    protected virtual void ShowChosenSymAni(int reelIndex)
    {
        for (int i = 0; i < RollerRowNum; i++)
        {
            int index = reelIndex - 1 + i * RollerColumnNum;
            if ((int)_baseState.GameRunData["slot"][index] == 14)
            {
                CoroutineV2.Single(showAniInSymbol(index, "2", 0)).Start();
            }
        }
    }

    /// <summary>
    /// 轉動前檢查這一轉的盤面鳳凰要不要飛
    /// </summary>
    protected virtual IEnumerator PhoenixFlyCheck()
    {
        isPhoenixFly = false;
        for (int i = 0; i < _baseState.GameRunData["slot"].Count; i++)
        {
            if ((int)_baseState.GameRunData["slot"][i] == 2)
            {
                yield return CoroutineV2.Single(PhoenixRealOrFakeCheck()).Start();
                yield break;
            }
        }
    }

    protected virtual IEnumerator PhoenixRealOrFakeCheck()
    {
        PhoenixFlyChance(1);
        yield break;
    }

    /// <summary>
    /// 鳳凰飛的機率: fixed 1001 + cvIndex 的 c value (百分比)
    /// </summary>
    protected virtual bool PhoenixFlyChance(int cvIndex)
    {
        isPhoenixFly = phoenixCheck.PhoenixRealFly((int)CSSettingsV3.SlotFixedCvalue(_setting.ID, 1001 + cvIndex));
        return isPhoenixFly;
    }
}

/// <summary>
/// 鳳凰真飛/假飛的機率判斷
/// </summary>
public class PhoenixCheck
{
    public bool PhoenixRealFly(int percent)
    {
        return RandomEx.GetInt(0, 100) < percent;
    }

    public bool PhoenixFakeFly(int percent)
    {
        return RandomEx.GetInt(0, 100) < percent;
    }
}
