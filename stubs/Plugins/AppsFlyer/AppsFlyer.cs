// Stand-in for the AppsFlyer Unity plug-in (v4 API, global class AppsFlyer): nothing is sent anywhere;
// the calls are printed. Only the members the game calls (MainControl, LoginController, LogEvent).
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer : MonoBehaviour
{
    public static void setAppsFlyerKey(string key) { }

    public static void setAppID(string appleAppId) { }

    public static void init(string devKey) { }

    public static void loadConversionData(string callbackObject) { }

    public static void setCustomerUserID(string id)
    {
        Debug.Log("[AppsFlyer] customer user id: " + id);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] event: " + eventName);
    }
}
