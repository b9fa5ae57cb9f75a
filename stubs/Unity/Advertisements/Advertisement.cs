// Part of the headless stand-in for the Unity engine: UnityEngine.Advertisements (Unity Ads). No ad is ever ready; Show reports ShowResult.Failed at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public enum PlacementState { Ready, NotAvailable, Disabled, Waiting, NoFill }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported => false;
        public static bool isShowing => false;
        public static bool debugMode { get; set; }
        public static bool testMode { get; private set; }
        public static string gameId { get; private set; }
        public static string version => "headless";

        public static void Initialize(string gameId) => Initialize(gameId, false);
        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady() => false;
        public static bool IsReady(string placementId) => false;
        public static PlacementState GetPlacementState() => PlacementState.NotAvailable;
        public static PlacementState GetPlacementState(string placementId) => PlacementState.NotAvailable;

        public static void Show() => Show(null, null);
        public static void Show(ShowOptions showOptions) => Show(null, showOptions);
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Advertisement] Show(" + (placementId ?? "default") + "): no ad in the headless player -> Failed");
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}
