/*
 * A UI stage with no scene ID: NowSID returns SID.NONE instead of throwing.
 */
using Assets.Common.Scripts.Stage;
using Engine;
using UnityEngine;

public class PureController : BaseUIStage{

    public override SID NowSID
    {
        get
        {
            return SID.NONE;
        }
    }


}
