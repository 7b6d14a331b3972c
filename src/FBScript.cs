/*
 * Wraps the Facebook SDK for login, feed sharing, app invites and opening a page. Awake starts SDK
 * initialization. Login asks for profile, email and friends read permissions and finishes
 * asynchronously in AuthCallback. FBShare posts a fixed score message when the player is logged
 * in; otherwise it starts login and flags the share so AuthCallback repeats it once login
 * succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FBScript : MonoBehaviour
{
    private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

    GameObject ProfilePic;
    GameObject UserName;
    /// <summary>
    /// Set by FBShare while login is still pending. AuthCallback copies and clears it before
    /// acting, so one login result triggers at most one share.
    /// </summary>
    bool shareOnLogin;

    void Awake()
    {

        FB.Init(InitCallback, OnHideUnity);

    }
    void Start()
    {
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // work around FB login at start up
            LoginFB2(); 
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
        }
        else
        {
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnInitComplete()
    {

    }

    public void LoginFB()
    {
        // Does nothing until SDK initialization has finished.
        if (FB.IsInitialized)
        {
            List<string> permissions = new List<string>();
            permissions.Add("public_profile"); //список разрешений
            permissions.Add("email");
            permissions.Add("user_friends");

            FB.LogInWithReadPermissions(permissions, AuthCallback);

        }
    }

    // work around when FB don't connect
    public void LoginFB2()
    {
        if (FB.IsInitialized)
        {

        }
    }


    public void FBShare()
    {
        if (FB.IsLoggedIn)
        {
            FB.FeedShare(
            string.Empty,
            new Uri("https://www.facebook.com/welvaza"),
            "Example Games",
            "High Score",
            "Hey guys check out my score :",
            new Uri("https://enterimagehere.com"),
            string.Empty, 
            LogCallback
            ); 
        }
        else
        {
            LoginFB();

            // Login completes asynchronously, so this check usually fails right after LoginFB, and
            // the flag below defers the share.
            if (FB.IsLoggedIn)
            {
                FB.FeedShare(
            string.Empty,
            new Uri("https://www.facebook.com/welvaza"),
            "Example Games",
            "High Score",
            "Hey guys check out my score :",
            new Uri("https://enterimagehere.com"),
            string.Empty,
            LogCallback
            );
            }
            else
            {
                // The login ends later, in AuthCallback.
                shareOnLogin = true;
            }
        }
        
    }
    public void OpenFBPage()
    {
        Application.OpenURL("https://www.facebook.com/welvaza/");
    }
    private void AuthCallback(ILoginResult result)
    {
        // The flag is cleared before the call, so the FBShare below, now logged in, posts directly
        // instead of setting the flag again. A failed or cancelled login drops the pending share.
        bool share = shareOnLogin;
        shareOnLogin = false;

        if (result.Error != null)
        {
            Debug.Log(result.Error);
        }
        else if (FB.IsLoggedIn)
        {
            Debug.Log("FB Logged In");
            if (share)
            {
                FBShare();
            }
        }
        else
        {
            Debug.Log("FB Not Logged In");
        }

    }

    private void LogCallback(IResult response)
    {
        Debug.Log("Worked");

    }

    public void FBInvite()

    {
        if (FB.IsLoggedIn)
        {
            FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID") , null, LogCallback);
        }
        else
        {
            // Unlike FBShare, the invite isn't retried after login; the player has to call it
            // again.
            LoginFB();
        }
        
       

    }

    void GetUsername(IResult result)
    {
        if (result.Error == null)
        {
           // Needs the first_name and last_name fields requested in FBLoginPermissions, and
           // UserName must hold a Text component.
           UserName.GetComponent<Text>().text = (result.ResultDictionary["first_name"].ToString() + " " + result.ResultDictionary["last_name"].ToString());
        }
        else
        {
            Debug.Log(result.Error);
        }

    }
    void GetProfilePic(IGraphResult result)
    {
        if (result.Texture != null)
        {
            // The 128 by 128 rectangle matches the picture size requested in FBLoginPermissions.
            ProfilePic.GetComponent<Image>().sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
        else
        {
            Debug.Log(result.Error);
        }

    }


    void FBLoginPermissions()
    {
        // Sends two independent Graph requests, whose callbacks can arrive in either order.
        FB.API("/me?fields=first_name,last_name", HttpMethod.GET, GetUsername);
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, GetProfilePic);

    }

}
