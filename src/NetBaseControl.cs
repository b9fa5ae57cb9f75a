/*
 * Shared state and defaults for the network controls NetManager drives: the server path, the
 * session id that decides IsConnect, the cookie header built at login, the sequence counter and
 * the ready/busy status. Subclasses override the two send coroutines and update the status.
 * OnLoginSuccess must run before game requests can go out, and Close ends the session.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Net;

public abstract class NetBaseControl
{
    public class NetFailResult
    {
        public NetFailResult()
        {
            IsResend = false;
        }
        public bool IsResend { get; set; }
    }

    public delegate IEnumerator NetFailDelegate(NetFailResult result);

    protected Dictionary<string, string> _header;
    protected string _ssid;
    protected int _sequence;
    protected NetStatus _netConnectStatus;

    public NetBaseControl(string netPath, NetFailDelegate onNetFail = null)
    {
        this.NetPath = netPath;
        this._sequence = 1;
        this._ssid = string.Empty;
        this._netConnectStatus = NetStatus.READY;
        // Without a supplied fail handler, DefaultNetFail is used, which only logs and ends.
        this._onNetFail = onNetFail != null ? onNetFail : DefaultNetFail;
    }

    protected string NetPath { get; private set; }

    protected NetFailDelegate _onNetFail { get; private set; }

    private IEnumerator DefaultNetFail(NetFailResult result)
    {
        DebugEx.Log("In DefaultNetFail");
        yield break;
    }

    /// <summary>
    /// 準備好送封包.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsReadyToSend()
    {
        return _netConnectStatus == NetStatus.READY;
    }

    /// <summary>
    /// 有否連線到Server.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsConnect()
    {
        return _ssid.ExIsNullOrEmpty() == false;
    }

    /// <summary>
    /// login成功, 取得ssid等.
    /// </summary>
    /// <param name="ssid"></param>
    /// <param name="session"></param>
    public virtual void OnLoginSuccess(string ssid, string session)
    {
        this._ssid = ssid;
        this._header = new Dictionary<string, string>();
        // The session value becomes a PHPSESSID cookie that later game requests send.
        this._header.Add("Cookie", "PHPSESSID=" + session);
    }

    /// <summary>
    /// 登出.
    /// </summary>
    public void Close()
    {
        // Only the ssid is reset, to the same string.Empty the constructor starts with; the cookie
        // header stays until the next login.
        _ssid = string.Empty;
    }

    public virtual IEnumerator SendLoginRequests(RequestBuf buffer)
    {
        yield break;
    }

    public virtual IEnumerator SendGameRequests(RequestBuf buffer)
    {
        yield break;
    }
}
