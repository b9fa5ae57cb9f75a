/*
 * Passes pointer down, up, enter and exit on this UI object to four inspector-assigned UnityEvents
 * with no arguments. RouletteBetPoint adds a listener to OnFingerDown that sets the roulette's
 * IsMouseDown flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

///<summary>
///按壓監聽
///</summary>
public class RouletteBetButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler , IPointerEnterHandler,IPointerExitHandler{


	#region button fingerDown Â¨Æ¥O
	[System.Serializable]
	public class OnFingerDownEvent : UnityEvent
	{
	}

	public OnFingerDownEvent OnFingerDown;
	#endregion

	#region button fingerUp Â¨Æ¥O
	[System.Serializable]
	public class OnFingerUpEvent : UnityEvent
	{
	}
	public OnFingerUpEvent OnFingerUp;
	#endregion

	#region button fingerEnter  ¨Æ¥O
	[System.Serializable]
	public class OnFingerEnterEvent : UnityEvent
	{
	}
	public OnFingerEnterEvent OnFingerEnter;
	#endregion

	#region button fingerExit  ¨Æ¥O
	[System.Serializable]
	public class OnFingerExitEvent : UnityEvent
	{
	}
	public OnFingerExitEvent OnFingerExit;
	#endregion
	/// <summary>
	/// Each handler ignores the event data and only invokes its matching event.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		OnFingerDown.Invoke();//invoke r Â¦æ®^©I
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		OnFingerUp.Invoke();//invoke r Â¦æ®^©I
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		OnFingerEnter.Invoke();//invoke r Â¦æ®^©I
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		OnFingerExit.Invoke();//invoke r Â¦æ®^©I
	}

}
