// Stand-in for the PlayFab client SDK: the calls the game makes, in the SDK's callback form, over
// ServerStandIn, a small in-process stand-in of the game's PlayFab title. Callbacks arrive on a
// later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        NotAuthenticated,
        AccountNotFound,
        InvalidFacebookToken
    }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    class PlayFabException : Exception
    {
        public readonly PlayFabError Error;

        public PlayFabException(int httpCode, PlayFabErrorCode code, string message) : base(message)
        {
            Error = new PlayFabError { HttpCode = httpCode, Error = code, ErrorMessage = message };
        }
    }

    public static class PlayFabClientAPI
    {
        // The signed-in player of this client's session.
        static string sessionPlayer;

        public static void ForgetAllCredentials()
        {
            sessionPlayer = null;
        }

        /// <summary>
        /// The call and any change it makes to the server state run now, inside this method; only
        /// the callback waits for a later frame, unlike the SDK, which sends an HTTP request to
        /// PlayFab's servers. Only a PlayFabException becomes a PlayFabError, and any other
        /// exception is thrown to the caller at once.
        /// </summary>
        static void Send<T>(Func<string, T> call, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool signedIn = true)
        {
            T result = default(T);
            PlayFabError error = null;
            try
            {
                if (signedIn && sessionPlayer == null)
                    throw new PlayFabException(401, PlayFabErrorCode.NotAuthenticated, "This API method requires that the player be logged in");
                result = call(sessionPlayer);
            }
            catch (PlayFabException e)
            {
                error = e.Error;
            }
            Engine.RunLater(() =>
            {
                if (error != null)
                {
                    if (errorCallback != null)
                        errorCallback(error);
                }
                else if (resultCallback != null)
                    resultCallback(result);
            });
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(_ =>
            {
                LoginResult result = ServerStandIn.LoginWithFacebook(request.AccessToken, request.CreateAccount == true);
                sessionPlayer = result.PlayFabId;
                return result;
            }, resultCallback, errorCallback, false);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(id => ServerStandIn.UpdateDisplayName(id, request.DisplayName), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // request.Permission is dropped here, while the SDK sends it along with the data.
            Send(id => ServerStandIn.UpdateUserData(id, request.Data), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(ServerStandIn.GetUserData, resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(id => ServerStandIn.UpdateStatistics(id, request.Statistics), resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(ServerStandIn.GetStatistics, resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(ServerStandIn.GetInventory, resultCallback, errorCallback);
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // request.VirtualCurrency is dropped, so any code changes the one "EN" balance,
            // whereas the SDK sends the code and the service changes that currency; the result
            // also carries no balance, where the SDK's reports it.
            Send(id => ServerStandIn.AddCurrency(id, request.Amount), resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(id => ServerStandIn.AddCurrency(id, -request.Amount), resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // A missing MaxResultsCount becomes 10 here, and the request has no StartPosition as
            // the SDK's does, so every list starts at the top.
            Send(_ => ServerStandIn.GetLeaderboard(request.StatisticName, request.MaxResultsCount ?? 10), resultCallback, errorCallback);
        }

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Every player signed in with Facebook counts as a friend here.
            Send(_ => ServerStandIn.GetLeaderboard(request.StatisticName, request.MaxResultsCount ?? 10), resultCallback, errorCallback);
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(id => ServerStandIn.ExecuteCloudScript(id, request.FunctionName, request.FunctionParameter), resultCallback, errorCallback);
        }
    }
}

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetUserDataRequest
    {
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetPlayerStatisticsRequest
    {
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    public class GetUserInventoryRequest
    {
    }

    public class VirtualCurrencyRechargeTime
    {
        public int SecondsToRecharge;
    }

    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
        public Dictionary<string, VirtualCurrencyRechargeTime> VirtualCurrencyRechargeTimes;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class ModifyUserVirtualCurrencyResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetFriendLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
        public DateTime? NextReset;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    public class ScriptExecutionError
    {
        public string Error;
        public string Message;

        public override string ToString()
        {
            return Error;
        }
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public ScriptExecutionError Error;
    }
}
