/*
 * Runs the reel side of slot 15. It sets a 3-row, 5-column reel layout and clones two character
 * animators into their containers the first time the game is shown. It finds the door transition
 * objects and keeps them hidden. Before each spin it hooks column highlights onto the ready-hand
 * events. Through the static Self reference it gives the bonus game its attack and door
 * coroutines, and it overlays a symbol-change effect that swaps the symbol sprite partway through.
 */
using DG.Tweening;
using Engine;
using Engine.GameDatas;
using Common;
using Common.Data;
using Common.Settings;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Roller_15 : RollerType1
{
    [HeavyDutyInspector.Comment("Man", HeavyDutyInspector.CommentType.Info)]
    public GameObject ManContent;
    [HeavyDutyInspector.Comment("women", HeavyDutyInspector.CommentType.Info)]
    public GameObject WomenContent;
    [HeavyDutyInspector.Comment("Man動態", HeavyDutyInspector.CommentType.Info)]
    public Animator ManAni;
    [HeavyDutyInspector.Comment("Woman動態", HeavyDutyInspector.CommentType.Info)]
    public Animator WomanAni;

    /// <summary>
    /// Assigned in ImplementInitial, so it stays null until this roller has been initialized; the
    /// bonus game reaches OpenDoor and CloseDoor through it.
    /// </summary>
    public static Roller_15 Self;

    /// <summary>
    /// Looked up by child name under slot effect 4 during initialization and kept inactive except
    /// while CloseDoor or OpenDoor plays it.
    /// </summary>
    public Transform doorCloseAniObj;
    public Transform doorOpenAniObj;
    #region override

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;

        maskXY = new Vector2(0f, 0f);
        // Every column uses 154x150 symbols, while the content spacing below steps 152 vertically,
        // which leaves 2 units between rows.
        SymbolContentWH = new Vector2[5] { new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150) };
        SymbolWH = new Vector2[5] { new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150), new Vector2(154, 150) };
        // Vector2 values convert implicitly into these Vector3 arrays with z set to 0.
        SymbolContentSpaceXY = new Vector3[5] { new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152), new Vector2(0, 152) };
        // The five reel centres sit at y 128 and are symmetric about x 0, about 166 to 167 units
        // apart.
        ReelXY = new Vector3[5] { new Vector2(-333, 128), new Vector2(-166, 128), new Vector2(0, 128), new Vector2(166, 128), new Vector2(333, 128) };

        ReadyHandSymbolType = new int[] { 3 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        // Per-column values; only columns 0, 2 and 4 are nonzero.
        WillShowReadyHandSymbolMaximum = new int[5] { 1, 0, 1, 0, 1 };
                
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override IEnumerator ImplementShow()
    {
        // Cloning only while ManContent is empty means the first child of slot effects 2 and 3 is
        // instantiated once, and later shows reuse the same animators.
        if(ManContent.transform.childCount==0)
        {            
            ManAni = GameObjectExtension.ExAddChild(ManContent, this._controller.GetSlotEffect(2).GetChild(0).gameObject, null, true).GetComponent<Animator>();
            WomanAni = GameObjectExtension.ExAddChild(WomenContent, this._controller.GetSlotEffect(3).GetChild(0).gameObject, null, true).GetComponent<Animator>();
        }

        yield break;
    }

    protected override void ImplementInitial(object[] initData)
    {
        // Self is set before base initialization so other components can reach this instance.
        Self = this;
        base.ImplementInitial(initData);
        doorCloseAniObj = _controller.GetSlotEffect(4).Find("door_close");
        doorCloseAniObj.gameObject.SetActive(false);
        doorOpenAniObj = _controller.GetSlotEffect(4).Find("door_open");
        doorOpenAniObj.gameObject.SetActive(false);
    }

    protected override float AllLinWinShowTime { get { return 2.0f; } }

    protected override float LinWinShowTime { get { return 2.0f; } }

    public override IEnumerator Spin()
    {
        // Both ready-hand handlers are attached before handing control to the base spin, so the
        // column highlights follow that spin's ready-hand events.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        
        // Returns the base enumerator directly, so this method adds no yields of its own.
        return base.Spin();
    }

    //readyhand滾輪特效
    void ReadyHandAniRun(object[] param = null)
    {
        // param[0] must be a boxed int column index; for example idx 2 toggles the child "Column2"
        // under slot effect 1.
        int idx = (int)param[0];
        var Col = _controller.GetSlotEffect(1).Find("Column" + idx);
        Col.gameObject.SetActive(true);
    }

    void ReadyHandAniStop(object[] param = null)
    {
        int idx = (int)param[0];
        var Col = _controller.GetSlotEffect(1).Find("Column" + idx);
        Col.gameObject.SetActive(false);
    }
    /// <summary>
    /// Raises "atk" on both animators and waits until each has entered its named attack state. Only
    /// then is the bool cleared, so the transition is not triggered again. It then waits until each
    /// state passes 71% of its normalized time.
    /// </summary>
    public IEnumerator HumenAttack()
    {
        SlotController.SlotSoundPool.Play(15404);
        ManAni.SetBool("atk", true);
        WomanAni.SetBool("atk", true);
        yield return new WaitUntil(()=>
        { return ManAni.GetCurrentAnimatorStateInfo(0).IsName("men atk");
        });
        yield return new WaitUntil(() =>
        {return WomanAni.GetCurrentAnimatorStateInfo(0).IsName("girls_atk");});
        ManAni.SetBool("atk", false);
        WomanAni.SetBool("atk", false);
        yield return new WaitUntil(()=>
        { return ManAni.GetCurrentAnimatorStateInfo(0).normalizedTime>=0.71f; });
        yield return new WaitUntil(()=> {return WomanAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.71f; });
    }
    /// <summary>
    /// Writes the given text into the door's Text child and plays the first clip of its animator
    /// from frame 0. It waits for one full pass (normalizedTime 1) and then hides the door again;
    /// the bonus game uses it to show the final win.
    /// </summary>
    public IEnumerator CloseDoor(string text)
    {
        //大轉盤傳送
        doorCloseAniObj.Find("Text").GetComponent<Text>().text = text;
        doorCloseAniObj.gameObject.SetActive(true);

        var doorAni = doorCloseAniObj.gameObject.GetComponent<Animator>();
        var doorClip = doorAni.runtimeAnimatorController.animationClips[0];

        SlotController.SlotSoundPool.Play(15403);
        doorAni.Play(doorClip.name, 0, 0f);
        yield return new WaitUntil(() => { return doorAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; });
        doorCloseAniObj.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same timing pattern as CloseDoor but with no text or sound; the object is shown only for one
    /// pass of its first clip.
    /// </summary>
    public IEnumerator OpenDoor()
    {
        doorOpenAniObj.gameObject.SetActive(true);
        var doorAni = doorOpenAniObj.gameObject.GetComponent<Animator>();
        var doorClip = doorAni.runtimeAnimatorController.animationClips[0];
        doorAni.Play(doorClip.name, 0, 0f);
        yield return new WaitUntil(() => { return doorAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; });
        doorOpenAniObj.gameObject.SetActive(false);
    }

    #endregion
    /// <summary>
    /// Takes the symbol id from extraID when it is nonzero, and otherwise from the "slot" array of
    /// the run data at idx.
    /// </summary>
    public override IEnumerator AddChangeAniObj(int idx, string effectType = "1", int extraID = 0)
    {
        var obj = GetMcSymbol(idx);
        var symbol = obj.GetComponent<SymbolType1>();
        int id;
        if (extraID == 0)
        {
            Json json = _baseState.GameRunData["slot"];
            id = (int)json[idx];
        }
        else
        {
            id = extraID;
        }
        // The effect is cloned at the symbol's initial position and named from aniName, idx and
        // effectType, for example idx 4 with type "1" gives aniName + "4_1".
        obj = CloneSymbolEffect(ChangeAniObj, id, symbol.iniPos, effectType);
        if (obj != null)
        {
            obj.name = SymbolType1.aniName + idx + "_" + effectType;
        }

        AnimationClip[] clip = obj.GetComponentInChildren<Animator>().runtimeAnimatorController.animationClips;

        // The total wait is the sum of every clip length in the effect's animator; for clips of
        // 0.5 and 0.7 seconds, delayTime is 1.2.
        float delayTime = 0;
        for (int i = 0; i < clip.Length; i++)
        {
            delayTime += clip[i].length;
        }
        // The sprite swap happens 0.3 seconds in, behind the effect, and always uses the slot
        // value at idx rather than extraID. The remaining delayTime minus 0.3 (0.9 in the example)
        // is then waited out.
        yield return new WaitForSeconds(0.3f);
        symbol.SetSprite(symbol.Mg, (int)_baseState.GameRunData["slot"][idx]);
        yield return new WaitForSeconds(delayTime - 0.3f);
    }
}
