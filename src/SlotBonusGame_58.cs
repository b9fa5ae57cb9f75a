/*
 * Plays a wheel bonus that turns a free-game count into a wheel zone. The ready step stores the
 * count, shows the phoenix transition and picks the target zone. The show step hides the
 * transition, spins wheelMod to that zone and runs the outro. The outro shows the localized result
 * page for that count, plays the transition again and closes the bonus. The result page is found
 * by child position: child 3 holds language variants at children 1 to 3 and the count banners
 * under child 4.
 */
using System.Collections;
using UnityEngine;
using HeavyDutyInspector;
using DG.Tweening;
using Engine.TableV3;
using Common;
using Common.Audio;
using Common.Settings;

public class SlotBonusGame_58 : BaseSlotBonusGame
{
    public GameObject wheelPage;
    public GameObject wheelResultPage;

    [Comment("目標區域", CommentType.Info)]
    public int targetZone;
    public int fgTimes;
    [Comment("哪一區為第一區 逆時針", CommentType.None)]
    public int startZoneOffset;
    public WheelModule wheelMod;

    /// <summary>
    /// Read from the controller's slot effect 7 each time it is accessed.
    /// </summary>
    public GameObject phoenixChangeSceneAni
    { get { return _controller.GetSlotEffect(7).GetChild(0).gameObject; } }
    protected GameObject getAwardAni
    { get { return transform.GetChild(2).GetChild(3).gameObject; } }

    #region 流程
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        fgTimes = (int)showData[0];
        //播放進入ani     
        yield return CoroutineV2.Single(AniInOut(true)).Start();
        // Must run after fgTimes is set, because the zone depends on it.
        GetWheelReelTarget(fgTimes);

    }
    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    //輪盤跑完給玩家結果啟動
    protected override IEnumerator ImplementShow()
    {

        yield return CoroutineV2.WaitTime(1.5f).Start();
        phoenixChangeSceneAni.SetActive(false);
        yield return CoroutineV2.Single(GetAwardShow()).Start();
    }
    #endregion
    IEnumerator GetAwardShow()
    {
        yield return CoroutineV2.Single(ShowAni()).Start(this);
    }
    void GetWheelReelTarget(int fgTimes)
    {
        // Counts 7, 10, 15 and 20 map to zones 1, 3, 2 and 0; any other count leaves targetZone at
        // its previous value.
        switch (fgTimes)
        {
            case 7:
                targetZone = 1;
                break;
            case 10:
                targetZone = 3;
                break;
            case 15:
                targetZone = 2;
                break;
            case 20:
                targetZone = 0;
                break;
        }

    }
    IEnumerator ShowAni()
    {
        CSAudio.Play(439);
        yield return CoroutineV2.WaitTime(0.8f).Start();
        yield return wheelMod.StartSpinByTarget(targetZone);
        // Started without yield, so ShowAni and ImplementShow finish while the outro keeps running
        // on its own.
        CoroutineV2.Single(AniInOut(false)).Start();
    }
    //播放Ani
    public IEnumerator AniInOut(bool isIn)
    {

        if (isIn)
        {
            phoenixChangeSceneAni.SetActive(true);
            yield return CoroutineV2.WaitTime(.5f).Start();
        }
        else
        {
            getAwardAni.SetActive(true);

            //顯示獲獎頁面
            yield return CoroutineV2.WaitTime(2f).Start(this);
            //轉場 顯示獎勵文字
            ShowResultPage(TableManager.Language,fgTimes);
            //播放音效
            CSAudio.Play(440);
            yield return CoroutineV2.WaitTime(3f).Start(this);

            //轉場
            phoenixChangeSceneAni.SetActive(true);
            yield return CoroutineV2.WaitTime(.5f).Start();
            // Hides the same language and banner children that ShowResultPage turned on, so both
            // calls must receive the same language and count.
            CloseResultPage(TableManager.Language,fgTimes);

            getAwardAni.SetActive(false);
            //關閉
            Close();
        }
    }

    void ShowResultPage(string language, int fgTimes)
    {
        transform.GetChild(3).gameObject.SetActive(true);
        
        // Only "en", "zn_tw" and "zn_ch" have a variant; any other language shows the page without
        // language text.
        switch (language)
        {
            case "en":
                transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
                break;
            case "zn_tw":
                transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
                break;
            case "zn_ch":
                transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
                break;
        }
        // Banner children 0 to 3 follow the counts 7, 10, 15 and 20 in order, unlike the wheel
        // zones, which are shuffled.
        switch (fgTimes)
        {
            case 7:
                transform.GetChild(3).GetChild(4).GetChild(0).gameObject.SetActive(true);
                break;
            case 10:
                transform.GetChild(3).GetChild(4).GetChild(1).gameObject.SetActive(true);
                break;
            case 15:
                transform.GetChild(3).GetChild(4).GetChild(2).gameObject.SetActive(true);
                break;
            case 20:
                transform.GetChild(3).GetChild(4).GetChild(3).gameObject.SetActive(true);
                break;

        }
    }
    void CloseResultPage(string language, int fgTimes)
    {
        transform.GetChild(3).gameObject.SetActive(false);

        switch (language)
        {
            case "en":
                transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                break;
            case "zn_tw":
                transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
                break;
            case "zn_ch":
                transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                break;
        }
        switch (fgTimes)
        {
            case 7:
                transform.GetChild(3).GetChild(4).GetChild(0).gameObject.SetActive(false);
                break;
            case 10:
                transform.GetChild(3).GetChild(4).GetChild(1).gameObject.SetActive(false);
                break;
            case 15:
                transform.GetChild(3).GetChild(4).GetChild(2).gameObject.SetActive(false);
                break;
            case 20:
                transform.GetChild(3).GetChild(4).GetChild(3).gameObject.SetActive(false);
                break;
        }
    }


}
