using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Common.Net.Internal
{
    /// <summary>
    /// RPC 的 TCP 連線: 一則訊息是一行 JSON 文字 (UTF-8, 以 '\n' 結尾).
    /// 連線、收、送都在背景執行緒; 收到的訊息排進佇列, 由主執行緒以 TryReceive 取出 (不碰 Unity, 執行緒安全).
    /// </summary>
    public class RpcClient
    {
        /// <summary>連線逾時 (毫秒)</summary>
        public static int ConnectTimeout = 10000;

        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        private readonly object _lock = new object();
        private readonly Queue<string> _received = new Queue<string>();
        private BlockingCollection<string> _sending;
        private TcpClient _tcp;
        private volatile RpcState _state = RpcState.Closed;

        /// <summary>連線結束 (成功或失敗) 時通知; 在背景執行緒上呼叫</summary>
        public event Action<RpcConnectArgs> Connected;

        public RpcClient(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public RpcState State { get { return _state; } }

        public bool IsConnected { get { return _state == RpcState.Connected; } }

        #region Connect / Close

        /// <summary>
        /// 開始連線 (不等待); 結果由 Connected 通知.
        /// </summary>
        public void Connect()
        {
            lock (_lock)
            {
                if (_state != RpcState.Closed)
                {
                    throw new InvalidOperationException("RpcClient : already " + _state);
                }
                _state = RpcState.Connecting;
                _received.Clear();
            }

            var thread = new Thread(ConnectRoutine);
            thread.IsBackground = true;
            thread.Name = "RpcClient.Connect";
            thread.Start();
        }

        private void ConnectRoutine()
        {
            var tcp = new TcpClient();
            try
            {
                var task = tcp.ConnectAsync(Host, Port);
                if (!task.Wait(ConnectTimeout))
                {
                    throw new TimeoutException(string.Format("connect to {0}:{1} timed out", Host, Port));
                }
                tcp.NoDelay = true;
            }
            catch (Exception e)
            {
                var inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                tcp.Close();
                _state = RpcState.Closed;
                RaiseConnected(new RpcConnectArgs(false, inner.Message, inner));
                return;
            }

            var sending = new BlockingCollection<string>();
            lock (_lock)
            {
                if (_state != RpcState.Connecting)
                {
                    // 連線中被 Close 了
                    tcp.Close();
                    RaiseConnected(new RpcConnectArgs(false, "closed while connecting", null));
                    return;
                }
                _tcp = tcp;
                _sending = sending;
                _state = RpcState.Connected;
            }

            Stream stream = tcp.GetStream();
            StartThread(() => ReadRoutine(tcp, stream), "RpcClient.Read");
            StartThread(() => WriteRoutine(tcp, stream, sending), "RpcClient.Write");

            RaiseConnected(new RpcConnectArgs(true, null, null));
        }

        private void RaiseConnected(RpcConnectArgs args)
        {
            var handler = Connected;
            if (handler != null)
            {
                handler(args);
            }
        }

        /// <summary>
        /// 關閉連線; 之後 State 為 Closed, 可再 Connect.
        /// </summary>
        public void Close()
        {
            Shutdown(null);
        }

        private void Shutdown(TcpClient only)
        {
            TcpClient tcp;
            BlockingCollection<string> sending;
            lock (_lock)
            {
                if (only != null && _tcp != only)
                {
                    return;
                }
                tcp = _tcp;
                sending = _sending;
                _tcp = null;
                _sending = null;
                if (_state == RpcState.Closed)
                {
                    return;
                }
                _state = RpcState.Closing;
            }

            if (sending != null)
            {
                sending.CompleteAdding();
            }
            if (tcp != null)
            {
                tcp.Close();
            }
            _state = RpcState.Closed;
        }

        #endregion

        #region Send / Receive

        /// <summary>
        /// 送出一則訊息 (一行 JSON 文字, 不含換行). 未連線時回傳 false.
        /// </summary>
        public bool Send(string message)
        {
            lock (_lock)
            {
                if (_state != RpcState.Connected || _sending == null)
                {
                    return false;
                }
                try
                {
                    _sending.Add(message.Replace("\n", " ").Replace("\r", " "));
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 取出一則收到的訊息; 沒有時回傳 false.
        /// </summary>
        public bool TryReceive(out string message)
        {
            lock (_lock)
            {
                if (_received.Count > 0)
                {
                    message = _received.Dequeue();
                    return true;
                }
            }
            message = null;
            return false;
        }

        private void ReadRoutine(TcpClient tcp, Stream stream)
        {
            try
            {
                using (var reader = new StreamReader(stream, Utf8, false))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0)
                        {
                            continue;
                        }
                        lock (_lock)
                        {
                            _received.Enqueue(line);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 連線中斷 (或 Close)
            }
            Shutdown(tcp);
        }

        private void WriteRoutine(TcpClient tcp, Stream stream, BlockingCollection<string> sending)
        {
            try
            {
                foreach (var message in sending.GetConsumingEnumerable())
                {
                    byte[] bytes = Utf8.GetBytes(message + "\n");
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
            }
            catch (Exception)
            {
                Shutdown(tcp);
            }
        }

        private static void StartThread(ThreadStart routine, string name)
        {
            var thread = new Thread(routine);
            thread.IsBackground = true;
            thread.Name = name;
            thread.Start();
        }

        #endregion
    }
}
