/*
 * Wheel-award announcement tile that mirrors WheelAwardData.Time. While a countdown remains it
 * shows Idle with the timer, and at zero it switches to On with the remind marker. Awake and
 * OnDestroy pair the Time callback, Initial draws the first state, and OnClick opens the wheel
 * panel only once the time has run out.
 */
using Common.Data;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementWheelAwardObj : BaseAnnouncementObj
{
    #region Unity Func
    private void Awake()
    {
        WheelAwardData.Event.AddCallback(UpdateWheelAwardType.Time, UpdateTime);
    }

    private void OnDestroy()
    {
        WheelAwardData.Event.RemoveCallback(UpdateWheelAwardType.Time, UpdateTime);
    }
    #endregion
    
    #region Public Func
    public override void Initial()
    {
        base.Initial();

        UpdateTime();
    }
    #endregion
    
    #region Event - 更新(Start并集Key) is 事件

    /// <summary>
    /// The timer's parent object is toggled rather than the Text itself, so its whole container
    /// hides. SetState replays an animation only when the state changes, so repeated ticks in the
    /// same phase do not restart it.
    /// </summary>
    private void UpdateTime(object[] param = null)
    {
        var time = GameDatasManager.Get<WheelAwardData>().Time;
        if (time > 0)
        {
            SetState(StateType.Idle);
            UIRemind.SetActive(false);
            UITime.transform.parent.gameObject.SetActive(true);
            UITime.text = time.ExFormatTimeHHMMSS();
        }
        else
        {
            SetState(StateType.On);
            UIRemind.SetActive(true);
            UITime.transform.parent.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Events
    /// <summary>
    /// Clicks during the countdown are ignored.
    /// </summary>
    public void OnClick()
    {
        if (GameDatasManager.Get<WheelAwardData>().Time > 0)
        {
            return;
        }

        LobbyWheelAwardPanel.ShowUI(MainControl.NowCanvas);
    }
    #endregion
    
    [UnityEngine.SerializeField]
    [Comment("可領狀態", CommentType.Info)]
    public GameObject UIRemind;

    [UnityEngine.SerializeField]
    [Comment("下一次領取時間", CommentType.Info)]
    public Text UITime;
}
