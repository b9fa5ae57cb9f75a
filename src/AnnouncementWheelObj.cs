/*
 * Wheel announcement tile that switches between a wheel-award group and a golden-wheel group, each
 * with its own animator. The WheelAwardData Time callback only records whether the award can be
 * claimed, in IsWheelAward, and writes the countdown text. Update then applies the matching
 * visuals every frame. A click opens the wheel-award panel through ShowPanels.
 */
using Common.Data;
using Engine.GameDatas;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementWheelObj : BaseAnnouncementObj
{
    #region Unity Func
    private void Awake()
    {
        WheelAwardData.Event.AddCallback(UpdateWheelAwardType.Time, UpdateWheelAwardTime);
    }

    /// <summary>
    /// The order of checks sets priority: a claimable wheel award wins over the golden wheel, and
    /// the fallback shows the wheel-award group as Idle with the countdown visible.
    /// </summary>
    private void Update()
    {
        if(IsWheelAward)
        {
            WheelAwardGroup.SetActive(true);
            GoldenWheelGroup.SetActive(false);
            UITime.transform.parent.gameObject.SetActive(false);
            UIRemind.SetActive(true);
            SetAnimatorAndState(WheelAwardAnimator, StateType.On);
        }
        else if (IsGoldenWheel)
        {
            WheelAwardGroup.SetActive(false);
            GoldenWheelGroup.SetActive(true);
            UITime.transform.parent.gameObject.SetActive(false);
            UIRemind.SetActive(true);
            SetAnimatorAndState(GoldenWheelAnimator, StateType.On);
        }
        else
        {
            WheelAwardGroup.SetActive(true);
            GoldenWheelGroup.SetActive(false);
            UITime.transform.parent.gameObject.SetActive(true);
            UIRemind.SetActive(false);
            SetAnimatorAndState(WheelAwardAnimator ,StateType.Idle);
        }
    }

    private void OnDestroy()
    {
        WheelAwardData.Event.RemoveCallback(UpdateWheelAwardType.Time, UpdateWheelAwardTime);
    }
    #endregion

    #region Public Func
    public override void Initial()
    {
        base.Initial();

        UpdateWheelAwardTime();
        UpdateGoldenWheelTime();
    }
    #endregion

    #region Event - 更新(Start並集Key) is 事件

    /// <summary>
    /// Only stores the flag and the text; the visible switch happens on the next Update. A Time of
    /// 0 or less marks the award as claimable.
    /// </summary>
    private void UpdateWheelAwardTime(object[] param = null)
    {
        var time = GameDatasManager.Get<WheelAwardData>().Time;
        if (time > 0)
        {
            IsWheelAward = false;
            UITime.text = time.ExFormatTimeHHMMSS();
        }
        else
        {
            IsWheelAward = true;
        }

    }

    private void UpdateGoldenWheelTime(object[] param = null)
    {
    }

    #endregion
    #region Private Func
    /// <summary>
    /// Points the base class's _animator at the given animator before SetState, so the state
    /// animation plays on the active group's animator.
    /// </summary>
    private void SetAnimatorAndState(Animator ani, StateType stateType)
    {
        _animator = ani;
        SetState(stateType);
    }
    #endregion
    #region Leader Routines

    /// <summary>
    /// The panel routine receives true only when the freshly read Time is at most 0 and the flag
    /// also says the award is claimable.
    /// </summary>
    private IEnumerator ShowPanels()
    {
        var wheelTime = GameDatasManager.Get<WheelAwardData>().Time;
        yield return CoroutineV2.Single(LobbyWheelAwardPanel.ShowUIRoutines(MainControl.NowCanvas, wheelTime <= 0 && IsWheelAward)).Start(null);
    }

    #endregion

    #region Events
    /// <summary>
    /// Click handler; runs ShowPanels as a single coroutine.
    /// </summary>
    public void OnClick()
    {
        CoroutineV2.Single(ShowPanels()).Start(null);
    }

    #endregion

    [UnityEngine.SerializeField]
    [Comment("可領狀態", CommentType.Info)]
    public GameObject UIRemind;
    
    [UnityEngine.SerializeField]
    [Comment("下一次領取時間", CommentType.Info)]
    public Text UITime;

    public GameObject WheelAwardGroup, GoldenWheelGroup;
    public Animator WheelAwardAnimator, GoldenWheelAnimator;
    bool IsWheelAward, IsGoldenWheel;
}
