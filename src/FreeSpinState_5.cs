/*
 * Runs the free-spin rounds for a five-column roller that collects lights and turns symbols wild.
 * SetData fills the light-count-to-symbol table, the three light positions and the spin limit.
 * GetGameRunData sends the free-spin request and, on success, rewrites the slot ids flagged in the
 * roller's Wild_Change. In the step list, ShowChangAniBeforGet plays one animation per entry in
 * "light". Whenever the roller's totalLight reaches a multiple of 3, the roller is reset, its wild
 * change is set and the "conv" data is applied. That conversion goes through changeSlotData, which
 * overwrites GameRunData slot ids and returns the positions to animate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeSpinState_5 : BaseFreeSpinState
{
    /// <summary>
    /// A direct cast, so a roller of any other type throws here.
    /// </summary>
    protected FreeSpinRoller_5 _freeSpinRoller { get { return (FreeSpinRoller_5)_rollerType1; } }
    private Vector2[] LightXY { get; set; }
    private Json ChangeIdx;
    private readonly Dictionary<int, int> changeWildDic = new Dictionary<int, int>();

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // Keys 3 to 12 are light totals; the value rises at each multiple of 3. So 3 to 5 map to
        // 4, 6 to 8 map to 5, 9 to 11 map to 6, and 12 maps to 7.
        var i = 3;
        for (var j = 3; j <= 12; j++)
        {
            if (j % 3 == 0) i++;
            changeWildDic.Add(j, i);
        }

        // One position per row, chosen from a light value in ShowLightAni.
        LightXY = new[]
        {
            new Vector2(369, 108),
            new Vector2(369, -56),
            new Vector2(369, -216)
        };

        // Limit is the product of setting 1002 and one more than setting 1003; for example 10 and
        // 2 give 10 × 3 = 30.
        SpinLimitRound = (int)(Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002) *
                               (Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003) + 1));
    }

    protected override void CheckUseFunc()
    {
        // The light and conversion step runs before ShowResult, so wins are shown on the already
        // converted symbols.
        StepAction = new IEnumerator[] { CheckCanRun(), StopGetGameRunDataAni(), ShowChangAniBeforGet(), ShowResult(), CheckJp(), ShowAllRewardWin(), CheckBigWin(), ShowChangAniAfterGet(), CheckRetriggerFreeSpin() };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json
        {
            ["reel"] = Json.Parse("[]"),
            ["slot"] = Json.Parse("[]")
        };

        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Free-spin wheels are keyed 1000 plus the column, so column 1 reads entry 1001; the
            // main state uses the bare column number.
            var wheelData = (Json)Common.Settings.CSSettingsV3.Slot005.WheelClient[1000 + i]["symbol_list"];
            GameInData["reel"].AddItem(wheelData);
            // The start position is a random index between 0 and Count - 1 on that column's symbol
            // list.
            GameInData["slot"].AddItem(RandomEx.GetInt(0, wheelData.Count - 1));
        }

        yield return 0;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot5_FgSpinRequest();
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
            ChangeSlotData();
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    private void ChangeSlotData()
    {
        // Flag i stands for symbol id i + 4, so flag 0 turns id 4 into 14.
        for (var i = 0; i < _freeSpinRoller.Wild_Change.Length; i++)
            if (_freeSpinRoller.Wild_Change[i])
                ChangeSymbolWild(i + 4);
    }

    private void ChangeSymbolWild(int symbolID)
    {
        // Slot data is row-major with five columns, so positions where i % 5 is 0 (the first
        // column) are never changed.
        for (var i = 0; i < GameRunData["slot"].Count; i++)
            if (i % 5 >= 1 && i % 5 <= 5 && symbolID == (int)GameRunData["slot"][i])
                GameRunData["slot"][i] = symbolID + 10;
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        var data = GameRunData["light"];
        // Nothing plays once totalLight reaches 12, the last key of changeWildDic.
        if (data != null && _freeSpinRoller.totalLight < 12)
        {
            SlotController.SlotSoundPool.Play(5131);
            yield return CoroutineV2.Single(ShowLightAni(data)).Start();
        }
        yield return CheckGetMoneyReturnRunState();
    }

    private IEnumerator ShowLightAni(Json light)
    {
        var AniObj = _controller.GetSlotEffect(2).Find("light");
        AniObj.gameObject.SetActive(true);
        var lightObj = _controller.GetSlotEffect(2).Find("light3");
        lightObj.gameObject.SetActive(true);
        for (var i = 0; i < light.Count; i++)
        {
            // Light values map to rows through integer division: 4–8 give row 0, 9–13 give row 1,
            // 14–18 give row 2; values below 4 give -1 and index outside LightXY.
            var idx = ((int)light[i] + 1) / 5 - 1;
            lightObj.position = LightXY[idx];
            var ani = AniObj.gameObject.GetComponent<Animator>();
            // The clip name comes from lightAniName and uses the totalLight value that is current
            // before showGetLightUI runs.
            ani.Play(lightAniName(_freeSpinRoller.totalLight, (int)light[i]));
            SlotController.SlotSoundPool.Play(5132);
            // The wait uses the length of the controller's first clip, whichever state is playing.
            var clip = ani.runtimeAnimatorController.animationClips[0];
            yield return new WaitForSeconds(clip.length);
            _freeSpinRoller.showGetLightUI(light.Count);
            if (i == light.Count - 1) AniObj.gameObject.SetActive(false);
            // On every third light the roller is reset and wild change index totalLight / 3 - 1 is
            // set; for example a total of 6 gives index 1. Then the conversion plays.
            if (_freeSpinRoller.totalLight % 3 == 0)
            {
                _freeSpinRoller.ResetRollerData();
                _freeSpinRoller.SetWildChange(_freeSpinRoller.totalLight / 3 - 1);
                yield return CoroutineV2.Single(showConvAni()).Start();
            }
        }

        lightObj.gameObject.SetActive(false);
    }

    public override Json changeSlotData(Json datas, string id)
    {
        var outData = Json.Parse("[]");
        foreach (var data in datas)
        {
            // A position is returned only if its current id is 3 + totalLight / 3. For example, at
            // a total of 6 that is id 5, the same value changeWildDic gives. Every listed position
            // is then overwritten with the key id.
            if (4 + _freeSpinRoller.totalLight / 3 - 1 == (int)GameRunData["slot"][(int)data.Value])
                outData.AddItem(data.Value);
            GameRunData["slot"][(int)data.Value] = Convert.ToInt64(id);
        }

        return outData;
    }

    private IEnumerator showConvAni()
    {
        var data = GameRunData["conv"];
        var slotData = GameRunData["slot"];
        var idx = 0;

        if (data != null)
        {
            ChangeIdx = Json.Parse("[]");
            foreach (var d in data)
                foreach (var c in changeSlotData(d.Value, d.Key)) ChangeIdx.AddItem(c.Value);
            // The loop stops at the first position whose rewritten id equals the table value for
            // the current total. Earlier animations start without waiting; only the last is
            // awaited, held 0.5 s, and then ChangeAniObj is cleared.
            for (var i = 0; i < ChangeIdx.Count; i++)
            {
                idx = (int)ChangeIdx[i];
                if ((int)slotData[idx] == changeWildDic[_freeSpinRoller.totalLight]) break;
                if (i < ChangeIdx.Count - 1)
                    CoroutineV2.Single(RollerBase.AddChangeAniObj(idx, "2", changeWildDic[_freeSpinRoller.totalLight])).Start();
                else
                {
                    yield return CoroutineV2.Single(RollerBase.AddChangeAniObj(idx, "2",
                        changeWildDic[_freeSpinRoller.totalLight])).Start();
                    yield return new WaitForSeconds(0.5f);
                    _freeSpinRoller.ChangeAniObj.ExRemoveAllChildren();
                }

                _freeSpinRoller.ReSetSymbolSprit(idx);
            }
        }
    }

    private string lightAniName(int count, int lightIdx)
    {
        return "LightningType" + (count / 3 + 1) + "_" + ((lightIdx + 1) / 5);
    }

    protected override IEnumerator CheckRetriggerFreeSpin()
    {
        var freeData = GameRunData["free"];
        // Without "free" data the step ends with no sound and no retrigger.
        if (freeData == null) yield break;

        SlotController.SlotSoundPool.Play(5134);
        yield return CoroutineV2.Single(base.CheckRetriggerFreeSpin()).Start();
    }
}
