/*
 * Fills the top-100 and friends leaderboards with the "Fans" statistic. A refresh happens when the
 * pane is enabled with a Facebook session, after a successful login, or after a display-name
 * change. Each refresh asks PF_GameData for one list. Its callback writes rank, name, value and id
 * into the matching LeaderboardController rows by index, then blanks the rows left over, up to
 * 100.
 */
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.UI;

public class LeaderboardPaneController : MonoBehaviour {

    public LeaderboardController Top100LB;
    public LeaderboardController FriendsLB;
    public Text myPosition;

    /// <summary>
    /// Subscribes while the pane is enabled; OnDisable removes the same handlers.
    /// </summary>
    void OnEnable() {
        PF_Authentication.OnLoginFail += HandleOnLoginFail;
        PF_Authentication.OnLoginSuccess += HandleOnLoginSuccess;
        PF_Bridge.OnPlayfabCallbackSuccess += HandleCallbackSuccess;
        if (FB.IsLoggedIn)
        {
              Init();
        }
      
    }

    void OnDisable()
    {
        PF_Authentication.OnLoginFail -= HandleOnLoginFail;
        PF_Authentication.OnLoginSuccess -= HandleOnLoginSuccess;
        PF_Bridge.OnPlayfabCallbackSuccess -= HandleCallbackSuccess;
    }

    // Use this for initialization
    void Start () {

      
	}

    void HandleOnLoginSuccess(string message)
    {
        if (message.Contains("SUCCESS"))
        {
            Debug.Log("Login Successfull");
            Init();
        
        }
    }

    public void HandleCallbackSuccess(string details, PF_Bridge.PlayFabAPIMethods method,
       PF_Bridge.MessageDisplayStyle style)
    {
        switch (method)
        {
            
            // A new display name is picked up by reloading both lists.
            case PF_Bridge.PlayFabAPIMethods.UpdateDisplayName:
                Init();
                break;

         
        }
    }

    void HandleOnLoginFail(string message)
    {
        Debug.Log(message);
    }


    public void Init() {

        // Both lists are ranked by the same statistic.
        string stat = "Fans";
        UpdateTop100LB(stat);
        UpdateFriendsLB(stat);
    }

    public void UpdateTop100LB(string stat)
    {
        UnityEngine.Events.UnityAction callback = delegate () {
            Debug.Log("Update Top100 LB UI");
          
            // Runs after PF_GameData has filled currentTop100LB; an empty list leaves the rows as
            // they were.
            if (PF_GameData.currentTop100LB.Count > 0)
            {
                int cnt = 0;
                foreach (PlayerLeaderboardEntry item in PF_GameData.currentTop100LB)
                {
                    // Position is zero-based, so position 0 shows as rank 1.
                    Top100LB.items[cnt].Rank.text = "" + (item.Position + 1);
                    // Players without a display name are shown by their PlayFab id.
                    Top100LB.items[cnt].Name.text = string.IsNullOrEmpty(item.DisplayName) ? item.PlayFabId : item.DisplayName;
                    Top100LB.items[cnt].Value.text = "" + item.StatValue;
                    Top100LB.items[cnt].PlayfabId = "" + item.PlayFabId;

                    if (PF_PlayerData.PlayerId == item.PlayFabId)
                    {
                        // Child 4 of the player's own row is hidden, and the row's number becomes
                        // myPosition.
                        Top100LB.items[cnt].transform.GetChild(4).gameObject.SetActive(false);
                        myPosition.text = (cnt + 1).ToString();
                        Debug.Log("**RANK**" + cnt);
                    }
                   cnt++;



                }
            
                // Rows past the last entry, up to 100, are blanked; items must hold at least 100
                // rows and no fewer rows than the entries returned.
                if (cnt < 100)
                {
                    for (int i = cnt; i < 100; i++)
                    {
                        Top100LB.items[i].Rank.text = string.Empty;
                        Top100LB.items[i].Name.text = string.Empty;
                        Top100LB.items[i].Value.text = string.Empty;
                        Top100LB.items[i].transform.GetChild(4).gameObject.SetActive(false);
                    }
                }



            }
        };
        PF_GameData.GetPlayerLeaderboard(stat, callback);
        
    }
  

    public void UpdateFriendsLB(string stat)
    {
        Debug.Log("Update Friend LB UI");

        UnityEngine.Events.UnityAction callback = delegate () {

            // Mirrors the top-100 callback for friendsLB, but does not set myPosition.
            if (PF_GameData.friendsLB.Count > 0)
            {
                int cnt = 0;
                foreach (PlayerLeaderboardEntry item in PF_GameData.friendsLB)
                {
                    FriendsLB.items[cnt].Rank.text = "" + (item.Position + 1);
                    FriendsLB.items[cnt].Name.text = string.IsNullOrEmpty(item.DisplayName) ? item.PlayFabId : item.DisplayName;
                    FriendsLB.items[cnt].Value.text = "" + item.StatValue;
                    FriendsLB.items[cnt].PlayfabId = "" + item.PlayFabId;

                    if (PF_PlayerData.PlayerId == item.PlayFabId)
                    {
                        FriendsLB.items[cnt].transform.GetChild(4).gameObject.SetActive(false);
                    }
                    cnt++;
                }

                if (cnt < 100)
                {
                    for (int i = cnt; i < 100; i++)
                    {
                        FriendsLB.items[i].Rank.text = string.Empty;
                        FriendsLB.items[i].Name.text = string.Empty;
                        FriendsLB.items[i].Value.text = string.Empty;
                        FriendsLB.items[i].transform.GetChild(4).gameObject.SetActive(false);
                    }
                }
            }
        };

        PF_GameData.GetFriendsLeaderboard(stat, callback);
    }

    public void CloseSocialPrompt()
    {
        // Hides the whole pane, which also runs OnDisable and drops its handlers.
        gameObject.SetActive(false);
    }
}
