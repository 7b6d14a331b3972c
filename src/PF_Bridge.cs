/*
 * Lets PlayFab callers report each completed call through one static event that carries the
 * finished method. Failures do not go through an event; instead PlayFabErrorCallback logs them. It
 * formats the HTTP code, the error with its message and each detail entry into a single
 * Debug.LogError message.
 */
using UnityEngine;
using PlayFab;
using System.Collections.Generic;

/// <summary>
/// Static event hub for PlayFab answers: every PF_* call raises OnPlayfabCallbackSuccess with its
/// method once the server has answered.
/// </summary>
public static class PF_Bridge
{
    public enum PlayFabAPIMethods
    {
        NewlyCreatedAccount,
        UpdateDisplayName,
        UpdateUserData,
        GetUserData,
        GetUserStatistics,
        UpdateUserStatistics,
        GetUserInventory,
        AddVirtualCurrency,
        SubtractVirtualCurrency,
        GetPlayerLeaderboard,
        GetFriendsLeaderboard
    }

    public enum MessageDisplayStyle
    {
        /// <summary>
        /// none is the only style, and every caller in these files passes it.
        /// </summary>
        none
    }

    public delegate void PlayfabCallbackSuccess(string details, PlayFabAPIMethods method, MessageDisplayStyle style);
    public static event PlayfabCallbackSuccess OnPlayfabCallbackSuccess;
    public static void RaiseCallbackSuccess(string details, PlayFabAPIMethods method, MessageDisplayStyle style)
    {
        // With no subscribers, the success is dropped.
        if (OnPlayfabCallbackSuccess != null)
        {
            OnPlayfabCallbackSuccess(details, method, style);
        }
    }

    public static void PlayFabErrorCallback(PlayFabError err)
    {
        string HTTP = string.Format("HTTP:{0}", err.HttpCode);
        string ERROR = string.Format("ERROR:{0} -- {1}", err.Error, err.ErrorMessage);
        string ERROR_DETAILS = string.Empty;
        // ErrorDetails may be null, in which case the details part stays empty.
        if (err.ErrorDetails != null)
        {
            foreach (KeyValuePair<string, List<string>> kv in err.ErrorDetails)
            {
                ERROR_DETAILS += string.Format("{0} \n", kv.ToString());
            }
        }
        Debug.LogError(string.Format("{0}\n {1}\n {2}\n", HTTP, ERROR, ERROR_DETAILS));
    }
}
