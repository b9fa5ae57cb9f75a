/*
 * Binds a UI element to one resource item and optional extra parameters, and keeps its button
 * listeners in step with that binding. ResetUI stores the item and parameters and then calls the
 * virtual InitialUIInfo, which wires click and long-press handlers. ClearUI drops both values and
 * calls ClearUIInfo, which strips the handlers. Subclasses override these two hooks and should
 * call the base versions to keep the button wiring.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine;
using Engine.GameDatas;

/// <summary>
/// 用來縮減 CanvasUI 重複
/// </summary>
public abstract class BaseResourceObj : BaseUI
{
    [HeavyDutyInspector.Comment("按鈕")]
    public LongPressButton UIBtn;

    /// <summary>
    /// 信息
    /// </summary>
    public IResourceItem Item
    {
        get;
        private set;
    }
    /// <summary>
    /// 額外參數
    /// </summary>
    public object[] Param
    {
        get;
        set;
    }

    public void ResetUI(IResourceItem Info, object[] param = null)
    {
        Item = Info;
        Param = param;
        InitialUIInfo();
    }
    protected virtual void InitialUIInfo()
    {
        ResetClickEvent(OnClick);
        ResetLongPressDownEvent(OnLongPressDown);
    }

    public void ClearUI()
    {
        Item = null;
        Param = null;
        ClearUIInfo();
    }
    public void OnDestroyObj()
    {
        // When the grandparent carries a ResourceRecoveryContainer, the whole container is
        // destroyed along with this object; otherwise only this object's GameObject is removed.
        if(transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<ResourceRecoveryContainer>() != null)
        {
            GameObject.Destroy(transform.parent.parent.gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
    protected virtual void ClearUIInfo()
    {
        ResetClickEvent();
        ResetLongPressDownEvent();
    }

    /// <summary>
    /// All listeners are removed first, so calling ResetUI again does not stack handlers; a null
    /// call only clears them, and an unassigned UIBtn makes this do nothing.
    /// </summary>
    public void ResetClickEvent(UnityEngine.Events.UnityAction call = null)
    {
        if (UIBtn != null)
        {
            UIBtn.OnClick.RemoveAllListeners();
            if (call != null)
            {
                UIBtn.OnClick.AddListener(call);
            }
        }
    }
    public void ResetLongPressDownEvent(UnityEngine.Events.UnityAction call = null)
    {
        if (UIBtn != null)
        {
            UIBtn.OnLongPressDown.RemoveAllListeners();
            if (call != null)
            {
                UIBtn.OnLongPressDown.AddListener(call);
            }
        }
    }

    public void OnClick()
    {
        DebugEx.Log("BaseResourceObj OnClick");
    }
    public void OnLongPressDown()
    {
        DebugEx.Log("BaseResourceObj OnLongPressDown");
    }
}
