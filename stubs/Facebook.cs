// Stand-in for the Facebook SDK for Unity: a plain sign-in for this device's user, whose name the
// FB_USER_NAME setting gives. Nothing reaches Facebook: shares, invites and requests print what
// they would send. Callbacks arrive on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    class Result : IGraphResult, ILoginResult, IAppLinkResult, IAppInviteResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "{}";
        public Texture2D Texture { get; set; }
        public string Url { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        // This device's Facebook user.
        static string UserName
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
                return string.IsNullOrWhiteSpace(name) ? "Guest Player" : name.Trim();
            }
        }

        // A stable id made from the user's name (FNV-1a).
        static string UserId(string name)
        {
            ulong hash = 14695981039346656037;
            foreach (char c in name)
                hash = (hash ^ c) * 1099511628211;
            return (hash % 1000000000000000).ToString();
        }

        // What Facebook's servers tell a back end that checks a token: whose it is.
        internal static string UserIdOfToken(string token)
        {
            return token != null && token.StartsWith("token-") ? token.Substring(6) : null;
        }

        static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null)
                Engine.RunLater(() => callback((T)(IResult)result));
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Engine.RunLater(() =>
            {
                IsInitialized = true;
                onInitComplete();
            });
        }

        /// <summary>
        /// Signs in at once with no dialog, so the result never reports a cancel, and the
        /// permissions are only printed; the SDK shows Facebook's login screen, which the user can
        /// cancel or refuse.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                Answer(callback, new Result { Error = "FB.Init() has not been called" });
                return;
            }
            string id = UserId(UserName);
            AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = "token-" + id };
            Engine.Print("[fb] signed in as " + UserName + " (" + string.Join(", ", permissions ?? new string[0]) + ")");
            Answer(callback, new Result());
        }

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answers only the /me/picture and first/last name queries and ignores method, while the
        /// SDK sends any Graph query to Facebook; the picture is a new 128 by 128 texture, and the
        /// name comes from splitting FB_USER_NAME at its first space.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Result result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else if (query.StartsWith("/me/picture"))
                result.Texture = new Texture2D(128, 128);
            else if (query.StartsWith("/me?fields=first_name,last_name"))
            {
                string[] names = UserName.Split(' ', 2);
                result.ResultDictionary["first_name"] = names[0];
                result.ResultDictionary["last_name"] = names.Length > 1 ? names[1] : "";
            }
            else
                result.Error = "Unsupported query " + query;
            Answer(callback, result);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, new Result { Url = "" });
        }

        /// <summary>
        /// Prints the share instead of opening the SDK's share dialog, and the callback always gets
        /// a result without an error.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Engine.Print("[fb] share " + link + " \"" + linkName + "\" \"" + linkCaption + "\" \"" + linkDescription + "\"");
            Answer(callback, new Result());
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, FacebookDelegate<IAppRequestResult> callback = null)
        {
            Engine.Print("[fb] app request \"" + message + "\"");
            Answer(callback, new Result());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Engine.Print("[fb] app invite " + appLinkUrl);
                Answer(callback, new Result());
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    // Nothing in the game calls MiniJSON; this keeps its namespace.
    static class Namespace
    {
    }
}
