/*
 * Wraps the Facebook SDK for sharing, login and logout through one scene singleton, with
 * MyFacebook as static shortcuts. Awake registers the first instance, Start initialises the SDK
 * once, and Login stores a callback that LoginCallBack runs only when the result has no error.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class FacebookMng : MonoBehaviour {
    public static FacebookMng Instance = null;
    public bool m_imitateLoginIn;
    public Action m_loginSuccessedCallback;

    void Awake()
    {
        // A later instance logs an error and leaves the first one as Instance.
        if (Instance != null)
        {
            Debug.LogError("AdsManager Instance != null");
            return;
        }

        Instance = this;
    }

    private void Start()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallBack);
        }

        Debug.Log("初始化 Facebook");
    }

    private void InitCallBack()
    {
        Debug.Log("Facebook 已经被初始化了");
    }

    public void Share()
    {
        Debug.Log("分享 标题:看一看 描述:我们的游戏");

        // Shares the store page link with fixed title and description text and a preview image.
        FB.ShareLink(
            new System.Uri("https://play.google.com/store/apps/details?id=com.jalmenex.sushimaster"),
            "看一看",
            "我们的游戏",
            new System.Uri("http://203.0.113.10/dbimg/gamesharing_fish.png")
            );
    }

    private void LoginCallBack(ILoginResult result)
    {
        if (String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Facebook 登陆成功");

            if (m_loginSuccessedCallback != null)
            {
                m_loginSuccessedCallback();
            }
        }
        else
        {
            Debug.Log("Facebook 登陆失败 失败编码为: " + result.Error);
        }

        // Cleared after success and failure alike, so a stored callback runs at most once.
        m_loginSuccessedCallback = null;
    }

    public void Login(Action callback)
    {
        // When already logged in nothing happens and the callback is never called.
        if (!FB.IsLoggedIn)
        {
            Debug.Log("登录 Facebook !");
            FB.LogInWithReadPermissions(null, LoginCallBack);
            m_loginSuccessedCallback = callback;
        }
    }

    public void UnLogin()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("注销 Facebook !");
            FB.LogOut();
        }
    }

    public bool GetLoggedIn()
    {
        return FB.IsLoggedIn;
    }
}

/// <summary>
/// Each call needs FacebookMng.Instance set by Awake; otherwise it throws NullReferenceException.
/// </summary>
public static class MyFacebook
{
    public static void Share()
    {
        FacebookMng.Instance.Share();
    }

    public static void Login(System.Action callback)
    {
        FacebookMng.Instance.Login(callback);
    }

    public static void UnLogin()
    {
        FacebookMng.Instance.UnLogin();
    }

    public static bool IsLoggedIn()
    {
        return FacebookMng.Instance.GetLoggedIn();
    }

}
