using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;

public class Roller_10 : RollerType1
{
    [Comment("上方的動畫 (免費遊戲時淡出)", CommentType.Info)]
    public Animator TopAni;

    [Comment("雲 (0: 主遊戲, 1: 免費遊戲)", CommentType.Info)]
    public GameObject[] CloudObj;

    [Comment("上方的內容", CommentType.Info)]
    public GameObject[] contentObj;

    //珠子遊戲 (SlotBonusGame_10)
    private const string BeadGamePath = "Slot/UI/BonusGame/Bonus10/SlotBonusGame_10";

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 3;
        maskXY = new Vector2(0f, -20f);
        SymbolContentWH = new Vector2[] { new Vector2(200f, 150f), new Vector2(200f, 150f), new Vector2(200f, 150f) };
        SymbolWH = new Vector2[] { new Vector2(200f, 150f), new Vector2(200f, 150f), new Vector2(200f, 150f) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 152f), new Vector2(0f, 152f), new Vector2(0f, 152f) };
        ReelXY = new Vector3[] { new Vector2(-230f, 152f), new Vector2(0f, 152f), new Vector2(230f, 152f) };
        ReadyHandSymbolType = new int[] { (int)MainState_10.SymbolType.Bonus };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// 滾輪用機台自己的 Reel (ReelByRoller_10: 連續的 Wild)
    /// </summary>
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_10");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// 珠子遊戲: bonusData = [[Bonus 的位置], [輪帶 id, 停輪 index], 獎金]; 開珠子的滾輪, 轉到停輪 index, 演出停到的圖標後關閉
    /// </summary>
    public IEnumerator CallBeadGame(Json bonusData)
    {
        int wheelId = (int)bonusData[1][0];
        int stopIndex = (int)bonusData[1][1];

        SlotBonusGame_10 beadGame = null;
        yield return CoroutineV2.Single(BaseGameUI.Create(_controller.SlotBonusGameContent, BeadGamePath, _controller, _baseState, _setting, (x) =>
        {
            beadGame = (SlotBonusGame_10)x;
        })).Start();
        beadGame.SetData(new object[] { wheelId, _setting.SourceBonus });
        yield return CoroutineV2.Single(UIManager.Instance.Show(beadGame)).Start();

        //停到的圖標 (#bonus_symbol 的 id): 滾輪停在它
        int symbolId = (int)beadGame.RollerData[stopIndex];
        yield return CoroutineV2.Single(beadGame.Run(symbolId)).Start();

        yield return CoroutineV2.Single(beadGame.ShowSymBolAni(symbolId)).Start();
        yield return CoroutineV2.Single(beadGame.EndSymBolAni()).Start();

        yield return CoroutineV2.Single(UIManager.Instance.Hide(beadGame)).Start();
        Destroy(beadGame.gameObject);
    }
}
