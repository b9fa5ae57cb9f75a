/*
 * Base of the slot game states. SetData attaches the controller, setting and game UI. Run data is
 * kept in the shared SlotController.CommonData under the state's TypeGame rather than in the state
 * itself. TypeGame throws here, so GameRunData and the Tag accessors work only in subclasses that
 * override it, and the virtual coroutines are empty defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

public abstract class BaseState
{
    // Methods
    public BaseState()
    {
    }

    protected virtual void CheckUseFunc()
    {
        // Throws unless overridden. BaseMainState.RunUI calls it before running its steps.
        throw new NotSupportedException();
    }

    public virtual IEnumerator GetGameInData()
    {
        yield break;
    }

    public virtual IEnumerator GetGameRunData()
    {
        yield break;
    }

    protected virtual void HandleGameRunData()
    {
    }

    public virtual IEnumerator Run()
    {
        yield break;
    }

    public virtual void CheckEndRun()
    {
    }

    /// <summary>
    /// Has to be called before any member uses the controller, setting or game UI, which are null
    /// until then.
    /// </summary>
    public virtual void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        this._controller = controller;
        this._setting = setting;
        this._gameBase = gameBase;
    }

    // Properties
    public SlotCommonData CommonData
    {
        get
        {
            return SlotController.CommonData;
        }
    }

    public virtual GameType TypeGame
    {
        get
        {
            throw new NotSupportedException("遊戲類別必須被override");
        }
    }

    public virtual SlotDefaultSound UseBg { get; set; }

    protected SlotController _controller { get; private set; }

    protected BaseSlotSetting _setting { get; private set; }

    protected BaseGameUI _gameBase { get; private set; }

    public Json GameInData { get; protected set; }

    public IResourceItem[] ResourceList { get; set; }

    public IResourceItem[] ExResourceList { get; set; }

    public double OneSpinWinMoney { get; set; }

    public double AllSpinWinMoney { get; set; }

    public Json GameRunData
    {
        get
        {
            // Reads go to the common data for this state's game type, so states of different types
            // see different data and states of the same type share it.
            return this.CommonData.GameRunData(this.TypeGame);
        }

        protected set
        {
            this.CommonData.setGameRunData(this.TypeGame, value);
        }
    }

    public Json TagSlotData
    {
        get
        {
            // The Tag accessors index GameRunData directly and need it to be non-null.
            return this.GameRunData["slot"];
        }

        set
        {
            this.GameRunData["slot"] = value;
        }
    }

    public Json TagRsData
    {
        get
        {
            return this.GameRunData["rs"];
        }

        set
        {
            this.GameRunData["rs"] = value;
        }
    }

    public Json TagCtData
    {
        get
        {
            return this.GameRunData["ct"];
        }

        set
        {
            this.GameRunData["ct"] = value;
        }
    }
}
