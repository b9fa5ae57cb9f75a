/*
 * Hosts the knight animator on the main screen. Init takes the knight effect from the controller,
 * reparents it under AnimPos and switches on its children. PlayAnim waits for the animator, fires
 * the trigger for the requested moment, waits until that state is current, plays a sound for Win
 * and Expand, and returns after the state has played through once. Init must run before PlayAnim,
 * which reads AnimKnight.
 */
using System.Collections;
using UnityEngine;

public class MainAnimator_14 : MonoBehaviour
{
    public enum Enum_AnimState
    {
        ExpandToNormal,
        Expand,
        Win
    }

    #region 主搖桿上的動畫
    public GameObject AnimPos;

    /// <summary>
    /// Each constant is used both as the trigger name and as the state name checked afterwards, so
    /// the Animator needs a trigger and a state with the same string.
    /// </summary>
    private const string WIN_ANIM_STATE_NAME = "knight_prize";

    private const string EXPAND_ANIM_STATE_NAME = "knight_expand";

    private const string EXPAND_TO_NORMAL_STATE_NAME = "knight_expandtonormal";

    public Animator AnimKnight { get; private set; }

    public void Init(SlotController controller) 
    {
        AddAnimatorKnight(controller.GetSlotEffect((int)MainState_14.Enum_SlotEffectType.KinghtAnimator));
    }

    // 가져온 효과 오브젝트를 등록
    void AddAnimatorKnight(Transform animObj)
    {
        animObj.SetParent(AnimPos.transform);
        // The true argument also searches inactive children, since the children are only switched
        // on in the loop below.
        AnimKnight = animObj.GetComponentInChildren<Animator>(true);
        foreach (Transform child in animObj.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public IEnumerator PlayAnim(Enum_AnimState timing, float waitStartTime = 0f)
    {
        if (waitStartTime > 0f)
            yield return new WaitForSeconds(waitStartTime);
        // Waits here because the animator may belong to an object that was only just activated.
        yield return new WaitUntil(() => AnimKnight.isInitialized);

        switch (timing)
        {
            case Enum_AnimState.ExpandToNormal:
                AnimKnight.SetTrigger(EXPAND_TO_NORMAL_STATE_NAME);
                while (!AnimKnight.GetCurrentAnimatorStateInfo(0).IsName(EXPAND_TO_NORMAL_STATE_NAME)) yield return null;
                break;
            case Enum_AnimState.Win:
                AnimKnight.SetTrigger(WIN_ANIM_STATE_NAME);
                while (!AnimKnight.GetCurrentAnimatorStateInfo(0).IsName(WIN_ANIM_STATE_NAME)) yield return null;
                SlotController.SlotSoundPool.Play(14134);
                break;
            case Enum_AnimState.Expand:
                AnimKnight.SetTrigger(EXPAND_ANIM_STATE_NAME);
                while (!AnimKnight.GetCurrentAnimatorStateInfo(0).IsName(EXPAND_ANIM_STATE_NAME)) yield return null;
                SlotController.SlotSoundPool.Play(14132);
                break;
            default:
                break;
        }
        // 待動畫播放進度超過1倍後，再進行下一步動作
        while (AnimKnight.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f) yield return null;
    }

    void OnDestroy()
    {
        // Stops coroutines registered against this component so none keep driving a destroyed
        // animator.
        CoroutineV2.StopCoroutinesBy(this, true);
    }
    #endregion
}
