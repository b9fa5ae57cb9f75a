using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Roller_12 : RollerType1
{
    /// <summary>
    /// 這一轉的中獎金額 (連線 + Scatter)
    /// </summary>
    public double WinMoney
    {
        get
        {
            double money = 0;
            Json data = _baseState.GameRunData;
            if (data == null)
            {
                return 0;
            }
            if (data["line"] != null)
            {
                foreach (KeyValuePair<string, Json> each in data["line"])
                {
                    money += each.Value[2];
                }
            }
            if (data["scatter"] != null)
            {
                foreach (KeyValuePair<string, Json> each in data["scatter"])
                {
                    money += each.Value[1];
                }
            }
            return money;
        }
    }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0.0f, -20.0f);
        SymbolContentWH = new Vector2[5] { new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f) };
        SymbolWH = new Vector2[5] { new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f), new Vector2(160.0f, 160.0f) };
        SymbolContentSpaceXY = new Vector3[5] { new Vector2(0.0f, 165.0f), new Vector2(0.0f, 165.0f), new Vector2(0.0f, 165.0f), new Vector2(0.0f, 165.0f), new Vector2(0.0f, 165.0f) };
        ReelXY = new Vector3[5] { new Vector2(-340.0f, 165.0f), new Vector2(-170.0f, 165.0f), new Vector2(0.0f, 165.0f), new Vector2(170.0f, 165.0f), new Vector2(340.0f, 165.0f) };
        ReadyHandSymbolType = new int[1] { (int)MainState_12.SymbolType.Free };
        ReadyHandSymbolTypeOfNum = new int[1] { 1 };
        WillShowReadyHandSymbolMaximum = new int[5] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// 滾輪用機台自己的 Reel (ReelByRoller_12)
    /// </summary>
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_12");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// 中獎的表演: 中獎音效
    /// </summary>
    public IEnumerator WinFun()
    {
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
        yield break;
    }

    /// <summary>
    /// 等 delay 秒後播放音效
    /// </summary>
    public IEnumerator PlaySound(float delay, int soundId)
    {
        yield return CoroutineV2.WaitTime(delay).Start();
        SlotController.SlotSoundPool.Play(soundId);
    }
}
