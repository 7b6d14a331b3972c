/*
 * Fetches two leaderboards for a statistic through the PlayFab client API and keeps each in a
 * shared static list. Each method asks for at most 100 entries. In the success handler it replaces
 * its list with the result's list, runs the caller's callback and only then raises the PF_Bridge
 * success event. Failures go to PF_Bridge.PlayFabErrorCallback and leave the lists unchanged.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Events;

/// <summary>
/// Leaderboards fetched from PlayFab: the top 100 and the player's friends.
/// </summary>
public static class PF_GameData
{
    public static List<PlayerLeaderboardEntry> currentTop100LB = new List<PlayerLeaderboardEntry>();
    public static List<PlayerLeaderboardEntry> friendsLB = new List<PlayerLeaderboardEntry>();
    // When the leaderboard next resets.
    public static DateTime LbTime;

    public static void GetPlayerLeaderboard(string stat, UnityAction callback)
    {
        GetLeaderboardRequest request = new GetLeaderboardRequest();
        request.StatisticName = stat;
        request.MaxResultsCount = 100;
        PlayFabClientAPI.GetLeaderboard(request, result =>
        {
            currentTop100LB = result.Leaderboard;
            if (result.NextReset.HasValue)
            {
                // When a result carries no reset time, LbTime keeps its earlier value, so it can
                // still describe a previous fetch or be DateTime's default.
                LbTime = result.NextReset.Value;
            }
            callback();
            PF_Bridge.RaiseCallbackSuccess("", PF_Bridge.PlayFabAPIMethods.GetPlayerLeaderboard, PF_Bridge.MessageDisplayStyle.none);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void GetFriendsLeaderboard(string stat, UnityAction callback)
    {
        GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest();
        request.StatisticName = stat;
        request.MaxResultsCount = 100;
        PlayFabClientAPI.GetFriendLeaderboard(request, result =>
        {
            friendsLB = result.Leaderboard;
            callback();
            PF_Bridge.RaiseCallbackSuccess("", PF_Bridge.PlayFabAPIMethods.GetFriendsLeaderboard, PF_Bridge.MessageDisplayStyle.none);
        }, PF_Bridge.PlayFabErrorCallback);
    }
}
