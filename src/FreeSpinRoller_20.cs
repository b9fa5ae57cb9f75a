/*
 * Drives the free-spin reel view of this slot game on top of the RollerType1 reel logic: it
 * attaches effect prefabs, tracks a frog, three bird groups and a bomb, and plays their animations
 * when the free-spin state calls in. SetParams runs Initial first, which instantiates the effects
 * and caches the child objects that every later method indexes, so nothing else works before it.
 * Reel-stop hooks read the "bomb" entries of GameRunData to flash the border and play bomb symbol
 * animations, while FreeSpinState_20 drives AddEnermy, KillEnermy, BreakBomb and ShowGetJPEffect.
 * A four-segment bar counter is shared: particles from ShowGetJPEffect fill it and each attack or
 * bomb break drains one segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// Enemy arrays use index 0..2 for bird groups A, B and C and index 3 for the bomb, matching the
/// Comment attributes.
/// </summary>
public class FreeSpinRoller_20 : RollerType1
{
    //刷新敵人固定數量的text
    [Comment("Enemy Number Text 0:A 1:B 2:C 3:Bomb", CommentType.Info)]
    public Text[] enemysNumText;
    //刷新敵人錢錢的text
    [Comment("Enemy Money Text 0:A 1:B 2:C 3:Bomb", CommentType.Info)]
    public Text[] enemysMoneyText;
    /// <summary>
    /// Mirrors the bomb money text (index 3) whenever SetEnemysMoneyText writes it.
    /// </summary>
    public Text bombMoneyTextBG;

    public GameObject numEffect;    //addChild 出來左右各一顆(17)(這是放text的)
    /// <summary>
    /// Rebuilt in Initial with four entries looked up from the two effect 17 instances, so any
    /// Inspector assignment is replaced.
    /// </summary>
    public GameObject[] normalNumEffect;
    public GameObject[] maxNumEffect;

    public GameObject characterAniObj;  //青蛙(7)、3隻鳥(8, 9, 10)、炸彈(12)放在這
    /// <summary>
    /// Frog transform and animator are cached in Initial from the first child of the "7(Clone)"
    /// instance; SetFrogStandPos moves the transform, and the attack methods fire triggers on the
    /// animator.
    /// </summary>
    private Transform frogTrans;
    private Animator frogAnimtr;
    [SerializeField]
    private Transform[] frogStandPos;   //link青蛙可以站著的位置
    /// <summary>
    /// Index into frogStandPos of the frog's current spot; SetFrogStandPos compares against it to
    /// skip a jump to the same spot.
    /// </summary>
    public int originStandPos;

    /// <summary>
    /// Jagged array filled in Initial: group A has 2 birds and B and C have 3 each, so a requested
    /// count is clamped to the group's length before activation.
    /// </summary>
    private GameObject[][] birds;   //link 出來
    /// <summary>
    /// Three bomb sizes, with at most one active at a time; ChangeBombSize picks which.
    /// </summary>
    private GameObject[] bomb;      //link 出來

	/// <summary>
	/// Duration of the horizontal tween in SetFrogStandPos; the coroutine itself waits a fixed 0.84
	/// s whatever this is.
	/// </summary>
	public float frogMoveTime;

    public GameObject exitFreeSpinEffect;   //加在13上
    public GameObject whiteBG;  //轉onWhiteBG
    public GameObject borderAni;
    public GameObject otherEffect;

    public GameObject particleObj;
    public Ease particleEase;
    public float particleMoveTime;
    /// <summary>
    /// Delay between launching successive particles in ShowGetJPEffect.
    /// </summary>
    public float particleMoveGap;
    /// <summary>
    /// Delay, counted from the particle launch, before the collected symbol's animation objects are
    /// destroyed.
    /// </summary>
    public float particleMoveOutTime;

    private GameObject jpBar;   //link出來
    public AnimationCurve aniCurve;
    /// <summary>
    /// Number of lit bar segments, kept between 0 and 4 to match the bar children named "1" to "4".
    /// </summary>
    private int barEnergyNum;

    public GameObject freeSpinRollerMask;   //freespin出來的遮罩

    /// <summary>
    /// Local position and uniform scale applied to the bomb number text each time it is reparented
    /// onto a bomb, since the new parent changes its local frame.
    /// </summary>
    Vector3 bombTextPos = new Vector3(-5f, -19.5f, 0f);
    float bombTextScale = 1.3f;
    protected override void SetParams()
    {
        // Initial must run before the layout values so the effect instances and cached references
        // exist; it reads Inspector fields and the controller's slot effects.
        Initial();

        // 小方塊陣列(列數RollerRowNum + 1列, 行數RollerColumnNum + 1行)
        RollerRowNum = 3;
        // 3 rows by 5 reels; RemoveSymbolAniButJP walks RollerColumnNum * RollerRowNum = 15
        // symbols, and the bomb and JP code maps a symbol index to its reel with index % 5.
        RollerColumnNum = 5;

        maskXY = new Vector2(-3f, -104f);

        // 設定小方塊寬高(跟上面:列數RollerRowNum + 1列, 行數RollerColumnNum + 1行 要一樣)
        SymbolContentWH = new Vector2[5] { new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f) };

        // 設定小方塊容器的寬高(跟上面:列數RollerRowNum + 1列, 行數RollerColumnNum + 1行 要一樣)
        SymbolWH = new Vector2[5] { new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f), new Vector2(172f, 122f) };

        // 設定小方塊容器間距(代表間格)(跟上面:列數RollerRowNum + 1列, 行數RollerColumnNum + 1行 要一樣)
        SymbolContentSpaceXY = new Vector3[5] { new Vector2(0, 122), new Vector2(0, 122), new Vector2(0, 122), new Vector2(0, 122), new Vector2(0, 122) };

        // 設定Reel' 座標(跟上面:列數RollerRowNum + 1列, 行數RollerColumnNum + 1行 要一樣)
        ReelXY = new Vector3[5] { new Vector2(-344f, 122f), new Vector2(-172f, 122f), new Vector2(0, 122f), new Vector2(172f, 122f), new Vector2(344f, 122f) };

        ReadyHandSymbolType = new int[1] { 1 };// 此處為只有進Freegame才會出現ReadyHand要放的值
        ReadyHandSymbolTypeOfNum = new int[1];// 此處為只有Normal Game才會出現ReadyHand要放的值
        // One zero per reel, five entries for the five reels.
        WillShowReadyHandSymbolMaximum = new int[5] { 0, 0, 0, 0, 0 };
        AllWinFreeGameSymbolNum = 0;
        WinFreeGameNum = 0;
        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// Registers the ready-hand callbacks before every spin and then runs the base spin to
    /// completion.
    /// </summary>
    public override IEnumerator Spin()
    {
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        yield return base.Spin();
    }

    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        // param[0] carries the column number; the matching "Column" + number child of slot effect
        // 1 is shown here and hidden in ReadyHandAniStop, and a missing child is ignored.
        int col = (int)param[0];
        Transform effectParent = _controller.GetSlotEffect(1).Find("Column" + col);
        if (effectParent != null)
        {
            effectParent.gameObject.SetActive(true);
        }
    }
    protected virtual void ReadyHandAniStop(object[] param = null)
    {
        int col = (int)param[0];
        Transform effectParent = _controller.GetSlotEffect(1).Find("Column" + col);
        if (effectParent != null)
        {
            effectParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when free spins open: sizes the bomb from enemyStartNum[3] and resets the overlays that
    /// the reel-stop hooks turn on. After 0.5 s it reveals the starting birds, then waits another
    /// 0.75 s so the caller sees the full sequence.
    /// </summary>
    public override IEnumerator StartGameAni()
    {
        //進入freespin時把bomb還有鳥的數量刷新成最新
        ChangeBombSize(((FreeSpinState_20)_baseState).enemyStartNum[3]);

        // ChangeBombSize already moved the text under the active bomb; it is made visible again
        // here because BombHit hides it, and its position and scale are set again.
        enemysNumText[3].gameObject.SetActive(true);
        enemysNumText[3].transform.localPosition = bombTextPos;
        enemysNumText[3].transform.localScale = new Vector3(bombTextScale, bombTextScale, bombTextScale);

        otherEffect.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

        otherEffect.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);

        freeSpinRollerMask.SetActive(false);

        // Start hidden; ReelAniEndToRunBeforBounce turns both on when a bomb lands.
        whiteBG.SetActive(false);
        borderAni.SetActive(false);

        yield return CoroutineV2.WaitTime(0.5f);

        for (int i = 0; i < birds.Length; i++)
        {
            // Clamp to the group size: e.g. enemyStartNum[1] = 5 with 3 B birds activates 3, and a
            // count of 0 activates none. Birds that are already active are not hidden here.
            int range = ((FreeSpinState_20)_baseState).enemyStartNum[i] <= birds[i].Length ? ((FreeSpinState_20)_baseState).enemyStartNum[i] : birds[i].Length;

            Debug.Log("enemyStartNum is " + ((FreeSpinState_20)_baseState).enemyStartNum[i]);
            Debug.Log("activeEnemyNum is " + range);

            for (int j = 0; j < range; j++)
            {
                birds[i][j].SetActive(true);
            }
        }

        yield return CoroutineV2.WaitTime(0.75f);
    }
    
    /// <summary>
    /// After the base pre-bounce step, checks every entry in the "bomb" data. Each value is a
    /// symbol index, and index % 5 + 1 gives its 1-based reel, e.g. 7 → 7 % 5 = 2 → reel 3. For
    /// each bomb on the stopping reel it waits 0.1 s and turns on the white background and border;
    /// null bomb data skips this.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start();

        Json bombData = _baseState.GameRunData["bomb"];

        if (bombData != null)
        {
            foreach (KeyValuePair<string, Json> jp in bombData)
            {
                int symbolReelIndex = (int)jp.Value % 5 + 1;
                if (symbolReelIndex == reelIndex)
                {
                    yield return CoroutineV2.WaitTime(0.1f);

                    whiteBG.SetActive(true);
                    borderAni.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same reel mapping as the pre-bounce hook; for each bomb on this reel it starts that
    /// symbol's "1" animation without waiting, so the reel stop is not delayed.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
        Json bombData = _baseState.GameRunData["bomb"];

        if (bombData != null)
        {
            foreach (KeyValuePair<string, Json> jp in bombData)
            {
                int symbolReelIndex = (int)jp.Value % 5 + 1;
                if (symbolReelIndex == reelIndex)
                {
                    CoroutineV2.Single(showCurSymbolAni((int)jp.Value, "1", 0)).Start();
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Credits the win once, then repeats the highlight AllLinWinShowTimes times. Each pass shows
    /// the first symbol of every winning entry, shows the line money only for a positive win, waits
    /// AllLinWinShowTime and clears. The hide gap falls only between passes, e.g. 3 passes give 3
    /// shows and 2 gaps; with 0 passes only the coin display and the final clear run.
    /// </summary>
    public override IEnumerator AllWayWin(Json data, double money)
    {
        ShowGetCoin(money);
        MoneyAni(money, 0.3f);

        int compleTimes = 0;
        while (compleTimes < AllLinWinShowTimes)
        {
            foreach (KeyValuePair<string, Json> jp in data)
            {
                ShowSymBolAni(jp.Value[0]);
            }

            if(money > 0)
                LineMoneyObj.SetActive(true);

            yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();

            LineMoneyObj.SetActive(false);
            RemoveSymbolAniButJP();

            if (compleTimes + 1 < AllLinWinShowTimes)
                yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start();

            ++compleTimes;
        }

        RemoveSymbolAniButJP();
    }

    /// <summary>
    /// Index 3 is the bomb, whose text is also copied to the background label.
    /// </summary>
    public void SetEnemysMoneyText(int index, double money)
    {
        enemysMoneyText[index].text = money.ExFormatNumberWithComma();

        if(index == 3)
        {
            bombMoneyTextBG.text = enemysMoneyText[index].text;
        }
    }

    /// <summary>
    /// Only the bomb count changes colour, using one colour from 10 upward and another below; bird
    /// counts keep their colour.
    /// </summary>
    public void SetEnemysNumberText(int index, int num)
    {
        if(index == 3)
        {
            if(num >= 10)
            {
                enemysNumText[index].text = num.ToString();
                enemysNumText[index].color = "#ff0101".GetColorFromHex();
            }
            else
            {
                enemysNumText[index].text = num.ToString();
                enemysNumText[index].color = "#4df0ff".GetColorFromHex();
            }
        }
        else
        {
            enemysNumText[index].text = num.ToString();
        }
    }

    /// <summary>
    /// Instantiates effect prefabs under Inspector containers and caches the objects later methods
    /// use. The Find paths expect children whose names carry a "(Clone)" suffix, and the arrays
    /// built here fix the group sizes at 2, 3 and 3 birds and 3 bombs.
    /// </summary>
    private void Initial()
    {
        enemysNumText[3].gameObject.ExAddChild(_controller.GetSlotEffect(18).GetChild(0).gameObject);

        numEffect.ExAddChild(_controller.GetSlotEffect(17).GetChild(0).gameObject);
        numEffect.ExAddChild(_controller.GetSlotEffect(17).GetChild(1).gameObject);

        normalNumEffect = new GameObject[4];
        normalNumEffect[0] = numEffect.transform.Find("Normal(Clone)/A").gameObject;
        normalNumEffect[1] = numEffect.transform.Find("Normal(Clone)/B").gameObject;
        normalNumEffect[2] = numEffect.transform.Find("Normal(Clone)/C").gameObject;
        normalNumEffect[3] = numEffect.transform.Find("Normal(Clone)/C").gameObject;
        maxNumEffect = new GameObject[4];
        maxNumEffect[0] = numEffect.transform.Find("Max(Clone)/A").gameObject;
        maxNumEffect[1] = numEffect.transform.Find("Max(Clone)/B").gameObject;
        maxNumEffect[2] = numEffect.transform.Find("Max(Clone)/C").gameObject;
        maxNumEffect[3] = numEffect.transform.Find("Max(Clone)/C").gameObject;

        characterAniObj.ExAddChild(_controller.GetSlotEffect(10).gameObject);
        characterAniObj.ExAddChild(_controller.GetSlotEffect(9).gameObject);
        characterAniObj.ExAddChild(_controller.GetSlotEffect(8).gameObject);
        characterAniObj.ExAddChild(_controller.GetSlotEffect(7).gameObject);
        characterAniObj.ExAddChild(_controller.GetSlotEffect(12).gameObject);
        // Only the frog (the first child of the 7 instance) starts visible; all bird objects start
        // hidden until AddEnermy or StartGameAni activates them.
        characterAniObj.transform.Find("7(Clone)").GetChild(0).gameObject.SetActive(true);

        characterAniObj.transform.Find("8(Clone)").GetChild(0).gameObject.SetActive(false);
        characterAniObj.transform.Find("8(Clone)").GetChild(1).gameObject.SetActive(false);

        characterAniObj.transform.Find("9(Clone)").GetChild(0).gameObject.SetActive(false);
        characterAniObj.transform.Find("9(Clone)").GetChild(1).gameObject.SetActive(false);
        characterAniObj.transform.Find("9(Clone)").GetChild(2).gameObject.SetActive(false);

        characterAniObj.transform.Find("10(Clone)").GetChild(0).gameObject.SetActive(false);
        characterAniObj.transform.Find("10(Clone)").GetChild(1).gameObject.SetActive(false);
        characterAniObj.transform.Find("10(Clone)").GetChild(2).gameObject.SetActive(false);

        frogTrans = characterAniObj.transform.Find("7(Clone)").GetChild(0);
        frogAnimtr = characterAniObj.transform.Find("7(Clone)").GetChild(0).GetComponent<Animator>();

        // Bar segments "1" to "4" start off, matching the barEnergyNum = 0 set at the end.
        jpBar = characterAniObj.transform.Find("7(Clone)/Frog/bar").gameObject;
        for (int i = 1; i <= 4; i++)
        {
            jpBar.transform.Find(i.ToString()).gameObject.SetActive(false);
        }

        birds = new GameObject[][]
        {
            new GameObject[2]
            {
                characterAniObj.transform.Find("8(Clone)/Bird_A-1").gameObject,
                characterAniObj.transform.Find("8(Clone)/Bird_A-2").gameObject
            },
            new GameObject[3]
            {
                characterAniObj.transform.Find("9(Clone)/Bird_B-1").gameObject,
                characterAniObj.transform.Find("9(Clone)/Bird_B-2").gameObject,
                characterAniObj.transform.Find("9(Clone)/Bird_B-3").gameObject
            },
            new GameObject[3]
            {
                characterAniObj.transform.Find("10(Clone)/Bird_C-1").gameObject,
                characterAniObj.transform.Find("10(Clone)/Bird_C-2").gameObject,
                characterAniObj.transform.Find("10(Clone)/Bird_C-3").gameObject
            }
        };

        bomb = new GameObject[3];

        for (int i = 0; i < 3; i++)
        {
            bomb[i] = characterAniObj.transform.Find("12(Clone)/Xbomb-" + (i + 1)).gameObject;
        }

        exitFreeSpinEffect.ExAddChild(_controller.GetSlotEffect(13).gameObject); 
        otherEffect.ExAddChild(_controller.GetSlotEffect(15).gameObject);

        // Five instances of effect 16, one per reel, because MoveParticle picks a child by symbol
        // index % 5.
        particleObj.ExAddChild(_controller.GetSlotEffect(16).gameObject);
        particleObj.ExAddChild(_controller.GetSlotEffect(16).gameObject);
        particleObj.ExAddChild(_controller.GetSlotEffect(16).gameObject);
        particleObj.ExAddChild(_controller.GetSlotEffect(16).gameObject);
        particleObj.ExAddChild(_controller.GetSlotEffect(16).gameObject);


        barEnergyNum = 0;
    }

    /// <summary>
    /// With Immediately, it snaps the whole position to the target and records it, even when
    /// unchanged. Otherwise it does nothing when the frog is already at the index; if not, it fires
    /// the Jump trigger, tweens only X over frogMoveTime and waits a fixed 0.84 s. The index must
    /// be within frogStandPos.
    /// </summary>
    public IEnumerator SetFrogStandPos(int index, bool Immediately = false)
    {
        //link青蛙可以站著的位置進來，指定青蛙站到第幾個位置上
        if (Immediately)
        {
            originStandPos = index;
            frogTrans.position = frogStandPos[index].position;
        }
        else
        {
            if (originStandPos != index)
            {
                originStandPos = index;
                frogAnimtr.SetTrigger("Jump");
                frogTrans.DOMoveX(frogStandPos[index].position.x, frogMoveTime).SetEase(Ease.InOutQuad);
                yield return CoroutineV2.WaitTime(0.84f);
            }
        }
    }

    /// <summary>
    /// num follows the enemy index order, with the bomb count last at index 3. The loop covers
    /// every entry but the last and clamps each to its bird group size. Birds are only turned on,
    /// never off, and the frog's jump to spot 0 is started without waiting.
    /// </summary>
    public void AddEnermy(int[] num)
    {
        for (int i = 0; i < num.Length - 1; i++)
        {
            int birdNum = num[i] <= birds[i].Length ? num[i] : birds[i].Length;
            for (int j = 0; j < birdNum; j++)
            {
                birds[i][j].SetActive(true);
            }
        }

        ChangeBombSize(num[3]);

        CoroutineV2.Single(SetFrogStandPos(0)).Start(this);
    }

    /// <summary>
    /// Plays the attack and drains one bar segment after 0.5 s, then plays "hit" on every bird of
    /// the group, active or not. After another 0.5 s it can send the frog on: group 0 to spot 1,
    /// group 1 to spot 2, group 2 to spot 4. That jump runs on its own, so this coroutine may end
    /// before the frog lands.
    /// </summary>
    public IEnumerator KillEnermy(int birdType, bool moveToBomb = false)
    {
        frogAnimtr.SetTrigger("Atk");
        yield return CoroutineV2.WaitTime(0.5f);

        DecreaseBarEnergy();

        for(int i = 0; i < birds[birdType].Length; i++)
        {
            int j = i;
            birds[birdType][j].GetComponent<Animator>().Play("hit");
        }

        yield return CoroutineV2.WaitTime(0.5f);

        if(moveToBomb)
        {
            if(birdType == 2)
            {
                CoroutineV2.Single(SetFrogStandPos(4)).Start(this);
            }
            else
            {
                CoroutineV2.Single(SetFrogStandPos(birdType + 1)).Start(this);
            }
        }
    }

    /// <summary>
    /// Plays the break animation; after 1.33 s it drains one bar segment and plays the bomb's down
    /// animation while fading out its number, then waits 0.75 s.
    /// </summary>
    public IEnumerator BreakBomb()
    {
        frogAnimtr.SetTrigger("Break");
        yield return CoroutineV2.WaitTime(1.33f);

        DecreaseBarEnergy();
        BombHit();

        yield return CoroutineV2.WaitTime(0.75f);
    }

    /// <summary>
    /// Hides all three bomb sizes and every bird.
    /// </summary>
    public void CloseAllBirdAndBomb()
    {
        for (int i = 0; i < 3; i++)
        {
            bomb[i].SetActive(false);

            for (int j = 0; j < birds[i].Length; j++)
            {
                birds[i][j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks the bomb size from the count by num / 5: 0–4 → small, 5–9 → medium, 10–14 → large, and
    /// exactly 15 is also large but plays "hitEX" instead of "hit". Counts of 16 or more give index
    /// 3 or more, which matches no bomb, so all three are hidden. The number text moves under the
    /// chosen bomb's "Content/002" child.
    /// </summary>
    private void ChangeBombSize(int num)
    {
        int index = num / 5;

        if (num == 15)
            index = 2;

        for (int i = 0; i < 3; i++)
        {
            if (i == index)
            {
                bomb[i].SetActive(true);
                enemysNumText[3].transform.SetParent(bomb[i].transform.Find("Content/002"));
                enemysNumText[3].transform.localPosition = bombTextPos;
                enemysNumText[3].transform.localScale = new Vector3(bombTextScale, bombTextScale, bombTextScale);

                if (i == 2)
                {
                    if (num == 15)
                        bomb[i].GetComponent<Animator>().Play("hitEX");
                    else
                        bomb[i].GetComponent<Animator>().Play("hit");
                }
            }
            else
                bomb[i].SetActive(false);
        }
    }

    /// <summary>
    /// Acts on whichever bomb is active; the text fades to transparent in 0.15 s and is then
    /// deactivated, so StartGameAni has to show it again.
    /// </summary>
    private void BombHit()
    {
        for (int i = 0; i < 3; i++)
        {
            if (bomb[i].activeInHierarchy)
            {
                enemysNumText[3].DOColor(new Color(0, 0, 0, 0), 0.15f).OnComplete(() =>
                {
                    enemysNumText[3].gameObject.SetActive(false);
                });
                bomb[i].GetComponent<Animator>().Play("down");
            }
        }
    }

    /// <summary>
    /// Adds a copy of the "Change" effect under the free-spin content and destroys it after the
    /// length of the first animation clip of its first child Animator.
    /// </summary>
    public void ExitFreeSpinEffect()
    {
        GameObject changeFreeSpinEffect = _controller.SlotFreeSpinGetContent.ExAddChildAUnderThenB(exitFreeSpinEffect.transform.Find("13(Clone)/Change").gameObject, _controller.SlotFreeSpinGetContent.transform.GetChild(0).gameObject);
        Animator ani = changeFreeSpinEffect.GetComponentInChildren<Animator>();
        float ExitFreeSpinEffectLength = ani.runtimeAnimatorController.animationClips[0].length;

        TimerEx.Countdown(ExitFreeSpinEffectLength).OnCompleted(x =>
        {
            Destroy(changeFreeSpinEffect);
        }).Start();
    }

    /// <summary>
    /// Destroys every symbol animation whose name contains "_1", then has each of the 15 symbols
    /// whose Mg object is inactive run CheckMgShow. Unity defers Destroy to the end of the frame,
    /// so childCount and the GetChild indexes stay stable during the loop.
    /// </summary>
    public void RemoveSymbolAniButJP()
    {
        var targetTypeNum = AllSymbolAniObj.transform.childCount;
        int childNum = 0;

        for (int i = 0; i < targetTypeNum; i++)
        {
            if(AllSymbolAniObj.transform.GetChild(i).name.Contains("_1"))
            {
                Debug.Log(AllSymbolAniObj.transform.GetChild(i).name);
                Destroy(AllSymbolAniObj.transform.GetChild(i).gameObject);
            }
            else
            {
                childNum++;
            }
        }

        for (int i = 0; i <= RollerColumnNum * RollerRowNum - 1; i++)
        {
            GameObject symbolObj = GetMcSymbol(i);
            SymbolType1 symbolTypeScript = symbolObj.GetComponent<SymbolType1>();
            if (!symbolTypeScript.Mg.activeInHierarchy)
                symbolTypeScript.CheckMgShow();
        }
    }

    /// <summary>
    /// Optionally waits, then destroys the animation objects whose name contains "mcSymbolAni" plus
    /// the index, and restores that symbol through CheckMgShow in the same way as
    /// RemoveSymbolAniButJP.
    /// </summary>
    public IEnumerator RemoveSpecificSymbolAni(int symbolIndex, float waitTime = 0f)
    {
        if (waitTime != 0f) yield return CoroutineV2.WaitTime(waitTime);
        var targetTypeNum = AllSymbolAniObj.transform.childCount;

        for (int i = 0; i < targetTypeNum; i++)
        {
            if (AllSymbolAniObj.transform.GetChild(i).name.Contains("mcSymbolAni" + symbolIndex.ToString()))
            {
                Debug.Log(AllSymbolAniObj.transform.GetChild(i).name);
                Destroy(AllSymbolAniObj.transform.GetChild(i).gameObject);
            }
        }

        GameObject symbolObj = GetMcSymbol(symbolIndex);
        SymbolType1 symbolTypeScript = symbolObj.GetComponent<SymbolType1>();
        if (!symbolTypeScript.Mg.activeInHierarchy)
            symbolTypeScript.CheckMgShow();
    }

    /// <summary>
    /// index selects the reel's particle instance; its first child is placed at startPos, shown,
    /// moved to endPos over sec along aniCurve, then hidden before callBack runs.
    /// </summary>
    public void MoveParticle(int index, Vector3 startPos, Vector3 endPos, float sec, Action callBack)
    {
        SlotController.SlotSoundPool.Play(20135);

        particleObj.transform.GetChild(index).GetChild(0).position = startPos;
        particleObj.transform.GetChild(index).GetChild(0).gameObject.SetActive(true);

        particleObj.transform.GetChild(index).GetChild(0).DOMove(endPos, sec).SetEase(aniCurve).OnComplete(() =>
        {
            particleObj.transform.GetChild(index).GetChild(0).gameObject.SetActive(false);
            callBack();
        });
    }

    /// <summary>
    /// For each symbol index in jpData, it schedules removal of the symbol's animation after
    /// particleMoveOutTime and flies that reel's particle from the symbol to the bar; on arrival it
    /// plays "bar" and adds a segment. Launches are particleMoveGap apart, and the closing
    /// particleMoveTime wait lets the last particle arrive, e.g. 2 symbols give launch, gap,
    /// launch, gap, then the move time.
    /// </summary>
    public IEnumerator ShowGetJPEffect(Json jpData)
    {
        var jpNum = jpData.Count;

        foreach (KeyValuePair<string, Json> jpIndex in jpData)
        {
            CoroutineV2.StartCoroutine(RemoveSpecificSymbolAni((int)jpIndex.Value, particleMoveOutTime));

            var startPos = GetMcSymbol((int)jpIndex.Value).transform.position;
            MoveParticle(((int)jpIndex.Value) % 5, startPos, jpBar.transform.position, particleMoveTime, () =>
            {
                jpBar.GetComponent<Animator>().Play("bar");
                IncreaseBarEnergy();
            });
     
            yield return CoroutineV2.WaitTime(particleMoveGap);
        }

        yield return CoroutineV2.WaitTime(particleMoveTime);
    }

    /// <summary>
    /// Caps the count at 4, then lights segments 1 to barEnergyNum; e.g. from 4 it stays at 4.
    /// </summary>
    public void IncreaseBarEnergy()
    {
        if(barEnergyNum < 4)
        {
            barEnergyNum++;
        }

        for (int i = 1; i <= barEnergyNum; i++)
        {
            jpBar.transform.Find(i.ToString()).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Floors the count at 0, then hides the segments above the new count; e.g. 3 → 2 hides "4" and
    /// "3".
    /// </summary>
    public void DecreaseBarEnergy()
    {
        if (barEnergyNum > 0)
        {
            barEnergyNum--;
        }

        for (int i = 4; i > barEnergyNum; i--)
        {
            jpBar.transform.Find(i.ToString()).gameObject.SetActive(false);
        }
    }
}
