/*
 * Passes pointer enter and click on to events wired in the inspector, but only while the button is
 * shown. SetBoolShow sets that shown flag and shows or hides the cash picture with it. AutoClick
 * also needs the flag and a vertical position band.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;
using Common.Audio;
using Common.Net;
using EngineU5.NetManagerV2;
using Common.Settings;

public class CashButton_55 : MonoBehaviour,IPointerEnterHandler,IPointerClickHandler
{
	[Comment("碰觸手指事件",CommentType.Info,0)]
	public UnityEvent OnEnter;

    [Comment("點擊事件(如果觸發了長按就不會觸發這個)",CommentType.Info,0)]
	public Button.ButtonClickedEvent OnClick;

    [Comment("自動點擊事件", CommentType.Info, 0)]
    public UnityEvent OnAutoClick;

    /// <summary>
    /// Every handler checks this flag, and it stays false until SetBoolShow(true) is called.
    /// </summary>
    bool bShow= false;

	public GameObject cashPic;
    public GameObject cashAniObj;
    public Text cashText;

    public bool bSetTween = false;
     
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (bShow)
        {
			OnEnter.Invoke();
		}
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (bShow)
        {
            OnClick.Invoke();
        }
    }
    

    public void SetBoolShow(bool show)
    {
        bShow = show;
        cashPic.SetActive(bShow);
    }

    public void AutoClick(object[] param)
    {
        if (bShow)
        {
            // AutoClick fires only when the world y lies in [-200, -100], bounds included: y =
            // -150 fires, while -50 and -250 do not.
            if (transform.position.y <= -100)
            {
                if (transform.position.y >= -200)
                {
                    OnAutoClick.Invoke();
                }
            }
        }
    }
}
