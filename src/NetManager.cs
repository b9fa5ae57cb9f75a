using Common.Net;
using Common.Net.Internal;

/// <summary>
/// Casino 的 NetManager, 全域存取: NetManager.SendAsync(request) ...
/// </summary>
public class NetManager : EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>
{
}
