// Stand-in for the game's PlayFab title on PlayFab's servers: accounts keyed by Facebook user,
// player data, statistics ("Fans" adds up), the "EN" energy currency that recharges, leaderboards
// and the title's two cloud script functions. Its state is a JSON file in the folder that the
// PLAYFAB_SERVER_DIR setting names (./save/server when unset), so players started one after
// another share it; the clock's latest time is kept beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class ServerStandIn
    {
        public const int EnergyMax = 10;
        public static readonly TimeSpan EnergyPeriod = TimeSpan.FromMinutes(5);

        /// <summary>The server's clock; the host runs it with the game's.</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

        class Player
        {
            public string PlayFabId, FacebookId, DisplayName;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public int Energy = EnergyMax;
            public DateTime RechargeStart;
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYFAB_SERVER_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine("save", "server") : dir, "server.json");
            }
        }

        // The clock's latest time, kept beside the players so that it never runs back from one start to the next.
        static string ClockPath
        {
            get { return Path.Combine(Path.GetDirectoryName(FilePath), "clock.txt"); }
        }

        /// <summary>The latest time of the clock that the saved state holds.</summary>
        public static DateTime SavedClock()
        {
            return File.Exists(ClockPath) ? DateTime.Parse(File.ReadAllText(ClockPath), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : DateTime.MinValue;
        }

        public static void SaveClock()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(ClockPath, Clock().ToString("o", CultureInfo.InvariantCulture));
        }

        // Loads the title's players, lets the call work on them and saves them again.
        static T Run<T>(Func<List<Player>, T> call)
        {
            List<Player> players = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(FilePath), options)
                : new List<Player>();
            T result = call(players);
            SaveClock();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(players, options));
            return result;
        }

        static Player Find(List<Player> players, string playFabId)
        {
            Player player = players.FirstOrDefault(p => p.PlayFabId == playFabId);
            if (player == null)
                throw new PlayFabException(400, PlayFabErrorCode.AccountNotFound, "User not found: " + playFabId);
            return player;
        }

        internal static LoginResult LoginWithFacebook(string accessToken, bool createAccount)
        {
            string facebookId = FB.UserIdOfToken(accessToken);
            if (facebookId == null)
                throw new PlayFabException(400, PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token");
            return Run(players =>
            {
                Player player = players.FirstOrDefault(p => p.FacebookId == facebookId);
                if (player != null)
                    return new LoginResult { PlayFabId = player.PlayFabId };
                if (!createAccount)
                    throw new PlayFabException(400, PlayFabErrorCode.AccountNotFound, "User not found");
                player = new Player { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), FacebookId = facebookId, RechargeStart = Clock() };
                players.Add(player);
                return new LoginResult { PlayFabId = player.PlayFabId, NewlyCreated = true };
            });
        }

        internal static UpdateUserTitleDisplayNameResult UpdateDisplayName(string id, string displayName)
        {
            return Run(players =>
            {
                Find(players, id).DisplayName = displayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = displayName };
            });
        }

        internal static UpdateUserDataResult UpdateUserData(string id, Dictionary<string, string> data)
        {
            return Run(players =>
            {
                Player player = Find(players, id);
                foreach (KeyValuePair<string, string> pair in data)
                    player.Data[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            });
        }

        internal static GetUserDataResult GetUserData(string id)
        {
            return Run(players => new GetUserDataResult
            {
                Data = Find(players, id).Data.ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value })
            });
        }

        // The title's statistics aggregate by sum: an update adds to the value.
        internal static UpdatePlayerStatisticsResult UpdateStatistics(string id, List<StatisticUpdate> updates)
        {
            return Run(players =>
            {
                Player player = Find(players, id);
                foreach (StatisticUpdate update in updates)
                    AddStatistic(player, update.StatisticName, update.Value);
                return new UpdatePlayerStatisticsResult();
            });
        }

        static void AddStatistic(Player player, string name, int value)
        {
            int current;
            player.Statistics.TryGetValue(name, out current);
            player.Statistics[name] = current + value;
        }

        internal static GetPlayerStatisticsResult GetStatistics(string id)
        {
            return Run(players => new GetPlayerStatisticsResult
            {
                Statistics = Find(players, id).Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList()
            });
        }

        // Energy gains a point each period while below its maximum.
        static void Recharge(Player player)
        {
            DateTime now = Clock();
            if (player.Energy >= EnergyMax)
            {
                player.RechargeStart = now;
                return;
            }
            int gained = (int)((now - player.RechargeStart).Ticks / EnergyPeriod.Ticks);
            player.Energy = Math.Min(EnergyMax, player.Energy + gained);
            player.RechargeStart = player.Energy >= EnergyMax ? now : player.RechargeStart + TimeSpan.FromTicks(EnergyPeriod.Ticks * gained);
        }

        internal static GetUserInventoryResult GetInventory(string id)
        {
            return Run(players =>
            {
                Player player = Find(players, id);
                Recharge(player);
                int seconds = player.Energy >= EnergyMax ? 0 : (int)Math.Ceiling((player.RechargeStart + EnergyPeriod - Clock()).TotalSeconds);
                return new GetUserInventoryResult
                {
                    VirtualCurrency = new Dictionary<string, int> { { "EN", player.Energy } },
                    VirtualCurrencyRechargeTimes = new Dictionary<string, VirtualCurrencyRechargeTime>
                    {
                        { "EN", new VirtualCurrencyRechargeTime { SecondsToRecharge = seconds } }
                    }
                };
            });
        }

        // The title's one virtual currency is "EN".
        internal static ModifyUserVirtualCurrencyResult AddCurrency(string id, int amount)
        {
            return Run(players =>
            {
                Player player = Find(players, id);
                Recharge(player);
                player.Energy += amount;
                return new ModifyUserVirtualCurrencyResult();
            });
        }

        // Highest first, positions from 0; the statistic resets at the start of each month.
        internal static GetLeaderboardResult GetLeaderboard(string statistic, int count)
        {
            DateTime now = Clock();
            return Run(players => new GetLeaderboardResult
            {
                Leaderboard = players.Where(p => p.Statistics.ContainsKey(statistic))
                    .OrderByDescending(p => p.Statistics[statistic])
                    .Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics[statistic], Position = i })
                    .Take(Math.Min(count, 100)).ToList(),
                NextReset = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1)
            });
        }

        static string Argument(object parameters, string name)
        {
            // Only public properties of FunctionParameter are read, so a dictionary parameter
            // gives null here, while the SDK sends a dictionary as a JSON object.
            object value = parameters == null ? null : parameters.GetType().GetProperty(name)?.GetValue(parameters);
            return value == null ? null : value.ToString();
        }

        // The title's cloud script.
        internal static ExecuteCloudScriptResult ExecuteCloudScript(string id, string functionName, object parameters)
        {
            return Run(players =>
            {
                ExecuteCloudScriptResult result = new ExecuteCloudScriptResult();
                Player target;
                switch (functionName)
                {
                    case "ChallangeFriend":
                        target = players.FirstOrDefault(p => p.PlayFabId == Argument(parameters, "callingPlayfabOnBall"));
                        if (target != null)
                            target.Data["ChallengeInfo"] = id + "," + Argument(parameters, "dataToStore");
                        break;
                    case "ChallangeFail":
                        target = players.FirstOrDefault(p => p.PlayFabId == Argument(parameters, "friendPlayfabID"));
                        if (target != null)
                        {
                            AddStatistic(target, "Fans", 50);
                            target.Data["ChallangeResult"] = "1";
                        }
                        break;
                    default:
                        result.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + functionName + " was found to execute" };
                        return result;
                }
                if (target == null)
                    result.Error = new ScriptExecutionError { Error = "CloudScriptAPIRequestError", Message = "The player to update was not found" };
                return result;
            });
        }
    }
}
