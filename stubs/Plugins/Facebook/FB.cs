// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialises, but nobody can log in, share or invite here;
// every request answers (on the next frame) with an error result.
using System;
using System.Collections.Generic;
using PluginStandIns;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult { }

    public interface ILoginResult : IResult { }

    public interface IAppRequestResult : IResult { }

    public interface IShareResult : IResult { }

    public class AccessToken
    {
        /// <summary>Nobody is logged in here: always null.</summary>
        public static AccessToken CurrentAccessToken => null;

        public string TokenString { get; private set; }
    }

    public static class FB
    {
        internal const string NotAvailable = "Facebook is not available here";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => false;

        public static string AppId => string.Empty;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) =>
            NextFrame.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });

        public static void ActivateApp() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }

        public static void LogOut() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            Answer(callback);

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) =>
            Answer(callback);

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null) =>
            Answer(callback);

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null) =>
            Answer(callback);

        static void Answer<T>(FacebookDelegate<T> callback) where T : IResult
        {
            if (callback != null) NextFrame.Post(() => callback((T)(IResult)new ErrorResult()));
        }

        sealed class ErrorResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
        {
            public string Error => NotAvailable;
            public bool Cancelled => false;
            public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        }
    }
}
