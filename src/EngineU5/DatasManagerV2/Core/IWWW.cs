using System;
using System.Collections.Generic;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// WWW下載 (由 WWWMgr.LoadFromUrl 取得, 用完要 Dispose)
    /// </summary>
    public interface IWWW : IDownload, IDisposable
    {
        AssetBundle assetBundle { get; }

        AudioClip audioClip { get; }

        byte[] bytes { get; }

        int bytesDownloaded { get; }

        Dictionary<string, string> responseHeaders { get; }

        int size { get; }

        string text { get; }

        Texture2D texture { get; }

        Texture2D textureNonReadable { get; }
    }
}
