/// <summary>
/// 註冊/綁定流程的父類別: 已註冊時不再執行; 一般先開獎勵介面, 直接綁定時略過獎勵介面
/// </summary>
public abstract class BaseRegister
{
    /// <summary>
    /// 是否已經註冊
    /// </summary>
    protected abstract bool IsRegister { get; }

    /// <summary>
    /// 執行註冊 (先開獎勵介面)
    /// </summary>
    protected abstract void OnRunRegister();

    /// <summary>
    /// 執行註冊, 不開獎勵介面 (沒有獎勵介面的註冊同 OnRunRegister)
    /// </summary>
    protected virtual void OnRunNoAdRegister()
    {
        OnRunRegister();
    }

    /// <summary>
    /// 註冊完成
    /// </summary>
    /// <param name="param"></param>
    protected virtual void OnCompleteRegister(object[] param)
    {
    }

    /// <summary>
    /// 開始註冊
    /// </summary>
    /// <param name="isBind">直接綁定 (不開獎勵介面)</param>
    public void Run(bool isBind = false)
    {
        if (IsRegister)
        {
            DebugEx.LogWarning("已經註冊過: ", GetType().Name);
            return;
        }

        if (isBind)
        {
            OnRunNoAdRegister();
        }
        else
        {
            OnRunRegister();
        }
    }
}
