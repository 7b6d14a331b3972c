/*
 * Signs the player in to Facebook with three read permissions, then trades the Facebook access
 * token for a PlayFab login that creates the account when needed. Results come back through
 * events: OnLoginSuccess once PlayFab accepts, and OnLoginFail when either Facebook or PlayFab
 * fails. On success the PlayFab id is stored in PF_PlayerData before any listener hears of it, and
 * a brand-new account first raises NewlyCreatedAccount on PF_Bridge. UpdateDisplayName reports its
 * outcome only through PF_Bridge.
 */
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Facebook sign-in, then PlayFab's login with the Facebook token, creating the account on first
/// use.
/// </summary>
public static class PF_Authentication
{
    public delegate void LoginMessage(string message);
    public static event LoginMessage OnLoginSuccess;
    public static event LoginMessage OnLoginFail;

    static void RaiseLoginSuccess(string message)
    {
        if (OnLoginSuccess != null)
        {
            OnLoginSuccess(message);
        }
    }

    static void RaiseLoginFail(string message)
    {
        if (OnLoginFail != null)
        {
            OnLoginFail(message);
        }
    }

    public static void StartFacebookLogin()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, OnFacebookLogin);
    }

    static void OnFacebookLogin(ILoginResult result)
    {
        // Login fails if an error came back or no user is logged in afterwards; with a null error
        // the message simply ends after the colon.
        if (result.Error != null || !FB.IsLoggedIn)
        {
            RaiseLoginFail("Facebook login failed: " + result.Error);
            return;
        }

        LoginWithFacebookRequest request = new LoginWithFacebookRequest();
        request.AccessToken = AccessToken.CurrentAccessToken.TokenString;
        // CreateAccount lets a first login make the PlayFab account instead of failing.
        request.CreateAccount = true;
        PlayFabClientAPI.LoginWithFacebook(request, OnLoginResult, OnLoginError);
    }

    static void OnLoginResult(LoginResult result)
    {
        PF_PlayerData.PlayerId = result.PlayFabId;
        if (result.NewlyCreated)
        {
            // This fires before RaiseLoginSuccess, so NewlyCreatedAccount listeners run first.
            PF_Bridge.RaiseCallbackSuccess("", PF_Bridge.PlayFabAPIMethods.NewlyCreatedAccount, PF_Bridge.MessageDisplayStyle.none);
        }
        RaiseLoginSuccess("SUCCESS");
    }

    static void OnLoginError(PlayFabError error)
    {
        // The error is logged before login-fail listeners run.
        PF_Bridge.PlayFabErrorCallback(error);
        RaiseLoginFail(error.ErrorMessage);
    }

    public static void UpdateDisplayName(string displayName)
    {
        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest();
        request.DisplayName = displayName;
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result =>
        {
            PF_Bridge.RaiseCallbackSuccess(result.DisplayName, PF_Bridge.PlayFabAPIMethods.UpdateDisplayName, PF_Bridge.MessageDisplayStyle.none);
        }, PF_Bridge.PlayFabErrorCallback);
    }
}
