// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: no network; a log-in succeeds
// on the next frame and a share is only recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface IResult { string Error { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IShareResult
    {
        /// <summary>
        /// Always null here, so every login and share reads as a success, whereas the SDK's results
        /// can carry an error.
        /// </summary>
        public string Error { get { return null; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static readonly List<Uri> SharedLinks = new List<Uri>();

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Permissions are ignored and the login succeeds without any dialog.
            NextFrame.Run(() => { IsLoggedIn = true; if (callback != null) callback(new Result()); });
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            SharedLinks.Add(contentURL);
            if (callback != null) callback(new Result());
        }
    }

    // Runs an action on the next frame, as the SDK answers asynchronously.
    class NextFrame : MonoBehaviour
    {
        Action m_action;

        public static void Run(Action action)
        {
            new GameObject("FBAnswer").AddComponent<NextFrame>().m_action = action;
        }

        void Update()
        {
            Destroy(gameObject);
            m_action();
        }
    }
}
