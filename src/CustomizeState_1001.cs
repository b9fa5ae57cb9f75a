/*
 * Asks the casino server for spin data at the current bet level of the configured game, then
 * stores the returned data or reports the network error.
 */
using UnityEngine;
using Common.Audio;
using EngineU5.NetManagerV2;
using Common.Net;
using Common.Net.Internal;
using System.Collections;
using System.Collections.Generic;

public class CustomizeState_1001 : BaseCustomizeState 
{
    public CustomizeState_1001()
    {

    }
    public override IEnumerator GetGameRunData()
    {
        Slot1001_SpinRequest request = new Slot1001_SpinRequest(this.CommonData.GetBetLevel(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        // GameRunData is replaced only on success, so a failed request leaves the previous value
        // in place.
        if (result.IsValid)
        {
            GameRunData = result.Data;
            LogEvent.Send("poke");
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }
}
