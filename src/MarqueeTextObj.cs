/*
 * Scrolls one line of UI text from right to left across the screen and then removes it. Run writes
 * the string and measures its rendered width. It places the object at half the screen width and
 * chains two linear DOTween moves, each lasting 0.005 seconds per unit of distance. The coroutine
 * ends after the first move, and the second move destroys the object when it finishes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Engine.Utility;

//--------------------------------------------------------------------------------
/// <summary>
/// 跑馬燈文字
/// </summary>
//--------------------------------------------------------------------------------
public class MarqueeTextObj : MonoBehaviour
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 文字
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("文字", HeavyDutyInspector.CommentType.Info)]
    public Text UIText;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 時間 1字時間
    /// </summary>
    //--------------------------------------------------------------------------------
    private const float UMIT_TIME = 0.005f;

    //--------------------------------------------------------------------------------
    /// <summary>
    /// 設定字
    /// </summary>
    //--------------------------------------------------------------------------------
    public IEnumerator Run(string str)
    {
        // The single-argument overload uses Config.ScreenWidth as the travel width.
        return this.Run(str, Config.ScreenWidth);
    }
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 設定字
    /// </summary>
    //--------------------------------------------------------------------------------
    public IEnumerator Run(string str, float screenWidth)
    {
        this.UIText.text = str;
        // The width is read right after the text is assigned, so it measures the new string.
        float dis = this.UIText.preferredWidth;
        float originalPosX = screenWidth * 0.5f;
        transform.localPosition = new Vector3(originalPosX, 0f);

        // Example: with a text width of 400 and a screen width of 1080, the text starts at 540 and
        // moves to 140 over 2 seconds.
        yield return transform.DOLocalMoveX(originalPosX - dis, dis * UMIT_TIME, false).SetEase(Ease.Linear).WaitForCompletion();

        // This leg is not yielded, so the caller resumes while it runs; in the example it goes
        // from 140 to -940 over 5.4 seconds.
        transform.DOLocalMoveX(originalPosX - dis - screenWidth, screenWidth * UMIT_TIME, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }
}
