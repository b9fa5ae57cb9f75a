using System;

namespace Common.Net.Internal
{
    /// <summary>
    /// RpcClient 連線的結果
    /// </summary>
    public class RpcConnectArgs
    {
        public RpcConnectArgs(bool isConnected, string error, Exception exception)
        {
            IsConnected = isConnected;
            Error = error;
            Exception = exception;
        }

        /// <summary>是否連上</summary>
        public bool IsConnected { get; private set; }

        /// <summary>連不上的原因 (連上時為 null)</summary>
        public string Error { get; private set; }

        public Exception Exception { get; private set; }
    }
}
