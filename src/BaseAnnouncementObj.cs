/*
 * Abstract base of lobby announcement tiles. It holds a State and an optional Animator, and plays
 * the animator state whose name matches the StateType whenever the state changes. Subclasses call
 * Initial to reset to Empty before setting their own state, and must override Type, since the base
 * getter throws.
 */
using HeavyDutyInspector;
using UnityEngine;

public abstract class BaseAnnouncementObj : MonoBehaviour
{
    public enum StateType
    {
        Empty,
        Idle,
        On
    }

    #region Properties
    public StateType State { get; private set; }
    
    public virtual LobbyBottomPanel.AnnouncementType Type
    {
        get
        {
            throw new System.NotSupportedException("AnnouncementType 必須要被override");
        }
    }

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Initial()
    {
        this.State = StateType.Empty;
    }

    #region Protected Func
    /// <summary>
    /// The animator state is found by hashing the enum name on layer 0; for example, StateType.On
    /// looks for a state named "On". State is still updated when there is no animator or no
    /// matching state, and then only a warning is logged.
    /// </summary>
    protected void SetState(StateType state)
    {
        if(State != state)
        {
            State = state;
            int stateHash = Animator.StringToHash(state.ToString());
            if (_animator != null && _animator.HasState(0, stateHash))
            {
                _animator.Play(stateHash);
            }
            else
            {
                DebugEx.LogWarning(string.Format("{0}找不到動畫{1}", name, state));
            }
        }
    }

    #endregion

    /// <summary>
    /// 動畫機
    /// </summary>
    [SerializeField]
    [Comment("動畫機", CommentType.Info)]
    protected Animator _animator;
}
