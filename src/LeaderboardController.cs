/*
 * Holds the row controllers of one leaderboard list, filled by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour {

    public List<LeaderboardRowController> items = new List<LeaderboardRowController>();

}
