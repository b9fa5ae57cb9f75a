/// <summary>
/// Facebook 請求 (FBLoginRequest、FBOwnInfoRequest ...)：Send() 等到 WaitFlag 為 false 後讀取 SuccessResult
/// </summary>
public interface IFBRequest
{
    /// <summary>
    /// 是否還在等待 Facebook 回應
    /// </summary>
    bool WaitFlag { get; set; }

    /// <summary>
    /// 請求結果
    /// </summary>
    FBResultType SuccessResult { get; set; }
}
