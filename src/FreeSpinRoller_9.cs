/*
 * Drives the free-spin reel visuals for game 9. The start animation is built from the game-in
 * data. On its first show the roller fills in any missing background textures and attaches two
 * side effects, and every show then plays the fade-in for one clip length. The fade-out is
 * switched on at once, without waiting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EngineU5;

public class FreeSpinRoller_9 : Roller_9
{
    protected override void CallAniOpen()
    {
        //在免費遊戲 清掉開場效果
    }
    
    public override System.Collections.IEnumerator StartGameAni()
    {
        // Clearing both previous-result fields first makes the symbol animation depend only on the
        // freshly built game-in data.
        PreSlotDatas = null;
        PreConvDatas = null;
        ShowBaseSymBolAni(FilterBaseSymbolShow(returnGameInData()), returnGameInData());

        yield break;
    }
    
    protected override System.Collections.IEnumerator ImplementShow()
    {
        GameObjectExtension.ExRemoveAllChildren(BaseSymbolAniObj);
        // An empty Rose_L marks the first show; once the effects are attached it has a child, so
        // textures and effects are set up only once.
        if (Rose_L.transform.childCount == 0)
        {
            // Each texture is assigned only when none is set, so a texture already on the object
            // is kept.
            if (FadeIn.transform.Find("Bg1").Find("Image").GetComponent<RawImage>().texture == null)
            {
                FadeIn.transform.Find("Bg1").Find("Image").GetComponent<RawImage>().texture = _setting.BGTexture;
            }
            if (FadeIn.transform.Find("Bg2").Find("Image").GetComponent<RawImage>().texture == null)
            {
                FadeIn.transform.Find("Bg2").Find("Image").GetComponent<RawImage>().texture = _setting.FreeSpinBGTexture;
            }
            if (FadeOut.transform.Find("Bg2").Find("Image").GetComponent<RawImage>().texture == null)
            {
                FadeOut.transform.Find("Bg2").Find("Image").GetComponent<RawImage>().texture = _setting.FreeSpinBGTexture;
            }
            GameObjectExtension.ExAddChild(Rose_L, _controller.GetSlotEffect(4).GetChild(0).gameObject);
            GameObjectExtension.ExAddChild(Rose_R, _controller.GetSlotEffect(5).GetChild(0).gameObject);
        }

        FadeIn.SetActive(true);
        FadeOut.SetActive(false);
        // The wait lasts exactly the length of the first animation clip, so FadeIn is hidden as
        // that clip ends.
        var clip = FadeIn.GetComponentInChildren<Animator>().runtimeAnimatorController.animationClips[0];
        float num = clip.length;
        yield return CoroutineV2.WaitTime(num).Start();
        FadeIn.SetActive(false);
    }
    
    public override System.Collections.IEnumerator FadeOutAni()
    {
        FadeOut.SetActive(true);
        FadeIn.SetActive(false);
        yield break;
    }
}
