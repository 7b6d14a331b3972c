/*
 * Plays the game end to end by sending text commands such as "press X", "type X Y", "wait N" and
 * "network off" to GameHost, then checks scene objects and the lines the engine writes out. xUnit
 * builds a new instance for each test. The constructor points saved preferences and server data at
 * a fresh temp folder, routes Engine output into the log list and launches a first player; Dispose
 * resets the engine and deletes that folder. Login, StartChallenge, Bowl and Hit build on one
 * another, so most tests read as a short script over a seeded run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Facebook.Unity;
using PlayFab;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scene that the host builds, with the stand-ins, a seeded Random and
/// temporary folders for the saved preferences and the server.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Receives every line the engine writes; tests match its channel prefixes such as "[anim] ",
    /// "[sound] ", "[fb] ", "[ad] " and "[error] ".
    /// </summary>
    readonly List<string> log = new List<string>();
    /// <summary>
    /// The GUID in "N" format adds 32 hex digits with no dashes, so each test instance gets its own
    /// folder and starts with no saved state.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameTests()
    {
        // Both variables are set before the first Launch, so anything read during start-up already
        // sees this test's folders.
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(dir, "prefs"));
        Environment.SetEnvironmentVariable("PLAYFAB_SERVER_DIR", Path.Combine(dir, "server"));
        // Output is redirected before launching, so lines written during start-up also reach the
        // log.
        Engine.Output = log.Add;
        Launch("Ali Khan");
    }

    public void Dispose()
    {
        // The engine is reset before output goes back to the console and before the folder is
        // deleted recursively, which removes the prefs and server data in one step.
        Engine.Reset();
        Engine.Output = Console.WriteLine;
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// A second call within one test restarts the game under another name while the prefs and
    /// server folders stay, which is how tests model a relaunch or a second player on the same
    /// server.
    /// </summary>
    static void Launch(string player)
    {
        Environment.SetEnvironmentVariable("FB_USER_NAME", player);
        GameHost.Start();
        // Seeding after Start makes the later deliveries and random run counts repeat from run to
        // run; anything random during Start itself falls outside this seed.
        UnityEngine.Random.InitState(3);
    }

    /// <summary>
    /// Execute returns null on success and a message otherwise (see the last button test), so a
    /// command that fails stops the test at once with that message.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(GameHost.Execute(command));
    }

    /// <summary>
    /// Looks the object up on each call, so the properties below follow the scene after every
    /// relaunch.
    /// </summary>
    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    static AuthenticationController Ac { get { return Find<AuthenticationController>(); } }
    static ScoreManager Score { get { return Find<ScoreManager>(); } }
    static ChanllangeFriend Friend { get { return Find<ChanllangeFriend>(); } }
    static splineMove Ball { get { return Find<splineMove>(); } }

    // Signs in; a new player goes through the first-time screens.
    static void Login(int city = 1, string league = "Lions")
    {
        Do("press Login", "wait 1");
        // Only a first-time player is shown the city screen; a returning player goes straight to
        // the lobby.
        if (Ac.CitySelectionScreen.activeSelf)
            FirstTimeSetup(city, league);
    }

    static void FirstTimeSetup(int city, string league)
    {
        // The presses follow the screens in order: city, league name and badge, then kit.
        Do("press City " + city, "type LeagueNameInput " + league, "press Badge 3", "press LeagueNameDone", "press Kit 2", "press KitDone", "wait 1");
    }

    static void StartChallenge(int number)
    {
        Login();
        // The value is written after login. A value of N leaves challenge buttons 0 to N
        // interactable; with "2", the first three are.
        PF_PlayerData.UpdateUserData(new Dictionary<string, string> { { "ChallengeUnlocked", number.ToString() } });
        Do("wait 1", "press Challenges", "press Challenge" + number, "press Play", "wait 0.5");
    }

    // Taps the shot meter at this value and waits for the throw; returns the delivery.
    static string Bowl(float meter)
    {
        // The slider is set before the press, so the value rated is the one given here and not
        // wherever the meter had moved to.
        Find<ShotMeter>()._slider.value = meter;
        Do("press ShotMeterBtn", "wait 1.1");
        // The delivery is named by its path container, for example "LegYork", "LegBouncer" or
        // "Straight".
        return Ball.pathContainer.name;
    }

    // Plays the shot once the ball reaches the delivery's shot window.
    static void Hit(string button)
    {
        // Steps at most 100 frames while waiting for the ball to reach point 1; if it never gets
        // there, the shot is still pressed.
        for (int frame = 0; frame < 100 && Ball.currentPoint != 1; frame++)
            Engine.Step();
        Do("press " + button);
    }

    static string ShotFor(string delivery)
    {
        // "LegBouncer" gives "Left", a name starting "Off" gives "Right", and "Straight" or any
        // other name gives "Straight".
        return delivery.StartsWith("Leg") ? "Left" : delivery.StartsWith("Off") ? "Right" : "Straight";
    }

    [Fact]
    public void FirstLaunchShowsTheTutorialOnceAndInitialisesFacebook()
    {
        Assert.True(Find<SoundManager>().tutorialPanel.activeSelf);
        Assert.True(PlayerPrefs.HasKey("IsAdRemoved"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsAdRemoved"));
        Assert.True(FB.IsInitialized);

        // Relaunching over the same prefs folder shows the tutorial has been marked as seen.
        Launch("Ali Khan");
        Assert.False(Find<SoundManager>().tutorialPanel.activeSelf);
    }

    [Fact]
    public void FacebookLoginCreatesTheAccountAndALaterLoginKeepsIt()
    {
        Do("press Login", "wait 1");
        // Ordinal ordering compares the eight keys without depending on culture.
        Assert.Equal(new[] { "Badge", "ChallangeResult", "ChallengeInfo", "ChallengeUnlocked", "FirstTimePlay", "Kit", "LobbyLeagueName", "Money" },
            PF_PlayerData.titleData.Keys.OrderBy(k => k, StringComparer.Ordinal));
        Assert.True(Ac.CitySelectionScreen.activeSelf && Ac.LeagueNameSelectionScreen.activeSelf && Ac.KitSelectionScreen.activeSelf);
        Assert.False(Ac.fbGO.activeSelf || Ac.loadingGO.activeSelf);
        Assert.Equal("Ali Khan", Ac.LobbyUserName.text);
        Assert.NotNull(Ac.LobbyProfilePic.sprite);
        // A new account starts with 0 fans, 10 energy and 0 money.
        Assert.Equal(new[] { "0", "10", "0" }, new[] { Ac.fansText.text, Ac.energyText.text, Ac.moneyText.text });
        string id = PF_PlayerData.PlayerId;
        FirstTimeSetup(1, "Lions");

        // The second login must reuse the same player id and skip the setup screens.
        Launch("Ali Khan");
        Do("press Login", "wait 1");
        Assert.Equal(id, PF_PlayerData.PlayerId);
        Assert.False(Ac.CitySelectionScreen.activeSelf);
        // City 1 with league "Lions" is shown as "Lahore Lions".
        Assert.Equal("Lahore Lions", Ac.lobbyLeagueNameText.text);
    }

    [Fact]
    public void FirstTimeSetupNamesTheLeagueAndSavesBadgeAndKit()
    {
        Login(1, "Lions");
        Assert.Equal("Lahore Lions", Ac.lobbyLeagueNameText.text);
        Assert.Equal("Lahore Lions", Ac.GamePlayLeagueNameText.text);
        Assert.True(Ac.badge3.activeSelf && Ac.Badge3.activeSelf && Ac.gameplaybadge3.activeSelf);
        Assert.False(Ac.badge2.activeSelf);
        // Badge 3 and Kit 2 come from the presses in FirstTimeSetup, and FirstTimePlay becomes
        // "1".
        Assert.Equal(new[] { "3", "2", "1" }, new[] { "Badge", "Kit", "FirstTimePlay" }.Select(k => PF_PlayerData.titleData[k]));
        Assert.False(Ac.KitSelectionScreen.activeSelf);

        Do("press Leaderboards", "wait 1");
        Assert.Equal("Lahore Lions", Friend._LbCon.items[0].Name.text);
    }

    [Fact]
    public void BelowTenEnergyTheRechargeTimerCountsDownAndFetchesTheEnergyAgain()
    {
        Login();
        Assert.False(Ac.timetxt.activeSelf);
        // Taking 1 from the full 10 energy drops it to 9, which starts the recharge timer.
        Ac.SubVC(1);
        Do("wait 1");
        Assert.Equal("9", Ac.energyText.text);
        Assert.True(Ac.timetxt.activeSelf);
        int seconds = int.Parse(Ac._energyRechargeTimeText.text);
        Do("wait 10");
        // After 10 seconds the countdown should read seconds minus 10; the range allows one second
        // either way for frame timing.
        Assert.InRange(int.Parse(Ac._energyRechargeTimeText.text), seconds - 11, seconds - 9);

        // Advancing by one full server energy period brings energy back to 10 and hides the timer.
        Engine.Advance((float)ServerStandIn.EnergyPeriod.TotalSeconds);
        Assert.Equal("10", Ac.energyText.text);
        Assert.False(Ac.timetxt.activeSelf);
    }

    [Fact]
    public void BuyingEnergyTurnsFiftyCashIntoOneEnergy()
    {
        Login();
        // With 0 money the purchase changes nothing.
        Do("press BuyEnergy", "wait 1");
        Assert.Equal(new[] { "10", "0" }, new[] { Ac.energyText.text, Ac.moneyText.text });

        Ac.addCash(60);
        Do("wait 1", "press BuyEnergy", "wait 1");
        // With 60 money, one energy costs 50: energy goes from 10 to 11 and money from 60 to 10.
        Assert.Equal(new[] { "11", "10" }, new[] { Ac.energyText.text, Ac.moneyText.text });
    }

    [Fact]
    public void ChallengesFollowTheUnlockedNumberAndPlayNeedsEnergy()
    {
        ChallengeManager cm = Find<ChallengeManager>();
        Login();
        PF_PlayerData.UpdateUserData(new Dictionary<string, string> { { "ChallengeUnlocked", "2" } });
        // Leaves 1 energy, which is refused for challenge 2 but enough for challenge 0, which
        // leaves 0.
        Ac.SubVC(9);
        Do("wait 1", "press Challenges");
        Assert.Equal(new[] { true, true, true, false }, cm.challangeButtons.Take(4).Select(b => b.interactable));
        Do("press Challenge2", "press Play");
        Assert.True(cm.outOfEnergyPopup.activeSelf);
        Assert.False(cm.gameplayCanvas.GetComponent<Canvas>().enabled);

        Do("press CloseOutOfEnergyPopup", "press Challenge0", "press Play", "wait 1");
        Assert.True(cm.gameplayCanvas.GetComponent<Canvas>().enabled);
        Assert.False(Score.UICanvas.activeSelf);
        // Challenge 0 asks for 10 runs from 6 balls with 1 wicket.
        Assert.Equal(new[] { "10", "6", "1" }, new[] { Score.runsText.text, Score.ballsText.text, Score.wicketsText.text });
        Assert.Equal("0", Ac.energyText.text);

        // Winning a challenge below the unlocked number keeps the later ones unlocked.
        for (int ball = 0; ball < 2; ball++)
        {
            // Two perfect shots give 6 + 6 = 12 runs, passing the target of 10.
            Hit(ShotFor(Bowl(10)));
            Do("wait 3");
        }
        Do("wait 1");
        Assert.True(Score.successPanel.activeSelf);
        // Winning challenge 0 does not lower the unlocked number from 2.
        Assert.Equal("2", PF_PlayerData.titleData["ChallengeUnlocked"]);
    }

    [Fact]
    public void APerfectShotInItsWindowHitsASix()
    {
        StartChallenge(5);
        string delivery = Bowl(10);
        Assert.Contains(log, l => l.StartsWith("[anim] ") && l.EndsWith("Bowler(Clone): StartBowling"));
        Assert.Contains("[anim] " + delivery + "BallImpact: Activate", log);
        // One ball has been bowled, so the second overs digit reads 1.
        Assert.Equal("1", Score.OversSecondDigit.text);

        Hit(ShotFor(delivery));
        Assert.Equal("6", Score.RunsGameplay.text);
        // A six adds 2 extra fans.
        Assert.Equal(2, Score.extraFans);
        Assert.Contains("[anim] Six: Activate", log);
        Assert.Contains("[anim] Lights4: Activate", log);
        Assert.Contains("[sound] ShotSound: ShotSoundSixClip", log);
        Assert.Contains("[sound] CrowdChatterOnShot: CrowdChatterOnShotClip", log);
    }

    [Fact]
    public void TheShotMeterRatesItsRoundedValue()
    {
        StartChallenge(0);
        ShotMeter meter = Find<ShotMeter>();
        // Each value is rated after rounding: 10.4 rounds to 10 (Perfect) and 8.6 to 9 (Good); 9
        // and 11 are Good, 6 to 8 and 12 to 14 are Avg, and 5 or below and 15 or above are Poor,
        // as sampled here.
        var bands = new (float value, string rating)[]
        {
            (10, "Perfect"), (10.4f, "Perfect"), (9, "Good"), (11, "Good"), (8.6f, "Good"), (8, "Avg"), (6, "Avg"),
            (12, "Avg"), (14, "Avg"), (5, "Poor"), (15, "Poor"), (0, "Poor"), (20, "Poor")
        };
        foreach (var band in bands)
        {
            meter._slider.value = band.value;
            // Pausing rates the value without bowling, so many values can be rated in one
            // challenge.
            meter.PauseSlider();
            Assert.Equal("ShotMeterResult: " + band.rating, log.Last(l => l.StartsWith("ShotMeterResult")));
        }
        Assert.False(meter.ShotMeterBtn.interactable);
    }

    [Fact]
    public void AGoodShotHitsAFourAnAverageOneToThreeAndAPoorOneIsOutUnlessABouncer()
    {
        StartChallenge(5);
        // Meter 9 is Good: a four worth 1 extra fan.
        Hit(ShotFor(Bowl(9)));
        Assert.Equal("4", Score.RunsGameplay.text);
        Assert.Equal(1, Score.extraFans);
        Assert.Contains("[anim] Four: Activate", log);
        Do("wait 3");

        Hit(ShotFor(Bowl(7)));
        // Meter 7 is Avg and adds 0 to 3 runs to the earlier four, giving 4 to 7 in total.
        Assert.InRange(int.Parse(Score.RunsGameplay.text), 4, 7);
        Do("wait 3");

        // Meter 2 is Poor: every delivery but "LegBouncer" gets the batter caught.
        string delivery = Bowl(2);
        Hit(ShotFor(delivery));
        Do("wait 0.5");
        Assert.Equal(delivery == "LegBouncer" ? "0" : "1", Score.WicketsGameplay.text);
        if (delivery == "LegYork" || delivery == "Straight")
            Assert.Contains(log, l => l.EndsWith((delivery == "LegYork" ? "Left" : "Right") + ": Catch"));
        if (delivery != "LegBouncer")
            Assert.Contains("[anim] CatchOut: Activate", log);
    }

    [Fact]
    public void AWildShotScoresNothingAndOnlyAMissedYorkerOrStraightBallIsBowled()
    {
        StartChallenge(5);
        bool bowled = false, notBowled = false;
        // Bowls up to 10 balls and stops once both a bowled and a not-bowled delivery have been
        // seen.
        for (int ball = 0; ball < 10 && !(bowled && notBowled); ball++)
        {
            string delivery = Bowl(10);
            string wickets = Score.WicketsGameplay.text;
            // Plays a shot that never matches: "Right" when "Left" was due, otherwise "Left".
            Hit(ShotFor(delivery) == "Left" ? "Right" : "Left");
            Do("wait 1.5");
            Assert.Equal("0", Score.RunsGameplay.text);
            bool yorkerOrStraight = delivery == "LegYork" || delivery == "Straight";
            Assert.Equal(int.Parse(wickets) + (yorkerOrStraight ? 1 : 0), int.Parse(Score.WicketsGameplay.text));
            bowled |= yorkerOrStraight;
            notBowled |= !yorkerOrStraight;
            Do("wait 2");
        }
        Assert.True(bowled && notBowled);
        Assert.Contains("[anim] Wickets: BoldWickets", log);
        Assert.Contains("[anim] Out: Activate", log);
        Assert.Contains("[sound] BallImpact: BallImpactBold", log);
    }

    [Fact]
    public void TheZeroLabelIsHiddenOnlyForTheBallOfAnOut()
    {
        // These events are raised directly, with no gameplay: a 0 right after an out shows no zero
        // label, while a 0 after a scoring ball does.
        GameplayCommunication.RaiseUserOutByCatchOrBold("CatchOut");
        GameplayCommunication.RaiseScoreResult(0);
        Assert.DoesNotContain("[anim] Zero: Activate", log);

        GameplayCommunication.RaiseScoreResult(6);
        GameplayCommunication.RaiseScoreResult(0);
        Assert.Contains("[anim] Zero: Activate", log);
    }

    [Fact]
    public void ReachingTheTargetWinsAndLosingTakesTheFansAway()
    {
        StartChallenge(0);
        for (int ball = 0; ball < 2; ball++)
        {
            Hit(ShotFor(Bowl(10)));
            Do("wait 3");
        }
        SuccessPopup success = Score.successPanel.GetComponent<SuccessPopup>();
        Assert.True(success.gameObject.activeSelf);
        // The bonus of 4 is 2 extra fans for each of the two sixes; lobby fans become 10 + 4 = 14.
        Assert.Equal(new[] { "+ 10", "+ 4", "+ 100" }, new[] { success.fansTxt.text, success.bonusFansTxt.text, success.cashTxt.text });
        Assert.Contains("[ad] interstitial shown", log);
        Assert.Equal("[sound] Gameplay: stop", log.Last(l => l.StartsWith("[sound] Gameplay")));
        Do("wait 1");
        Assert.Equal(new[] { "14", "100" }, new[] { Ac.fansText.text, Ac.moneyText.text });
        Assert.Equal("1", PF_PlayerData.titleData["ChallengeUnlocked"]);

        // With ads marked as removed, neither loss below may show an interstitial.
        PlayerPrefs.SetInt("IsAdRemoved", 1);
        log.Clear();
        Do("press CloseSuccess");
        // A loss takes the award away, but never more fans than the player has.
        foreach (int fans in new[] { 4, 0 })
        {
            Do("press Challenges", "press Challenge0", "press Play", "wait 0.5");
            // The ball is never hit, so the challenge is lost on the last ball or earlier.
            for (int ball = 0; ball < 6 && !Score.failurePanel.activeSelf; ball++)
            {
                Bowl(10);
                Do("wait 4");
            }
            Assert.True(Score.failurePanel.activeSelf);
            Assert.Equal("- 10", Score.failurePanel.GetComponent<FailurePopup>().fansTxt.text);
            Do("wait 1");
            Assert.Equal(fans, PF_PlayerData.userStatistics["Fans"]);
            Do("press CloseFailure");
        }
        Assert.DoesNotContain("[ad] interstitial shown", log);
    }

    [Fact]
    public void WinningOnTheLastBallOpensTheSuccessPopupAlone()
    {
        StartChallenge(0);
        int fours = 0;
        // Only "LegYork" and "Straight" are hit, each for a four. One or two fours give 4 or 8
        // runs, still short of 10, so the sixth ball decides the result.
        for (int ball = 0; ball < 5; ball++)
        {
            string delivery = Bowl(9);
            if (delivery == "LegYork" || delivery == "Straight")
            {
                Hit(ShotFor(delivery));
                fours++;
            }
            Do("wait 3");
        }
        Assert.Equal(new[] { (4 * fours).ToString(), "0" }, new[] { Score.RunsGameplay.text, Score.WicketsGameplay.text });
        Assert.InRange(fours, 1, 2);

        // A six on the last ball gives 10 or 14 runs, and bonus fans of one per four plus 2 for
        // the six.
        Hit(ShotFor(Bowl(10)));
        Do("wait 3");
        Assert.True(Score.successPanel.activeSelf);
        Assert.False(Score.failurePanel.activeSelf);
        Assert.Equal("+ " + (fours + 2), Score.successPanel.GetComponent<SuccessPopup>().bonusFansTxt.text);
        Assert.Equal(1, log.Count(l => l == "[ad] interstitial shown"));
        Do("wait 1");
        // With fours = 1: 10 + 1 + 2 = 13 fans.
        Assert.Equal((10 + fours + 2).ToString(), Ac.fansText.text);
    }

    [Fact]
    public void KitsAreLockedBelowAThousandCashAndCostAThousand()
    {
        Login();
        // With 0 cash the yellow kit is locked and the buy-cash panel opens.
        KitsChange kits = null;
        Do("press KitShop");
        kits = Find<KitsChange>();
        Assert.False(kits.yellowkit.interactable);
        Assert.True(kits.buycashPanel.activeSelf);
        Do("press CloseKitShop");
        Assert.False(kits.buycashPanel.activeSelf);

        Ac.addCash(1200);
        Do("wait 1", "press KitShop");
        Assert.False(kits.buycashPanel.activeSelf);
        Do("press YellowKit", "wait 1");
        // 1200 cash less the 1000 price leaves 200, and the kit saved is 3.
        Assert.Equal("200", Ac.moneyText.text);
        Assert.Equal("3", PF_PlayerData.titleData["Kit"]);
    }

    [Fact]
    public void LeaderboardsListPlayersByFansAndMarkTheOwnRow()
    {
        Login(0, "Kings");
        // Two accounts are created on the same server folder, and the second one gets 30 fans.
        Launch("Bilal Ahmed");
        Login(1, "Lions");
        PF_PlayerData.UpdateUserStatistics(new Dictionary<string, int> { { "Fans", 30 } });
        Do("wait 1", "press Leaderboards", "wait 1");

        foreach (LeaderboardController board in new[] { Friend._LbCon, Friend._LbConFrnd })
        {
            List<LeaderboardRowController> rows = board.items;
            // Rows run by fans in descending order; row 2 is empty and row 99 has no rank, so at
            // least 100 rows exist.
            Assert.Equal(new[] { "1", "Lahore Lions", "30", "2", "Karachi Kings", "0", "", "" },
                new[] { rows[0].Rank.text, rows[0].Name.text, rows[0].Value.text, rows[1].Rank.text, rows[1].Name.text, rows[1].Value.text, rows[2].Name.text, rows[99].Rank.text });
            // Child 4 of a row marks the viewer's own row, which here is the second player's row,
            // first by fans.
            Assert.Equal(new[] { false, true, false }, rows.Take(3).Select(r => r.transform.GetChild(4).gameObject.activeSelf));
        }
        Assert.Equal("1", Friend._LbCon.transform.parent.gameObject.GetComponent<LeaderboardPaneController>().myPosition.text);
        DateTime now = ServerStandIn.Clock();
        // The contest ends on the first day of next month by the server clock, shown as dd/MM/yy.
        Assert.Equal(new DateTime(now.Year, now.Month, 1).AddMonths(1).ToString("dd/MM/yy"), Ac.contestEndDate.text);
    }

    [Fact]
    public void AFriendChallengeReachesTheFriendAndPaysTheWinner()
    {
        Login(1, "Lions");
        string ali = PF_PlayerData.PlayerId;
        Launch("Bilal Ahmed");
        Login(0, "Kings");
        Do("press Leaderboards", "wait 1");
        // Rows are found by PlayFab id, so the test does not depend on where the other player
        // ranks.
        Do("press GlobalChallenge" + Friend._LbCon.items.FindIndex(r => r.PlayfabId == ali), "press ChallengeWithScore 37");
        Assert.True(Friend.ChallengerFailPannel.activeSelf);
        Do("press FriendsTab", "press FriendsChallenge" + Friend._LbConFrnd.items.FindIndex(r => r.PlayfabId == ali), "press ChallengeWithScore 20", "wait 1");
        Assert.True(Friend.ChallengerSuccessPannel.activeSelf);
        Assert.Contains(log, l => l.StartsWith("[fb] app request \"You've been challenged in "));

        Launch("Ali Khan");
        Login();
        // The challenged player sees the target of 20 and the 50-fan reward after logging in.
        Assert.Equal("TARGET: 20", Friend.PendingChallengeTarget.text);
        Assert.Equal("YOU HAVE BEEN CHALLENGED BY Karachi Kings\nWin to get 50 fans!", Friend.PendingChallengedBy.text);
        Do("press AcceptedScore 21", "wait 1");
        Assert.Equal("you've beaten Karachi Kings", Friend.SuccessChallengedBody.text);
        Assert.Equal("50", Ac.fansText.text);

        Launch("Ali Khan");
        Login();
        // Matching the target exactly (20 against 20) counts as a loss for the challenged player.
        Do("press AcceptedScore 20", "wait 1");
        Assert.True(Friend.AcceptedFailPannel.activeSelf);

        Launch("Bilal Ahmed");
        Login();
        // The challenger learns of the result at the next login; closing the panel sets
        // ChallangeResult back to "0".
        Assert.True(Friend.ChallengerWonPannel.activeSelf);
        Assert.Equal("50", Ac.fansText.text);
        Do("press CloseChallengerWon", "wait 1");
        Assert.Equal("0", PF_PlayerData.titleData["ChallangeResult"]);
    }

    [Fact]
    public void MoreThanThreeSecondsOfflineShowsTheConnectivityPanelAndRestartLoadsTheScene()
    {
        // Three seconds offline are not enough; the panel appears only once the outage is longer
        // than three seconds.
        Do("network off", "wait 3");
        Assert.False(Find<NetworkCheck>().UIConnectivityPanel.activeSelf);
        Do("wait 0.1");
        Assert.True(Find<NetworkCheck>().UIConnectivityPanel.activeSelf);

        Do("network on", "press RestartLobby", "wait 0.1");
        Assert.Contains("[app] load scene 0", log.Skip(1));
        Assert.False(Find<NetworkCheck>().UIConnectivityPanel.activeSelf);

        StartChallenge(0);
        Do("network off", "wait 3.1");
        Assert.True(Find<NetworkCheck>().GameplayConnectivityPanel.activeSelf);
        // During gameplay, losing the connection also leaves no iTween running.
        Assert.Empty(Object.FindObjectsOfType<iTween>());
    }

    [Fact]
    public async Task GetHtmlFromUriGivesAtMostEightyCharactersOfASuccessfulAnswer()
    {
        // Binding to port 0 gets a free port from the system, which is then released so
        // HttpListener can use it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add(url);
            server.Start();
            Task serving = Task.Run(() =>
            {
                // Serves exactly three requests, one for each call below; awaiting the task checks
                // that all three were answered.
                for (int i = 0; i < 3; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    byte[] body = Encoding.UTF8.GetBytes(path == "/long" ? new string('x', 100) : "pong");
                    context.Response.StatusCode = path == "/missing" ? 404 : 200;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            NetworkCheck check = Find<NetworkCheck>();
            Assert.Equal("pong", check.GetHtmlFromUri(url + "short"));
            // A 100-character body comes back cut to 80 characters, and a 404 answer gives an
            // empty string.
            Assert.Equal(new string('x', 80), check.GetHtmlFromUri(url + "long"));
            Assert.Equal("", check.GetHtmlFromUri(url + "missing"));
            await serving;
        }
    }

    [Fact]
    public void ShareInvitePageAndQuitReachTheirStandIns()
    {
        Do("press LikePage");
        Assert.StartsWith("[url] https://www.facebook.com/", log.Last());
        Do("press Share", "wait 1");
        // Sharing first signs in through the Facebook SDK before anything is shared.
        Assert.Contains(log, l => l.StartsWith("[fb] signed in as Ali Khan"));
        Do("press Share", "press Invite", "press Page", "press Leaderboards", "press InviteFriends", "wait 0.1");
        Assert.Contains(log, l => l.StartsWith("[fb] share https://apps.facebook.com/") && l.Contains("\"My league 0 has 0 fans \""));
        // Both Invite and InviteFriends send the same app invite, so it is logged twice.
        Assert.Equal(2, log.Count(l => l == "[fb] app invite https://fb.me/YOUR_APP_LINK_ID"));
        Assert.Contains("[url] https://www.facebook.com/YOUR_FACEBOOK_PAGE", log);
        Do("press Quit");
        Assert.Equal("[app] quit", log.Last());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OnlyAnActiveInteractableButtonOnAnEnabledCanvasCanBePressed()
    {
        // A button that is missing, inactive, not interactable or on a disabled canvas gives this
        // message instead of null.
        Assert.Equal("no button ShotMeterBtn to press", GameHost.Execute("press ShotMeterBtn"));
        Assert.Equal("no button CloseSuccess to press", GameHost.Execute("press CloseSuccess"));
        Do("press Challenges");
        Assert.Equal("no button Challenge1 to press", GameHost.Execute("press Challenge1"));
    }

    [Fact]
    public void PlayFabErrorsAreLogged()
    {
        // Called before any login, so the PlayFab call fails and its 401 error is written to the
        // log.
        Ac.AddVC(1);
        Do("wait 0.1");
        Assert.Contains(log, l => l.StartsWith("[error] HTTP:401") && l.Contains("NotAuthenticated"));
    }
}
