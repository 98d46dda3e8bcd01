// Stand-in for the Facebook SDK (Facebook.Unity). There is no Facebook here: what would be shared,
// invited or posted is printed, and each answer is not cancelled, with no error.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : IShareResult, IAppInviteResult, IGraphResult
    {
        public bool Cancelled => false;
        public string Error => null;
    }

    public enum HttpMethod { GET, POST }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Host.Print("Facebook: initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Host.Print("Facebook: app activated");

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Host.Print("Facebook share: " + contentTitle + " | " + contentDescription + " | " + contentURL);
            // The callback runs before ShareLink returns, whereas the real SDK answers only after
            // its share dialog closes.
            callback?.Invoke(new Result());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Host.Print("Facebook " + method + ": " + query);
            callback?.Invoke(new Result());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Host.Print("Facebook invite: " + appLinkUrl);
                callback?.Invoke(new Result());
            }
        }
    }
}
