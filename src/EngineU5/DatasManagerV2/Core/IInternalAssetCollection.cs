using System;
using System.Collections.Generic;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// AssetMgr內部管理用的資源集合
    /// </summary>
    public interface IInternalAssetCollection : IAssetCollection, IDisposable
    {
        /// <summary>
        /// 還活著(未被回收)的資源
        /// </summary>
        IEnumerable<UnityEngine.Object> GetAliveAssets();
    }
}
