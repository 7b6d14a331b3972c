/*
 * Drives the player's account session: after a Facebook-backed PlayFab login it fetches the
 * Facebook name, picture and app link, then the PlayFab statistics, inventory and user data, and
 * shows them on the lobby and league screens. Requests go out through PF_PlayerData and
 * PF_Authentication. Results come back as PF_Bridge success callbacks, which HandleCallbackSuccess
 * routes by method, and several writes chain straight into a fresh read. The string fields money,
 * badge, kit, firstTimePlay, lobbyLeagueName and challengeUnlocked mirror server user-data keys.
 * FirstTimePlay, addCash, subtractCash and initializeDataOnServer write them back as one full set.
 * A once-per-second timer counts down the energy recharge time and refetches inventory when it
 * runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Facebook.Unity;
using PlayFab;
using Facebook.MiniJSON;

public class AuthenticationController : MonoBehaviour
{
    /// <summary>
    /// Profile picture and name shown in the lobby and league screens, filled by GetProfilePic and
    /// GetUsername from the Facebook Graph results.
    /// </summary>
    public Image LobbyProfilePic;
    public Text LobbyUserName;
    public Image LeagueScreenProfilePic;
    public Text LeagueScreenUserName;


    public Text LeagueNameLobbyScreen;

    /// <summary>
    /// Facebook app link URL, stored by AppLinkResult only when the request succeeds.
    /// </summary>
    private string Applink;
    /// <summary>
    /// String copies of server user-data values; "0" is the default written for a new account, and
    /// for firstTimePlay it marks that the setup screens still need to be shown.
    /// </summary>
    public string money = "0";
    private string badge = "0";
    public string kit = "0";
    private string firstTimePlay = "0";
    public string challengeUnlocked = "0";
    public string lobbyLeagueName = "0";
    private string ChallangeInfo = "0";
    private string ChallangeResult = "0";

    public GameObject LoginScreen, LoadingScreen, CitySelectionScreen, LeagueNameSelectionScreen, KitSelectionScreen, LobbyScreen,
    ChallengesScreen, SuccessPopupPanel, FailurePopupPanel;

    /// <summary>
    /// City names, picked by nameIndex when UpdateTitleIdWithUserName builds the display name.
    /// </summary>
    public string[] CityName;

    private int nameIndex = 0;

    public Text LNText;
    public Text LeagueName;


    /// <summary>
    /// The capitalised Badge objects and the lowercase badge objects form a pair for each badge
    /// number; the gameplaybadge set is turned on only by activateBadge.
    /// </summary>
    public GameObject Badge1, Badge2, Badge3, Badge4, Badge5, Badge6, Badge7, Badge8, Badge9, Badge10, Badge11, Badge12, Badge13,
    Badge14, Badge15;


    public GameObject badge1, badge2, badge3, badge4, badge5, badge6, badge7, badge8, badge9, badge10, badge11, badge12, badge13,
    badge14, badge15, gameplaybadge1, gameplaybadge2, gameplaybadge3, gameplaybadge4, gameplaybadge5, gameplaybadge6, gameplaybadge7,
    gameplaybadge8, gameplaybadge9, gameplaybadge10, gameplaybadge11, gameplaybadge12, gameplaybadge13, gameplaybadge14, gameplaybadge15;

    /// <summary>
    /// Parsed integer forms of the string fields; _fans holds the "Fans" statistic and is clamped
    /// at zero before it is displayed or uploaded.
    /// </summary>
    private int _money, _fans, _badge, _kit;

    /// <summary>
    /// Current "EN" virtual currency balance, mirrored into challangeScreenEnergy and
    /// CHScreenEnergy; _energyRechargeTime is counted down by one on each timerUpdate tick.
    /// </summary>
    public int _energy;
    private int _energyRechargeTime;

    private bool convertEnergyRechargeRateToMinutes;

    public int challangeScreenEnergy;
    public int CHScreenEnergy;

    /// <summary>
    /// Reused request buffers: each upload clears them first, because Dictionary.Add throws on a
    /// key that is already present.
    /// </summary>
    private Dictionary<string, int> userUpdates = new Dictionary<string, int>();

    private Dictionary<string, string> titleData = new Dictionary<string, string>();


    void Awake()
    {
    }

    void Start()
    {
        // With an existing Facebook session the login button is hidden and everything is fetched
        // at once; the loading panel stays up until the statistics callback hides it.
        if (FB.IsLoggedIn)
        {

            fbGO.SetActive(false);
            loadingGO.SetActive(true);
            GetFaceBookAppLink();
            FBLoginPermissions();
            GetUserStatisticsData();
            GetUserInventory();
            GetUserTitleData();
        }

        // Seeds the ad flag only when it is missing, so a stored value survives restarts.
        if (!PlayerPrefs.HasKey("IsAdRemoved"))
        {
            PlayerPrefs.SetInt("IsAdRemoved", 0);

        }
    }

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so a disabled controller stops
        // reacting to PlayFab callbacks.
        PF_Authentication.OnLoginFail += HandleOnLoginFail;
        PF_Authentication.OnLoginSuccess += HandleOnLoginSuccess;
        PF_Bridge.OnPlayfabCallbackSuccess += HandleCallbackSuccess;
    }

    void OnDisable()
    {
        PF_Authentication.OnLoginFail -= HandleOnLoginFail;
        PF_Authentication.OnLoginSuccess -= HandleOnLoginSuccess;
        PF_Bridge.OnPlayfabCallbackSuccess -= HandleCallbackSuccess;
    }

    public void LoginFacebook()
    {
        PF_Authentication.StartFacebookLogin();
    }

    public void InviteFBFriends()
    {
        // Sends an app invite; the callback acts only on failure, by logging the error.
        FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID"), null, AppInviteCallback);
    }

    void AppInviteCallback(Facebook.Unity.IAppInviteResult result)
    {
        if (result.Error != null)
            Debug.Log(result.Error);
    }

    public void ShareGame()
    {
        if (FB.IsLoggedIn)
        {
            // The feed text uses the league name and the in-memory fans count, so it shows
            // whatever the last statistics fetch or SaveStatisticsToServer left in _fans.
            FB.FeedShare("", new Uri("https://apps.facebook.com/YOUR_FACEBOOK_APP_ID"), "Pakistan Cricket League", "My league "+ lobbyLeagueName +" has " + _fans.ToString() + " fans ", "");
        }
        else
        {
            // Without a Facebook session the share is replaced by the login flow, and the player
            // has to share again after logging in.
            LoginFacebook();
        }
    }

    public void GetFaceBookAppLink()
    {
        FB.GetAppLink(AppLinkResult);
    }

    void AppLinkResult(Facebook.Unity.IAppLinkResult result)
    {
        // On error the previous Applink value is kept.
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            return;
        }

        Applink = result.Url;
    }

    #region FacebookIntegration
    void FBLoginPermissions()
    {
        // The two Graph requests supply what GetUsername and GetProfilePic read: the name fields
        // and a 128x128 square picture.
        FB.API("/me?fields=first_name,last_name", HttpMethod.GET, GetUsername);
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, GetProfilePic);
    }
    public void PCLFBPage()
    {
        Application.OpenURL("https://www.facebook.com/YOUR_FACEBOOK_PAGE");
    }

    #region PlayFabDataSetAndGet

    /// <summary>
    /// These wrappers only start requests; results arrive later through HandleCallbackSuccess under
    /// the matching PlayFabAPIMethods case.
    /// </summary>
    private void GetUserInventory()
    {
        PF_PlayerData.GetUserInventory();
    }

    private void GetUserStatisticsData()
    {
        PF_PlayerData.GetUserStatistics();
    }

    private void GetUserTitleData()
    {
        PF_PlayerData.GetUserData();
    }



    public void SaveStatisticsToServer()
    {
        // A negative fans count is uploaded as 0, e.g. -5 becomes 0.
        if (_fans <= 0)
        {

            _fans = 0;
        }
        userUpdates.Clear();
        userUpdates.Add("Fans", _fans);
        PF_PlayerData.UpdateUserStatistics(userUpdates);
    }

    /// <summary>
    /// Resets the six local fields to "0" and writes all eight user-data keys for a new account;
    /// ChallangeInfo and ChallangeResult are sent with their current values.
    /// </summary>
    private void initializeDataOnServer()
    {
        money = "0";
        badge = "0";
        kit = "0";
        firstTimePlay = "0";
        challengeUnlocked = "0";
        lobbyLeagueName = "0";
        titleData.Clear();
        titleData.Add("Money", money);
        titleData.Add("Badge", badge);
        titleData.Add("Kit", kit);
        titleData.Add("FirstTimePlay", firstTimePlay);
        titleData.Add("LobbyLeagueName", lobbyLeagueName);
        titleData.Add("ChallengeUnlocked", challengeUnlocked);
        titleData.Add("ChallengeInfo", ChallangeInfo);
        titleData.Add("ChallangeResult", ChallangeResult);

        // The UpdateUserData callback calls GetUserTitleData, which ends in getUserData applying
        // these values to the UI.
        PF_PlayerData.UpdateUserData(titleData);
    }

    /// <summary>
    /// Copies the fetched user data into the fields and the UI; Int32.TryParse turns a missing or
    /// unparsable badge or kit into 0.
    /// </summary>
    private void getUserData()
    {
        PF_PlayerData.titleData.TryGetValue("Money", out money);
        PF_PlayerData.titleData.TryGetValue("Badge", out badge);
        PF_PlayerData.titleData.TryGetValue("Kit", out kit);
        PF_PlayerData.titleData.TryGetValue("FirstTimePlay", out firstTimePlay);
        PF_PlayerData.titleData.TryGetValue("LobbyLeagueName", out lobbyLeagueName);
        PF_PlayerData.titleData.TryGetValue("ChallengeUnlocked", out challengeUnlocked);
        Int32.TryParse(badge, out _badge);
        Int32.TryParse(kit, out _kit);
        moneyText.text = money;
        challangeScreenMoneyText.text = money;


        lobbyLeagueNameText.text = lobbyLeagueName;
        GamePlayLeagueNameText.text = lobbyLeagueName;


        // Badge "0" means none has been chosen, so no badge objects are turned on.
        if (badge != "0")
        {
            activateBadge();
        }

        // firstTimePlay "0" means setup is unfinished, so the stored badge and kit are applied
        // again and the city, league-name and kit selection screens are opened; FirstTimePlay
        // later stores "1".
        if (firstTimePlay == "0")
        {
            setBadgeNumber(_badge);
            setKit(_kit);
            CitySelectionScreen.SetActive(true);
            LeagueNameSelectionScreen.SetActive(true);
            KitSelectionScreen.SetActive(true);
        }

    }


    #endregion

    /// <summary>
    /// Builds the display name from the chosen city and the typed league name, e.g. nameIndex 1
    /// with league text "Lions" gives CityName[1] + " Lions"; nameIndex must lie inside CityName.
    /// </summary>
    public void UpdateTitleIdWithUserName()
    {
        PF_Authentication.UpdateDisplayName(CityName[nameIndex] + " " + LeagueName.text);
        // Only the local copy changes here; it reaches the server with the next full user-data
        // write, such as FirstTimePlay or addCash.
        lobbyLeagueName = CityName[nameIndex] + " " + LeagueName.text;
    }


    #endregion

    /// <summary>
    /// Adds or subtracts x of the "EN" currency and refetches inventory; the AddVirtualCurrency and
    /// SubtractVirtualCurrency callbacks request inventory again, so the display refreshes after
    /// the change is applied.
    /// </summary>
    public void AddVC(int x)
    {
        PF_PlayerData.AddVirtualCurrency(x, "EN");
        GetUserInventory();
    }

    public void SubVC(int x)
    {
        PF_PlayerData.SubtractVirtualCurrency(x, "EN");
        GetUserInventory();
    }

    #region PlayFab Callback Handlers

    void HandleOnLoginSuccess(string message)
    {
        // Only messages containing "SUCCESS" start the data load; any other message is ignored
        // here.
        if (message.Contains("SUCCESS"))
        {
            Debug.Log("Login Successfull");
            if (FB.IsLoggedIn)
            {
                GetFaceBookAppLink();
                FBLoginPermissions();
                Debug.Log("FB Logged In, Fetching User Profile Pic and Username");
            }

            fbGO.SetActive(false);
            loadingGO.SetActive(true);
            // Uploads the in-memory fans value before the statistics fetch below reads it back.
            SaveStatisticsToServer();
            GetUserInventory();
            GetUserStatisticsData();
            GetUserTitleData();
        }
    }

    void HandleOnLoginFail(string message)
    {
        Debug.Log("AuthCont: " + message);
    }

    public void HandleCallbackSuccess(string details, PF_Bridge.PlayFabAPIMethods method,
        PF_Bridge.MessageDisplayStyle style)
    {
        // Routes each completed PlayFab call; writes lead into reads, e.g. UpdateUserData leads to
        // GetUserData and then getUserData, and a currency change leads to GetUserInventory.
        switch (method)
        {
            case PF_Bridge.PlayFabAPIMethods.NewlyCreatedAccount:
                initializeDataOnServer();
                break;
            case PF_Bridge.PlayFabAPIMethods.UpdateDisplayName:
                // Records in PlayerPrefs that the display name has been set; from then on the flag
                // reads 1.
                if (PlayerPrefs.GetInt("TitleIdChangedWithFbUsername") == 0)
                {
                    PlayerPrefs.SetInt("TitleIdChangedWithFbUsername", 1);
                }
                break;
            case PF_Bridge.PlayFabAPIMethods.UpdateUserData:
                GetUserTitleData();
                break;
            case PF_Bridge.PlayFabAPIMethods.GetUserData:
                getUserData();
                break;
            case PF_Bridge.PlayFabAPIMethods.GetUserStatistics:
                PF_PlayerData.userStatistics.TryGetValue("Fans", out _fans);
                // Non-negative fans are shown as they are; a negative value is reset to 0 before
                // display, e.g. -3 shows as 0.
                if (_fans >= 0)
                {
                    fansText.text = _fans.ToString();
                }
                else if (_fans <= 0)
                {
                    _fans = 0;
                    fansText.text = _fans.ToString();
                }


                // Hiding the loading panel here ties the end of the login load to the statistics
                // response.
                loadingGO.SetActive(false);


                break;
            case PF_Bridge.PlayFabAPIMethods.GetUserInventory:
                PF_PlayerData.virtualCurrency.TryGetValue("EN", out _energy);

                // Copies the balance to the three energy displays, then restarts the countdown
                // from the recharge time that came with the inventory.
                challangeScreenEnergy = _energy;
                CHScreenEnergy = _energy;
                energyText.text = _energy.ToString();
                challangeScreenEnergyText.text = challangeScreenEnergy.ToString();
                CHScreenEnergyText.text = CHScreenEnergy.ToString();
                PF_PlayerData.virtualCurrencyRechargeTime.TryGetValue("EN", out _energyRechargeTime);
                _energyRechargeTimeText.text = _energyRechargeTime.ToString();
                // Cancelling first keeps a single repeating timerUpdate; without it every
                // inventory refresh would add another timer, and the countdown would drop several
                // units per second.
                CancelInvoke("timerUpdate");
                InvokeRepeating("timerUpdate", 0, 1f);

                break;
            case PF_Bridge.PlayFabAPIMethods.AddVirtualCurrency:
                GetUserInventory();
                break;
            case PF_Bridge.PlayFabAPIMethods.SubtractVirtualCurrency:
                GetUserInventory();
                break;
            case PF_Bridge.PlayFabAPIMethods.GetPlayerLeaderboard:
                // Logs parts of the leaderboard time and shows its date as day/month/two-digit
                // year.
                Debug.Log("DateTime: " + PF_GameData.LbTime.Date);
                Debug.Log("DateTime: " + PF_GameData.LbTime.Day);
                Debug.Log("DateTime: " + PF_GameData.LbTime.DayOfWeek);
                Debug.Log("DateTime: " + PF_GameData.LbTime.Hour);
                Debug.Log("DateTime: " + PF_GameData.LbTime.Month);
                contestEndDate.text = PF_GameData.LbTime.Date.ToString("dd/MM/yy");
                break;


        }
    }
    #endregion

    //-------Energy Update
    public Text contestEndDate, energyText, _energyRechargeTimeText, challangeScreenEnergyText, CHScreenEnergyText, moneyText, challangeScreenMoneyText, fansText, rankText,
    lobbyLeagueNameText, GamePlayLeagueNameText;
    private Text scoreText;

    /// <summary>
    /// Recharge timer labels, shown only while energy is below 10.
    /// </summary>
    public GameObject timetxt, timetxts;
    public void cancelTimerInvoke()
    {
        // Stops every Invoke on this component, including the timerUpdate repeat, until the next
        // inventory callback starts it again.
        CancelInvoke();
    }


    /// <summary>
    /// Login button object and loading panel, switched during the login load.
    /// </summary>
    public GameObject fbGO, loadingGO;
    /// <summary>
    /// Runs once per second: below 10 energy it decrements the recharge time, e.g. 3, 2, 1, 0. At 0
    /// or below, with the lobby open, it stops the timer and refetches inventory, and the callback
    /// reloads the balance and time and restarts the timer.
    /// </summary>
    void timerUpdate()
    {
        if (_energy < 10)
        {
            if (!timetxt.activeSelf)
            {
                timetxt.SetActive(true);
                timetxts.SetActive(true);
            }
            _energyRechargeTime = _energyRechargeTime - 1;

            // If the lobby is not active the count keeps going below zero, and the refetch happens
            // on the first tick where the lobby is active.
            if (_energyRechargeTime <= 0 && LobbyScreen.activeSelf)
            {

                CancelInvoke();
                GetUserInventory();

            }


            _energyRechargeTimeText.text = _energyRechargeTime.ToString();
        }
        else if (_energy == 10 || _energy > 10)
        {
            _energyRechargeTimeText.text = "0";
            if (timetxt.activeSelf)
            {
                timetxt.SetActive(false);
                timetxts.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Repeats the Start load for when the lobby is shown again with a Facebook session.
    /// </summary>
    public void onLobbyEnable()
    {
        if (FB.IsLoggedIn)
        {
            fbGO.SetActive(false);
            loadingGO.SetActive(true);
            GetFaceBookAppLink();
            FBLoginPermissions();
            GetUserStatisticsData();
            GetUserInventory();
            GetUserTitleData();
        }

        if (!PlayerPrefs.HasKey("IsAdRemoved"))
        {
            PlayerPrefs.SetInt("IsAdRemoved", 0);

        }


    }


    /// <summary>
    /// Index into CityName for the chosen city.
    /// </summary>
    public void setNameIndex(int x)
    {
        nameIndex = x;
    }

    private void GetUsername(IResult result)
    {
        if (result.Error == null)
        {
            // Expects first_name and last_name in the result, as requested in FBLoginPermissions.
            LeagueScreenUserName.text = result.ResultDictionary["first_name"].ToString() + " " + result.ResultDictionary["last_name"].ToString();
            LobbyUserName.text = result.ResultDictionary["first_name"].ToString() + " " + result.ResultDictionary["last_name"].ToString();
        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    private void GetProfilePic(IGraphResult result)
    {
        if (result.Texture != null)
        {
            // Both sprites use the fixed 128x128 area requested from Graph, with the pivot at the
            // bottom-left corner (the zero vector).
            LobbyProfilePic.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
            LeagueScreenProfilePic.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());

        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    /// <summary>
    /// Only stores the kit locally; it is saved with the next full user-data write.
    /// </summary>
    public void setKit(int x)
    {
        kit = x.ToString();
    }

    /// <summary>
    /// Marks setup as done and writes all eight user-data keys, including the badge, kit and league
    /// name chosen during setup; the callback then reloads them through getUserData.
    /// </summary>
    public void FirstTimePlay()
    {
        firstTimePlay = "1";
        titleData.Clear();
        titleData.Add("Money", money);
        titleData.Add("Badge", badge);
        titleData.Add("Kit", kit);
        titleData.Add("FirstTimePlay", firstTimePlay);
        titleData.Add("LobbyLeagueName", lobbyLeagueName);
        titleData.Add("ChallengeUnlocked", challengeUnlocked);
        titleData.Add("ChallengeInfo", ChallangeInfo);
        titleData.Add("ChallangeResult", ChallangeResult);

        PF_PlayerData.UpdateUserData(titleData);
    }

    /// <summary>
    /// Stores the badge and turns on its lobby and league objects for 1 to 15; any other number is
    /// stored without showing anything. Unlike activateBadge, this leaves the gameplay badge off.
    /// </summary>
    public void setBadgeNumber(int x)
    {
        badge = x.ToString();


        switch (x.ToString())
        {
            case "1":
                badge1.SetActive(true);
                Badge1.SetActive(true);
                break;
            case "2":
                badge2.SetActive(true);
                Badge2.SetActive(true);
                break;
            case "3":
                badge3.SetActive(true);
                Badge3.SetActive(true);
                break;
            case "4":
                badge4.SetActive(true);
                Badge4.SetActive(true);
                break;
            case "5":
                badge5.SetActive(true);
                Badge5.SetActive(true);
                break;
            case "6":
                badge6.SetActive(true);
                Badge6.SetActive(true);
                break;
            case "7":
                badge7.SetActive(true);
                Badge7.SetActive(true);
                break;
            case "8":
                badge8.SetActive(true);
                Badge8.SetActive(true);
                break;
            case "9":
                badge9.SetActive(true);
                Badge9.SetActive(true);
                break;
            case "10":
                badge10.SetActive(true);
                Badge10.SetActive(true);
                break;
            case "11":
                badge11.SetActive(true);
                Badge11.SetActive(true);
                break;

            case "12":
                badge12.SetActive(true);
                Badge12.SetActive(true);
                break;

            case "13":
                badge13.SetActive(true);
                Badge13.SetActive(true);
                break;

            case "14":
                badge14.SetActive(true);
                Badge14.SetActive(true);
                break;
            case "15":
                badge15.SetActive(true);
                Badge15.SetActive(true);
                break;

        }
    }

    /// <summary>
    /// Turns on all three objects for the stored badge; values outside "1" to "15", including "0",
    /// activate nothing, and badges already shown are not turned off.
    /// </summary>
    public void activateBadge()
    {
        switch (badge)
        {
            case "1":
                badge1.SetActive(true);
                Badge1.SetActive(true);
                gameplaybadge1.SetActive(true);
                break;
            case "2":
                badge2.SetActive(true);
                Badge2.SetActive(true);
                gameplaybadge2.SetActive(true);
                break;
            case "3":
                badge3.SetActive(true);
                Badge3.SetActive(true);
                gameplaybadge3.SetActive(true);
                break;
            case "4":
                badge4.SetActive(true);
                Badge4.SetActive(true);
                gameplaybadge4.SetActive(true);
                break;
            case "5":
                badge5.SetActive(true);
                Badge5.SetActive(true);
                gameplaybadge5.SetActive(true);
                break;
            case "6":
                badge6.SetActive(true);
                Badge6.SetActive(true);
                gameplaybadge6.SetActive(true);
                break;
            case "7":
                badge7.SetActive(true);
                Badge7.SetActive(true);
                gameplaybadge7.SetActive(true);
                break;
            case "8":
                badge8.SetActive(true);
                Badge8.SetActive(true);
                gameplaybadge8.SetActive(true);
                break;
            case "9":
                badge9.SetActive(true);
                Badge9.SetActive(true);
                gameplaybadge9.SetActive(true);
                break;
            case "10":
                badge10.SetActive(true);
                Badge10.SetActive(true);
                gameplaybadge10.SetActive(true);
                break;
            case "11":
                badge11.SetActive(true);
                Badge11.SetActive(true);
                gameplaybadge11.SetActive(true);
                break;
            case "12":
                badge12.SetActive(true);
                Badge12.SetActive(true);
                gameplaybadge12.SetActive(true);
                break;
            case "13":
                badge13.SetActive(true);
                Badge13.SetActive(true);
                gameplaybadge13.SetActive(true);
                break;
            case "14":
                badge14.SetActive(true);
                Badge14.SetActive(true);
                gameplaybadge14.SetActive(true);
                break;
            case "15":
                badge15.SetActive(true);
                Badge15.SetActive(true);
                gameplaybadge15.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Parses money, adds x and writes the full user-data set; an unparsable money string counts as
    /// 0, e.g. "150" with x 50 becomes "200".
    /// </summary>
    public void addCash(int x)
    {
        Int32.TryParse(money, out _money);

        _money = _money + x;
        money = _money.ToString();

        titleData.Clear();

        titleData.Add("Money", _money.ToString());
        titleData.Add("Kit", kit);
        titleData.Add("Badge", badge);
        titleData.Add("FirstTimePlay", firstTimePlay);
        titleData.Add("LobbyLeagueName", lobbyLeagueName);
        titleData.Add("ChallengeUnlocked", challengeUnlocked);
        titleData.Add("ChallengeInfo", ChallangeInfo);
        titleData.Add("ChallangeResult", ChallangeResult);


        PF_PlayerData.UpdateUserData(titleData);
    }

    /// <summary>
    /// Works like addCash with x subtracted; there is no lower bound, e.g. "30" minus 50 gives
    /// "-20".
    /// </summary>
    public void subtractCash(int x)
    {
        Int32.TryParse(money, out _money);
        _money = _money - x;
        money = _money.ToString();


        titleData.Clear();
        titleData.Add("Money", money);
        titleData.Add("Kit", kit);
        titleData.Add("Badge", badge);
        titleData.Add("FirstTimePlay", firstTimePlay);
        titleData.Add("LobbyLeagueName", lobbyLeagueName);
        titleData.Add("ChallengeUnlocked", challengeUnlocked);
        titleData.Add("ChallengeInfo", ChallangeInfo);
        titleData.Add("ChallangeResult", ChallangeResult);

        PF_PlayerData.UpdateUserData(titleData);
    }

    public void setLobbyLeagueName()
    {
    }

    public void SignInWithPlayfab()
    {
    }
    
    public void RegisterNewAccount()
    {
    }

    public void quitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
