/*
 * Shares a link through the Facebook SDK and lets a coroutine wait for the outcome. Send raises
 * WaitFlag, starts the share, then yields at the end of each frame until the share callback clears
 * the flag. The outcome is stored as SuccessResult.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FBShareRequest : IFBRequest
{
    public FBShareRequest()
    {

    }

    public bool WaitFlag { get; set; }
    public FBResultType SuccessResult { get; set; }

    public IEnumerator Send(string strURL)
    {
        WaitFlag = true;
        OnShareLink(strURL);

        // Only the share callback clears the flag, so Send runs until the SDK answers.
        while (WaitFlag)
        {
            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

    //------------------------------------------------------------------
    // ShareLink
    //------------------------------------------------------------------
    public void OnShareLink(string strContenURL)
    {
        DebugEx.Log("[FBShareRequest 發佈塗鴉牆 - 請求開始] :",strContenURL);

        // new Uri throws UriFormatException for text that is not an absolute URI, and the
        // exception leaves Send before any share starts.
        Uri uri = new Uri(strContenURL);
        FB.ShareLink(contentURL: uri, callback: DefaultShareCallback);
    }

    //---------------------------------------------------------------------
    // Callbacks
    //---------------------------------------------------------------------
    private void DefaultShareCallback(IShareResult result)
    {
        // Cancellation is checked first, so a cancelled share reports CANCEL even if an error text
        // is also present.
        if (result.Cancelled)
        {
            DebugEx.Log("[FBShareRequest Result] 取消");
            SuccessResult = FBResultType.CANCEL;
        }
        else if (!String.IsNullOrEmpty(result.Error))
        {
            DebugEx.Log("[FBShareRequest Result] 錯誤代碼:", result.Error);
            SuccessResult = FBResultType.ERROR;
        }
        else
        {
            DebugEx.Log("[FBShareRequest Result] 成功");
            SuccessResult = FBResultType.SUCCESS;
        }

        WaitFlag = false;
    }
}
