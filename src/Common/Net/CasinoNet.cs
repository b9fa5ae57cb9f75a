using System.Collections;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

namespace Common.Net
{
    /// <summary>
    /// 送單到遊戲伺服器 (NetManager&lt;CasinoConnector, CasinoRequest, CasinoResponse&gt; 的簡寫)
    /// </summary>
    public static class CasinoNet
    {
        public static IEnumerator SendAsync(CasinoRequest request)
        {
            return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        }
    }
}
