/*
 * Sends score challenges to other players through a PlayFab cloud function and handles challenges
 * the player receives. A leaderboard button chooses the source list, and ChallangeMyFriend picks
 * the target's PlayFab id from it. challengeWithScore then sends the target score with the
 * player's league name, and adds a Facebook app request when the target came from the friends
 * list. When PF_Bridge reports fetched user data, getUserData reads ChallengeInfo and
 * ChallangeResult to show the pending-challenge or challenger-won panels. setScore later compares
 * the player's result with the stored target and either awards 50 fans or runs a cloud function
 * for the challenger.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;
public class ChanllangeFriend : MonoBehaviour
{

    int challengerScore;
    int challengedScore;
    /// <summary>
    /// Holds the received ChallengeInfo split on commas. checkChallangeInfo fills it, and setScore
    /// and giveFriendFans read it, so a pending challenge must be parsed before either of those is
    /// called.
    /// </summary>
    string[] challangeTitleData;
    public string playfabId = "";
    public string displayname = "";

    public LeaderboardController _LbCon;
    public LeaderboardController _LbConFrnd;
    string scoreToBeat;
    /// <summary>
    /// Set when the target came from the friends leaderboard. challengeWithScore sends the Facebook
    /// request only in that case and clears the flag.
    /// </summary>
    public bool isPlayfabidFriend = false;
    
    string _ChallangeInfo = "";
    string _ChallangeResult = "";

    public GameObject AcceptedSuccessPannel;
    public GameObject AcceptedFailPannel;
    public GameObject ChallengerSuccessPannel;
    public GameObject ChallengerFailPannel;
    public GameObject ChallengerWonPannel;
    public GameObject AC;
    public GameObject PendingChallengePannel;
    public Text PendingChallengeTarget;
    public Text PendingChallengedBy;
    public Text SuccessChallengedBody;

    bool FriendLB = false;

    Dictionary<string, int> Leaderboard = new Dictionary<string, int>();
    Dictionary<string, string> TitleData = new Dictionary<string, string>();
    Dictionary<string, string> titleData = new Dictionary<string, string>();


    bool GlobalLB = true;



    public void GlobalLeaderboardBtn ( ) {
        GlobalLB = true;
        FriendLB = false;
       
    }
    public void FriendLeaderboardBtn ( ) {
        GlobalLB = false;
        FriendLB = true;

    }
    /// <summary>
    /// Subscribes only while the component is enabled, and OnDisable removes the handler, so
    /// PlayFab callbacks reach it only while it is active.
    /// </summary>
    void OnEnable ( ) {
        PF_Bridge.OnPlayfabCallbackSuccess += HandleCallbackSuccess;

    }


    void OnDisable ( ) {

        PF_Bridge.OnPlayfabCallbackSuccess -= HandleCallbackSuccess;

    }


    public void HandleCallbackSuccess (string details , PF_Bridge.PlayFabAPIMethods method , PF_Bridge.MessageDisplayStyle style ) {

        switch (method) {

            case PF_Bridge.PlayFabAPIMethods.GetPlayerLeaderboard:

                scoreToBeat = "50";
                break;

            // Reads the challenge keys again each time user data is fetched.
            case PF_Bridge.PlayFabAPIMethods.GetUserData:
                getUserData();
                break;



        }

    }
    void getUserData ( ) {
       

        // The two keys are spelled differently and must match the stored keys.
        // changeChallengeResultVariable writes the ChallangeResult spelling.
        PF_PlayerData.titleData.TryGetValue ( "ChallengeInfo" , out _ChallangeInfo );
        PF_PlayerData.titleData.TryGetValue ( "ChallangeResult" , out _ChallangeResult );

        checkChallangeInfo ( );

        // A result of "1" shows the challenger-won panel. changeChallengeResultVariable writes "0"
        // back to private user data.
        if (_ChallangeResult == "1") {
            ChallengerWonPannel.SetActive ( true );
            Debug.Log ( "_ChallangeResult : "+ _ChallangeResult );
        }
       

    }

    /// <summary>
    /// Clears the shared TitleData buffer first, so only ChallangeResult = "0" is sent.
    /// </summary>
    public void changeChallengeResultVariable ( ) {
        _ChallangeResult = "0";
        TitleData.Clear ( );
        TitleData.Add ( "ChallangeResult" , _ChallangeResult);
        PF_PlayerData.UpdateUserData ( TitleData , "Private" );

    }
    //------------------------------------------------------------------
    public void ChallangeMyFriend ( int challangeFriendNo ) {
        // The global flag wins when both flags are set, and with neither set nothing changes.
        // displayname is the local player's own league name, sent so the receiver can see who
        // challenged them.
        if (GlobalLB) {
            playfabId = _LbCon.items [ challangeFriendNo ].PlayfabId;
            displayname = AC.GetComponent<AuthenticationController>().lobbyLeagueName;

        } else if (FriendLB) {
            playfabId = _LbConFrnd.items [ challangeFriendNo ].PlayfabId;
            displayname = AC.GetComponent<AuthenticationController>().lobbyLeagueName;
            isPlayfabidFriend = true;

        }

    }
    public void challengeWithScore(int scoreToBeat){

        // Targets outside 1 to 36 are rejected: 0 or 37 show the fail panel and send nothing.
        if(scoreToBeat<=0 || scoreToBeat>36){
            ChallengerFailPannel.SetActive(true);
            
        }
        else{
            // The success panel appears before the cloud call answers. Both error paths hide it
            // again and show the fail panel instead.
            ChallengerSuccessPannel.SetActive(true);
            Debug.Log ( "Challanging..." );

            // Stored as score then name, so a target of 20 gives "20," followed by the league
            // name.
            string dataToStore = scoreToBeat + "," + displayname;
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest ( ) {
                FunctionName = "ChallangeFriend" , // Arbitrary function name (must exist in your uploaded cloud.js file)
                FunctionParameter = new { callingPlayfabOnBall = playfabId , dataToStore = dataToStore } , // The parameter provided to your function
                GeneratePlayStreamEvent = true , // Optional - Shows this event in PlayStream
            };
            PlayFabClientAPI.ExecuteCloudScript ( request , OnChallengeFriendCallback , OnApiCallError );
            if (isPlayfabidFriend) {
            
               
                isPlayfabidFriend = false;
                 FB.AppRequest(
            message: "You've been challenged in Pakistan Cricket League!",
           
            callback: result => {
                Debug.Log(result.RawResult);

            }
        );

            }
        }

    }



    void OnChallengeFriendCallback ( ExecuteCloudScriptResult result ) {
        Debug.Log ( result.FunctionResult );
        if (result.Error != null) {
            Debug.LogError ( string.Format ( "{0} -- {1}" , result.Error , result.Error.Message ) );
            ChallengerSuccessPannel.SetActive ( false );
            ChallengerFailPannel.SetActive ( true );
            return;
        }
    }
    /// <summary>
    /// Combines the HTTP code, the error and one line per detail entry into a single log message.
    /// </summary>
    void OnApiCallError ( PlayFabError err ) {
        string HTTP = string.Format ( "HTTP:{0}" , err.HttpCode );
        string ERROR = string.Format ( "ERROR:{0} -- {1}" , err.Error , err.ErrorMessage );
        string ERROR_DETAILS = string.Empty;
        if (err.ErrorDetails != null) {
            foreach (KeyValuePair<string , List<string>> kv in err.ErrorDetails) {
                ERROR_DETAILS += string.Format ( "{0} \n" , kv.ToString ( ) );

            }
        }
        Debug.LogError ( string.Format ( "{0}\n {1}\n {2}\n" , HTTP , ERROR , ERROR_DETAILS ) );
        ChallengerSuccessPannel.SetActive ( false );
        ChallengerFailPannel.SetActive ( true );
    }
    //--------------------------------------------------------------------------------------------------------

    void checkChallangeInfo ( ) {
        // Null, empty or "0" means there is no pending challenge. Otherwise the value needs at
        // least three comma-separated fields: index 0 is passed on as the challenger's PlayFab id,
        // index 1 is the target and index 2 is the challenger's name.
        if (_ChallangeInfo != null && _ChallangeInfo != string.Empty && _ChallangeInfo != "0") {
            
            challangeTitleData = _ChallangeInfo.Split ( ',' );

            PendingChallengePannel.SetActive ( true );

            PendingChallengeTarget.text = "TARGET: "+ challangeTitleData [ 1 ];
            PendingChallengedBy.text = "YOU HAVE BEEN CHALLENGED BY "+ challangeTitleData [ 2 ] +"\nWin to get 50 fans!";

           
        }

    }

    public void setScore ( int score ) {
        // A target that doesn't parse becomes 0. Beating it needs a strictly higher score: with a
        // target of 20, a score of 20 fails and runs the challenger's cloud call.
        int.TryParse(challangeTitleData[1],out challengerScore);
        if(score > challengerScore){

            AcceptedSuccessPannel.SetActive(true);
            SuccessChallengedBody.text = "you've beaten " + challangeTitleData[2];
            // Leaderboard is cleared first, so only the Fans statistic of 50 is sent.
            Leaderboard.Clear ( );
            Leaderboard.Add ( "Fans" , 50 );
            PF_PlayerData.UpdateUserStatistics ( Leaderboard );

        }
        
        else{
            AcceptedFailPannel.SetActive(true);
            giveFriendFans ( );
            Debug.Log ( "giveFriendFans ();" );
            
        }

    }

    public void giveFriendFans ( ) {
        GiveFriendFansOnChallengeFail ( challangeTitleData [ 0 ] );
    }

    /// <summary>
    /// Runs the ChallangeFail cloud function with the challenger's id. The player's panels don't
    /// change on its result, and errors are only logged.
    /// </summary>
    void GiveFriendFansOnChallengeFail ( string frndPlayfabID ) {
        Debug.Log ( "GiveFriendFansOnChallengeFail..." );
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest ( ) {
            FunctionName = "ChallangeFail" , // Arbitrary function name (must exist in your uploaded cloud.js file)
            FunctionParameter = new { friendPlayfabID = frndPlayfabID } , // The parameter provided to your function
            GeneratePlayStreamEvent = true , // Optional - Shows this event in PlayStream
        };
        PlayFabClientAPI.ExecuteCloudScript ( request , OnGiveFriendFansOnChallengeFailCallback , OnGiveFriendFansOnChallengeFailError );
    }

   
    void OnGiveFriendFansOnChallengeFailCallback ( ExecuteCloudScriptResult result ) {
        Debug.Log ( result.FunctionResult );
        if (result.Error != null) {
            Debug.LogError ( string.Format ( "{0} -- {1}" , result.Error , result.Error.Message ) );
            return;
        }
    }
    void OnGiveFriendFansOnChallengeFailError ( PlayFabError err ) {
        string HTTP = string.Format ( "HTTP:{0}" , err.HttpCode );
        string ERROR = string.Format ( "ERROR:{0} -- {1}" , err.Error , err.ErrorMessage );
        string ERROR_DETAILS = string.Empty;
        if (err.ErrorDetails != null) {
            foreach (KeyValuePair<string , List<string>> kv in err.ErrorDetails) {
                ERROR_DETAILS += string.Format ( "{0} \n" , kv.ToString ( ) );

            }
        }
        Debug.LogError ( string.Format ( "{0}\n {1}\n {2}\n" , HTTP , ERROR , ERROR_DETAILS ) );
    }
}
