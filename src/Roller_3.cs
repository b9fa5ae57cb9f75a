/*
 * Configures slot 3's three-row, five-reel layout and runs its idle scenery and ready-hand
 * effects. On the first show it adds five effect objects under the TIKIL, TIKIR, LEAF, GreenL and
 * GreenR anchors, with their animators disabled. It then starts a self-rescheduling coroutine that
 * may play one of them every two seconds. An enabled animator marks one that is playing, and
 * nowRunAniNum counts them. Spin registers the per-column ready-hand callbacks, and
 * ImplementDestroy stops the coroutines grouped under the anchors.
 */
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Roller_3 : RollerType1
{
    /// <summary>
    /// Goes up when an ambient animation starts and down when it ends; TimeToRunAni skips a round
    /// at 5, the number of animators.
    /// </summary>
    private int nowRunAniNum = 0;

    [Comment("TIKIL", CommentType.Info, 0)]
    public GameObject TIKIL;
    [Comment("TIKIR", CommentType.Info, 0)]
    public GameObject TIKIR;
    [Comment("LEAF", CommentType.Info, 0)]
    public GameObject LEAF;
    [Comment("GreenR", CommentType.Info, 0)]
    public GameObject GreenR;
    [Comment("GreenL", CommentType.Info, 0)]
    public GameObject GreenL;
    protected override void SetParams()
    {
        this.RollerRowNum = 3;
        this.RollerColumnNum = 5;
        this.maskXY = new Vector2(0.0f, -48f);
        // Symbols are 170 square with 160 vertical spacing, and the reels sit 168 apart from x =
        // -336 to 336.
        this.SymbolContentWH = new Vector2[5]
        {
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f)
        };
        this.SymbolWH = new Vector2[5]
        {
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f),
            new Vector2( 170f,  170f)
        };
        this.SymbolContentSpaceXY = new Vector3[5]
        {
            new Vector2( 0.0f, 160f),
            new Vector2( 0.0f, 160f),
            new Vector2( 0.0f, 160f),
            new Vector2( 0.0f, 160f),
            new Vector2( 0.0f, 160f)
        };
        this.ReelXY = new Vector3[5]
        {
            new Vector2( -336f,  160f),
            new Vector2( -168f,  160f),
            new Vector2( 0.0f,  160f),
            new Vector2( 168f,  160f),
            new Vector2( 336f,  160f)
        };
        // Type 3 is MainState_3.SymbolType.Scatter. The per-reel maximum is 0 for the first two
        // reels and 1 for the last three.
        this.ReadyHandSymbolType = new int[1]{ 3 };
        this.ReadyHandSymbolTypeOfNum = new int[1]{ 1 };
        this.WillShowReadyHandSymbolMaximum = new int[5]{ 0, 0, 1, 1, 1 };
        this.AllWinFreeGameSymbolNum = 3;
        this.WinFreeGameNum = 3;
        this.FreeGameSoundIsUp = true;
    }

    protected override float AllLinWinShowTime
    {
        get
        {
            return 1.5f;
        }
    }

    protected override float LinWinShowTime
    {
        get
        {
            return 1.5f;
        }
    }

    protected override IEnumerator ImplementShow()
    {
        // An empty TIKIL marks the first show, because the first branch adds a child under it;
        // later shows only reset the existing animators.
        if (TIKIL.transform.childCount == 0)
        {
            // Effects 4 and 6 match aniType.Leaf and aniType.Tiki, and TIKIL and TIKIR share
            // effect 6. Animators start disabled so that only TimeToRunAni plays them.
            GameObject temp = GameObjectExtension.ExAddChild(LEAF, _controller.GetSlotEffect(4).GetChild(0).gameObject);
            temp.GetComponent<Animator>().enabled = false;

            temp = GameObjectExtension.ExAddChild(TIKIL, _controller.GetSlotEffect(6).GetChild(0).gameObject);
            temp.GetComponent<Animator>().enabled = false;

            temp = GameObjectExtension.ExAddChild(TIKIR, _controller.GetSlotEffect(6).GetChild(0).gameObject);
            temp.GetComponent<Animator>().enabled = false;

            temp = GameObjectExtension.ExAddChild(GreenL, _controller.GetSlotEffect(9).GetChild(0).gameObject);
            temp.GetComponent<Animator>().enabled = false;

            temp = GameObjectExtension.ExAddChild(GreenR, _controller.GetSlotEffect(10).GetChild(0).gameObject);
            temp.GetComponent<Animator>().enabled = false;
            // The loop starts only in this branch, with GreenL as owner, so later shows never
            // start a second loop.
            CoroutineV2.Single(TimeToRunAni()).Start(GreenL);
        }
        else
        {
            // Each animator is restarted with DORestart(true) and then disabled, which
            // CheckAniRunAndEnd treats as free to play.
            Animator animator = TIKIR.transform.GetChild(0).GetComponent<Animator>();
            animator.DORestart(true);
            animator.enabled = false;

            animator = LEAF.transform.GetChild(0).GetComponent<Animator>();
            animator.DORestart(true);
            animator.enabled = false;

            animator = GreenR.transform.GetChild(0).GetComponent<Animator>();
            animator.DORestart(true);
            animator.enabled = false;

            animator = GreenL.transform.GetChild(0).GetComponent<Animator>();
            animator.DORestart(true);
            animator.enabled = false;

            animator = TIKIL.transform.GetChild(0).GetComponent<Animator>();
            animator.DORestart(true);
            animator.enabled = false;
        }
        yield break;
    }

    IEnumerator TimeToRunAni(bool checkT = true)
    {
        // The wait runs under TIKIR, and every reschedule uses the default checkT = true, so
        // rounds are always two seconds apart.
        if (checkT)
            yield return CoroutineV2.WaitTime(2).Start(TIKIR);

        //最多只能5個Ani同時跑
        if (5 == nowRunAniNum)
        {
            CoroutineV2.Single(TimeToRunAni()).Start(GreenL);
            yield break;
        }

        // Only when GetBool returns true is one animator chosen from GetInt(1, 6): 2 is TikiR, 3
        // Leaf, 4 the right bush, 5 the left bush, and any other value TikiL.
        if (RandomEx.GetBool())
        {
            Animator temp;
            string stateName;
            int ran = RandomEx.GetInt(1, 6);
            switch (ran)
            {
                case 2:
                    temp = TIKIR.transform.GetChild(0).GetComponent<Animator>();
                    stateName = "Slot03_TikiR";
                    break;
                case 3:
                    temp = LEAF.transform.GetChild(0).GetComponent<Animator>();
                    stateName = "Slot03_Leaf";

                    break;
                case 4:
                    temp = GreenR.transform.GetChild(0).GetComponent<Animator>();
                    stateName = "Slot03_Bush02";
                    break;
                case 5:
                    temp = GreenL.transform.GetChild(0).GetComponent<Animator>();
                    stateName = "Slot03_Bush";
                    break;
                default:
                    temp = TIKIL.transform.GetChild(0).GetComponent<Animator>();
                    stateName = "Slot03_TikiL";
                    break;
            }
            CoroutineV2.Single(CheckAniRunAndEnd(temp, stateName)).Start(TIKIL);
        }
        // Reached whether or not an animation started, so the loop has no exit of its own.
        CoroutineV2.Single(TimeToRunAni()).Start(GreenL);

    }

    IEnumerator CheckAniRunAndEnd(Animator ani, string stateName)
    {
        // An enabled animator is already playing, so the request is dropped instead of being
        // restarted or counted twice.
        if (ani.isActiveAndEnabled)
            yield break;
        ani.enabled = true;
        nowRunAniNum++;
        yield return CoroutineV2.Single(ani.ExStateNameAnimationAndWait(stateName, 1f)).Start(LEAF);
        nowRunAniNum--;
        ani.enabled = false;
    }

    protected override void ImplementDestroy()
    {
        // These four are every owner that the animation coroutines above are started with; GreenR
        // is never used as an owner.
        CoroutineV2.StopCoroutinesBy(TIKIL);
        CoroutineV2.StopCoroutinesBy(TIKIR);
        CoroutineV2.StopCoroutinesBy(LEAF);
        CoroutineV2.StopCoroutinesBy(GreenL);
    }

    public override IEnumerator Spin()
    {
        // Spin has no yield, so these callbacks are registered the moment Spin() is called, before
        // the base enumerator is returned.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);

        return base.Spin();
    }

    void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the reel index, which selects the child named Column<index> under slot
        // effect 1; the stop callback hides the same child.
        int index = (int)param[0];
        Transform faContent2 = _controller.GetSlotEffect(1).Find(("Column" + index));
        faContent2.gameObject.SetActive(true);
    }

    void ReadyHandAniStop(object[] param = null)
    {
        int index = (int)param[0];
        Transform faContent2 = _controller.GetSlotEffect(1).Find(("Column" + index));
        faContent2.gameObject.SetActive(false);

    }

    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        int index;
        for (int row = 0; row < RollerRowNum; ++row)
        {
            // Cells are row-major with 1-based reels, so reel 3 checks cells 2, 7 and 12. Scatter
            // animation is skipped while GetIsClickStop() is true.
            index = reelIndex - 1 + row * RollerColumnNum;
            if ((int)_baseState.GameRunData["slot"][index] == (int)MainState_3.SymbolType.Scatter && GetIsClickStop() == false)
            {
                CoroutineV2.Single(showAniInSymbol(index, "2", 0)).Start();
            }
        }
        yield break;
    }
}
