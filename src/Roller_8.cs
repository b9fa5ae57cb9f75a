/*
 * Lays out the game 8 board as 4 rows by 5 columns and drives its fades, ready-hand highlights and
 * symbol animations. FadeInAni sets a flag that the next ImplementShow consumes, so the fade-out
 * plays once. Symbol animations are labelled with a wild's multiplier, read from whichever state
 * class matches the game type. When reel 5 lands, a sound plays for each bonus symbol on it.
 */
using HeavyDutyInspector;
using UnityEngine;
using EngineU5;
using Common.Settings;
using System.Collections.Generic;

public class Roller_8 : RollerType1
{

	[Comment("fadeIn", CommentType.Info)]
	public GameObject FadeIn;
    [Comment("fadeOut", CommentType.Info)]
	public GameObject FadeOut;
	private bool showFree;

    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        // Symbols are 130 high on a 133 vertical pitch, and reels sit 193 apart horizontally,
        // centred on x = 0.
        SymbolContentWH = new Vector2[] { new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130) };
       SymbolWH = new Vector2[] { new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130), new Vector2(182, 130) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 133f),  new Vector2(0f, 133f), new Vector2(0f, 133f), new Vector2(0f, 133f), new Vector2(0f, 133f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        // Symbol type 5 drives the ready hand; in MainState_8.SymbolType that value is Scatter.
        ReadyHandSymbolType = new int[] { 5 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 1, 0, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
		// Both fade objects start hidden, so nothing shows until FadeInAni or ImplementShow
		// activates one.
		FadeIn.SetActive(false);
		FadeOut.SetActive(false);
	}

    protected override System.Collections.IEnumerator ImplementShow()
    {
		// Without a preceding FadeInAni the show does nothing; after one, the fade-out plays for
		// its first clip's length and the flag is reset, so it plays only once.
		if(!showFree){
            yield break;
        }
		FadeIn.SetActive(false);
		FadeOut.SetActive(true);
		var ani = FadeOut.transform.Find("Effect").GetComponent<Animator>();
        float num = ani.runtimeAnimatorController.animationClips[0].length;
		yield return CoroutineV2.WaitTime(num).Start();
		FadeOut.SetActive(false);
        showFree = false;
	}

	public System.Collections.IEnumerator FadeInAni(){
		showFree = true;
		FadeOut.SetActive(false);
		FadeIn.SetActive(true);
		var ani = FadeOut.transform.Find("Effect").GetComponent<Animator>();
        float num = ani.runtimeAnimatorController.animationClips[0].length;
		yield return CoroutineV2.WaitTime(num).Start();
	}

    public override System.Collections.IEnumerator Spin()
    {
        // Ready-hand events toggle the matching Column child of slot effect 1, where param[0] is
        // the reel number.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
		SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        return base.Spin();

    }
    
    private void ReadyHandAniRun(object[] param = null){
        int reel = (int)param[0];
        Transform slotReadyHandEffect = _controller.GetSlotEffect(1).Find("Column"+reel);
        slotReadyHandEffect.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param=null){
		int reel = (int)param[0];
		Transform slotReadyHandEffect = _controller.GetSlotEffect(1).Find("Column"+reel);
		slotReadyHandEffect.gameObject.SetActive(false);		
    }

    public override void ShowSymBolAni(Json indexCon)
    {
        int indexCount = indexCon.Count;
        if (indexCount == 0)
        {
            return;
        }
        
        foreach (var indexData in indexCon)
        {
            int index = (int) indexData.Value;
            int symbolValue = (int) _baseState.GameRunData["slot"][index];
            if (_baseState.TypeGame == GameType.MAIN)
            {
                MainState_8 mainState = (MainState_8) _baseState;
                // A multiplier label is used only for a Wild that has a scale entry; every other
                // symbol, including wilds off winning lines, gets "1".
                if (symbolValue != (int) MainState_8.SymbolType.Wild || !mainState.ScaleDataByIndex.ContainsKey(index))
                {
                    CoroutineV2.StartCoroutine(showCurSymbolAni(index, "1"));
                }
                else
                {
                    CoroutineV2.StartCoroutine(showCurSymbolAni(index, mainState.ScaleDataByIndex[index].ToString()));
                }
            }
            else
            {
                // Any game type other than MAIN is treated as free spin and cast to
                // FreeSpinState_8.
                FreeSpinState_8 freeSpinState = (FreeSpinState_8) _baseState;
                if (symbolValue != (int) MainState_8.SymbolType.Wild || !freeSpinState.ScaleDataByIndex.ContainsKey(index))
                {
                    CoroutineV2.StartCoroutine(showCurSymbolAni(index, "1"));
                }
                else
                {
                    CoroutineV2.StartCoroutine(showCurSymbolAni(index, freeSpinState.ScaleDataByIndex[index].ToString()));
                }
            }
        }
    }

    protected override System.Collections.IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        if (reelIndex == 5)
        {
            int checkSlotNum = 0;
            for (int rowCount = 0; rowCount < this.RollerRowNum; rowCount++)
            {
                // Row-major index of reel 5 in row rowCount: for row 2 it is 4 + 2 × 5 = 14.
                checkSlotNum = reelIndex - 1 + rowCount * this.RollerColumnNum;
                if ((int)_baseState.GameRunData["slot"][checkSlotNum] == (int)MainState_8.SymbolType.Bonus)
                {
                    int soundIntonationStartID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo);
                    // The sound plays once per bonus symbol on the reel, before the base bounce
                    // runs.
                    SlotController.SlotSoundPool.Play(soundIntonationStartID);
                }
            }
        }
		yield return base.ReelAniEndToRunBeforBounce(reelIndex);
    }
}
