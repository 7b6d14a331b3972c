/*
 * Text fields and PlayFab id for one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeaderboardRowController : MonoBehaviour {

    public Text Rank, Name, Value;
    public string PlayfabId;

  
}
