using Cyrevio.CoroutineV2Core;

/// <summary>
/// 什麼都不做、立即結束的協程 (沒有東西要讀取時回傳它)
/// </summary>
public class EmptyRoutine : BaseEnumerator
{
    public EmptyRoutine()
    {
    }

    public override bool MoveNext()
    {
        _stopped = true;
        return false;
    }

    public override void Stop(bool force = true)
    {
        _stopped = true;
    }
}
