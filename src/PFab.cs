/*
 * Keeps a persistent local copy of the player's money, unlocked-challenge count and fans, and
 * pushes them to PlayFab. Money and the unlock count are loaded whenever PF_Bridge reports a
 * GetUserData success, and fans are read from the user statistics on request. incrementCash only
 * changes the local money, so it must come before incrementFans or decrementFans, which upload all
 * three values.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.UI;

public class PFab : Singleton<PFab> {

    int _money , _challengeUnlocked;
    int fans;
    public bool isPlayfabLogin = false;
	Dictionary<string, int> Leaderboard = new Dictionary<string, int>();
    Dictionary<string, string> TitleData = new Dictionary<string, string>();
    string money ="0";
    string challengeUnlocked = "0";
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
		
	}

    void OnEnable()
    {

        PF_Bridge.OnPlayfabCallbackSuccess += HandleCallbackSuccess;
    }
    void OnDisable()
    {

          PF_Bridge.OnPlayfabCallbackSuccess -= HandleCallbackSuccess;
    }


    void getUserData()
    {
        PF_PlayerData.titleData.TryGetValue("Money", out money);
        PF_PlayerData.titleData.TryGetValue("ChallengeUnlocked", out challengeUnlocked);
        // A value that doesn't parse as an integer leaves 0.
        int.TryParse(money, out _money);
        int.TryParse(challengeUnlocked, out _challengeUnlocked);
       

    }

    public void updateToServer()
    {

        TitleData.Clear();
        TitleData.Add("Money", _money.ToString());
        TitleData.Add("ChallengeUnlocked", _challengeUnlocked.ToString());
        PF_PlayerData.UpdateUserData(TitleData, "Private");
        Leaderboard.Clear();
        Leaderboard.Add("Fans", fans);
        PF_PlayerData.UpdateUserStatistics(Leaderboard);
    }
    public void incrementFans(int f,int c)
    {
        // Replaces the value rather than adding to it: the value sent as Fans is f itself.
        fans = f;
        _challengeUnlocked= c;
        updateToServer();
    }

    public void decrementFans(int f)
    {
        if (fans > 0)
        {
            // Sends the negative of the smaller of f and the current count: fans 30 and f 50 gives
            // -30. A count of zero or less sends 0.
            fans = f < fans ? -f : -fans;
        }
        else
        {
            fans = 0;
        }
        updateToServer();
    }

    public void incrementCash(int c)
    {
        _money = _money + c;
    }
    public void getFansVariable()
    {
         PF_PlayerData.userStatistics.TryGetValue("Fans", out fans);
    }
  

    public void HandleCallbackSuccess(string details, PF_Bridge.PlayFabAPIMethods method, PF_Bridge.MessageDisplayStyle style)
    {
        switch (method)
        {
            case PF_Bridge.PlayFabAPIMethods.GetUserData:
                getUserData();
                break;

        }

    }
}
