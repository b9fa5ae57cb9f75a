/*
 * Drives a wild symbol's animated overlay. Three entry points toggle the object, its light effect
 * and two nested child effects, and set Animator bool parameters. Each parameter write goes
 * through SetParams, which waits for the Animator to be initialized, so a write requested before
 * the object is activated still lands once it is active. IsPlaying records the last play flag, and
 * destroying the object stops the coroutines it owns.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class WildAnimation_11 : MonoBehaviour
{
    public Animator WildAnim;
    public Animator LightEffect;
    public GameObject PushContent;
    public bool IsPlaying;

    private const string IDLE_PARAM_NAME = "PlayIdle";
    private const string IDLE_RIGHT_NOW_PARAM_NAME = "PlayIdleRightNow";
    private const string IDLE_ANIM_NAME = "Slot11_Swimsuit_loop";

    public void AddPushEffectObj(GameObject leafObj)
    {
        PushContent.ExAddChild(leafObj);
    }

    public void PlayWildAnimInFreeGame(bool play, bool playPushEffect)
    {
        if (play)
        {
            // This starts before SetActive(true) below. SetParams waits for
            // WildAnim.isInitialized, which becomes true only once the Animator is enabled and
            // active.
            CoroutineV2.Single(SetParams(IDLE_PARAM_NAME, true)).Start(this);
        }

        gameObject.SetActive(play);
        LightEffect.gameObject.SetActive(play);

        if (playPushEffect)
        {
            PushContent.SetActive(play);
            // The tween length equals the first animation clip's length, so a 1.5 s clip moves the
            // object to world Y 0 over 1.5 s.
            var clip = WildAnim.runtimeAnimatorController.animationClips[0];
            transform.DOMoveY(0f, clip.length);
        }

        // The sound plays on both show and hide calls.
        SlotController.SlotSoundPool.Play(11136);
        IsPlaying = play;
    }

    public void PlayOnceAnim(bool play)
    {
        if (play)
        {
            CoroutineV2.Single(SetParams(IDLE_PARAM_NAME, false)).Start(this);
            CoroutineV2.Single(SetParams(IDLE_RIGHT_NOW_PARAM_NAME, false)).Start(this);
        }

        // Grandchildren 4 and 3 are always hidden here, while PlayLoopAnim shows them only when
        // bBonus is true.
        transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        gameObject.SetActive(play);
        LightEffect.gameObject.SetActive(play);
        IsPlaying = play;
    }

    public void PlayLoopAnim(bool play, bool bBonus = false)
    {
        if (play)
        {
            CoroutineV2.Single(SetParams(IDLE_RIGHT_NOW_PARAM_NAME, true)).Start(this);
            // The light effect is turned off only when playing. A stop call leaves it as it was.
            LightEffect.gameObject.SetActive(false);
        }

        transform.GetChild(0).GetChild(4).gameObject.SetActive(bBonus);
        transform.GetChild(0).GetChild(3).gameObject.SetActive(bBonus);
        gameObject.SetActive(play);
        IsPlaying = play;
    }

    IEnumerator SetParams(string paramName, bool value)
    {
        // wait until the animator is initialized
        yield return new WaitUntil(() => WildAnim.isInitialized);
        // Starting this coroutine with this object as owner lets OnDestroy stop a write that is
        // still waiting.
        WildAnim.SetBool(paramName, value);
    }

    private void OnDestroy()
    {
        // to kill only the coroutine in this object
        CoroutineV2.StopCoroutinesBy(this, true);
    }
}
