/*
 * Keeps the signed-in player's PlayFab user data, statistics and currency balances in static
 * dictionaries and keeps them in step with the service through the client API. Each Get method
 * clears and refills its dictionary inside the success handler, so the old contents stay until a
 * reply arrives. Every method then raises its PF_Bridge success event through Raise with no
 * message shown, and every failure goes to PF_Bridge.PlayFabErrorCallback. Only
 * UpdateUserStatistics refreshes a cache after a change, by fetching the statistics again; after
 * UpdateUserData or a currency change, the dictionaries keep their old values until the matching
 * Get method runs.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// The signed-in player's data, statistics and virtual currency, as last fetched from PlayFab.
/// </summary>
public static class PF_PlayerData
{
    public static string PlayerId = string.Empty;
    /// <summary>
    /// Filled by GetUserData: each key of the player's user data maps to its record's Value string.
    /// </summary>
    public static Dictionary<string, string> titleData = new Dictionary<string, string>();
    public static Dictionary<string, int> userStatistics = new Dictionary<string, int>();
    public static Dictionary<string, int> virtualCurrency = new Dictionary<string, int>();
    /// <summary>
    /// Seconds until each currency's next recharge, keyed by currency code, as last reported by
    /// GetUserInventory.
    /// </summary>
    public static Dictionary<string, int> virtualCurrencyRechargeTime = new Dictionary<string, int>();

    static void Raise(PF_Bridge.PlayFabAPIMethods method)
    {
        PF_Bridge.RaiseCallbackSuccess("", method, PF_Bridge.MessageDisplayStyle.none);
    }

    public static void GetUserData()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
        {
            // Clearing first matters because Add throws on a key that is already present, so
            // refilling without it would fail on any later fetch that returns the same keys.
            titleData.Clear();
            foreach (KeyValuePair<string, UserDataRecord> item in result.Data)
            {
                titleData.Add(item.Key, item.Value.Value);
            }
            Raise(PF_Bridge.PlayFabAPIMethods.GetUserData);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void UpdateUserData(Dictionary<string, string> data, string permission = "Public")
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest();
        // The request gets its own copy of data, so later changes by the caller don't alter what
        // is sent; a null data throws here before any request is made.
        request.Data = new Dictionary<string, string>(data);
        // Enum.Parse matches member names case-sensitively, so "Public" or "Private" works, but
        // "public" or an unknown name throws ArgumentException before anything is sent.
        request.Permission = (UserDataPermission)Enum.Parse(typeof(UserDataPermission), permission);
        PlayFabClientAPI.UpdateUserData(request, result =>
        {
            Raise(PF_Bridge.PlayFabAPIMethods.UpdateUserData);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void GetUserStatistics()
    {
        PlayFabClientAPI.GetPlayerStatistics(new GetPlayerStatisticsRequest(), result =>
        {
            userStatistics.Clear();
            foreach (StatisticValue item in result.Statistics)
            {
                userStatistics.Add(item.StatisticName, item.Value);
            }
            Raise(PF_Bridge.PlayFabAPIMethods.GetUserStatistics);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    // Fetches the statistics again once they are saved.
    public static void UpdateUserStatistics(Dictionary<string, int> updates)
    {
        UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
        request.Statistics = new List<StatisticUpdate>();
        foreach (KeyValuePair<string, int> item in updates)
        {
            request.Statistics.Add(new StatisticUpdate { StatisticName = item.Key, Value = item.Value });
        }
        PlayFabClientAPI.UpdatePlayerStatistics(request, result =>
        {
            Raise(PF_Bridge.PlayFabAPIMethods.UpdateUserStatistics);
            // This runs after the update event is raised, so that event's listeners still see the
            // old userStatistics; the new values arrive with the GetUserStatistics event that
            // follows.
            GetUserStatistics();
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void GetUserInventory()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
        {
            virtualCurrency.Clear();
            foreach (KeyValuePair<string, int> item in result.VirtualCurrency)
            {
                virtualCurrency.Add(item.Key, item.Value);
            }
            virtualCurrencyRechargeTime.Clear();
            foreach (KeyValuePair<string, VirtualCurrencyRechargeTime> item in result.VirtualCurrencyRechargeTimes)
            {
                virtualCurrencyRechargeTime.Add(item.Key, item.Value.SecondsToRecharge);
            }
            Raise(PF_Bridge.PlayFabAPIMethods.GetUserInventory);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void AddVirtualCurrency(int amount, string code)
    {
        AddUserVirtualCurrencyRequest request = new AddUserVirtualCurrencyRequest();
        request.Amount = amount;
        request.VirtualCurrency = code;
        PlayFabClientAPI.AddUserVirtualCurrency(request, result =>
        {
            Raise(PF_Bridge.PlayFabAPIMethods.AddVirtualCurrency);
        }, PF_Bridge.PlayFabErrorCallback);
    }

    public static void SubtractVirtualCurrency(int amount, string code)
    {
        SubtractUserVirtualCurrencyRequest request = new SubtractUserVirtualCurrencyRequest();
        request.Amount = amount;
        request.VirtualCurrency = code;
        PlayFabClientAPI.SubtractUserVirtualCurrency(request, result =>
        {
            Raise(PF_Bridge.PlayFabAPIMethods.SubtractVirtualCurrency);
        }, PF_Bridge.PlayFabErrorCallback);
    }
}
