/// <summary>
/// Parents a character animator, and for the main game a second presentation animator, under
/// AnimPos, then plays win reactions. Each reaction sets a trigger once the animator is
/// initialised, plays a sound, and waits until the animator's current state has passed through
/// once. The main-game reaction swaps the character out for the presentation animator and back.
/// </summary>
public class IntractWithAnimator : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject AnimPos;
    public UnityEngine.Animator AnimGirl { get; private set; }
    public UnityEngine.Animator AnimPresent { get; private set; }

    public enum Enum_AnimTiming
    {
        Win,
        BigWin
    }

    private const string WIN_PARAM_NAME = "Win";
    private const string BIG_WIN_PARAM_NAME = "BigWin";

    public void Init(bool isMameGame, SlotController controller)
    {
        // Only the true branch attaches AnimPresent, which PlayMainGameAnim requires; with false
        // only AnimGirl is set.
        if (isMameGame)
        {
            AddAnimatorGirl(controller.GetSlotEffect(2));
            AddAnimatorPresent(controller.GetSlotEffect(5));
        }
        else
        {
            AddAnimatorGirl(controller.GetSlotEffect(3));
        }
    }
        
    public void AddAnimatorGirl(UnityEngine.Transform animObj)
    {
        animObj.SetParent(AnimPos.transform);
        animObj.localPosition = UnityEngine.Vector3.zero;
        AnimGirl = animObj.GetComponentInChildren<UnityEngine.Animator>(true);
    }
        
    public void AddAnimatorPresent(UnityEngine.Transform animObj)
    {
        animObj.SetParent(AnimPos.transform);
        animObj.localPosition = UnityEngine.Vector3.zero;
        AnimPresent = animObj.GetComponentInChildren<UnityEngine.Animator>(true);
        // Hidden until PlayMainGameAnim shows it.
        AnimPresent.gameObject.SetActive(false);
    }

    public System.Collections.IEnumerator PlayMainGameAnim(Enum_AnimTiming timing, float waitStartTime = 0)
    {
        if (waitStartTime > 0)
            yield return new UnityEngine.WaitForSeconds(waitStartTime);
        switch (timing)
        {
            case Enum_AnimTiming.Win:
                SlotController.SlotSoundPool.Play(11131);
                break;
            case Enum_AnimTiming.BigWin:
                // Only BigWin triggers the presentation animator; a plain win plays just its sound
                // before the swap.
                CoroutineV2.Single(SetTrigger(AnimPresent, BIG_WIN_PARAM_NAME)).Start(this);
                SlotController.SlotSoundPool.Play(11132);
                break;
        }
        AnimGirl.gameObject.SetActive(false);
        AnimPresent.gameObject.SetActive(true);

        // One frame lets the animator enter its new state before polling begins, and the loop ends
        // once normalized time passes 1.
        yield return null;
        while (AnimPresent.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
            yield return null;
        AnimPresent.gameObject.SetActive(false);
        AnimGirl.gameObject.SetActive(true);
    }

    public System.Collections.IEnumerator PlayFreeGameAnim(Enum_AnimTiming timing)
    {
        switch (timing)
        {
            case Enum_AnimTiming.Win:
                CoroutineV2.Single(SetTrigger(AnimGirl, WIN_PARAM_NAME)).Start(this);
                SlotController.SlotSoundPool.Play(11133);
                break;
            case Enum_AnimTiming.BigWin:
                CoroutineV2.Single(SetTrigger(AnimGirl, BIG_WIN_PARAM_NAME)).Start(this);
                SlotController.SlotSoundPool.Play(11134);
                break;
        }
        AnimGirl.gameObject.SetActive(true);

        yield return null;
        while (AnimGirl.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
            yield return null;
    }

    private System.Collections.IEnumerator SetTrigger(UnityEngine.Animator anim, string paramName)
    {
        // Waits for initialisation so the trigger reaches an animator that was just activated.
        yield return new UnityEngine.WaitUntil(() => anim.isInitialized);
        anim.SetTrigger(paramName);
    }

    void OnDestroy()
    {
        // Stops coroutines owned by this component, including pending SetTrigger calls.
        CoroutineV2.StopCoroutinesBy(this, true);
    }
}
