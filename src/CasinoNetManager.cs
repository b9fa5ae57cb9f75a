using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

// 這是對 Casino 的專屬 API，方便全域存取
public class CasinoNetManager : NetManager<CasinoConnector, CasinoRequest, CasinoResponse>
{

}

internal static class CasinoExtensions
{
    public static void Send(this CasinoRequest req)
    {
        NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(req);
    }

    public static System.Collections.IEnumerator SendAsync(this CasinoRequest req)
    {
        return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);
    }
}
