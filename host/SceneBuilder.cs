/*
 * Builds the scene in code. It creates the manager scripts first, then the lobby canvas, the
 * gameplay canvas (disabled at the start), the stadium, the ball and its paths, the inactive
 * prefabs, the audio, popups and leaderboards; the scripts' cross-references are assigned last.
 * Every button is recorded in Buttons by name. Buttons that take a number also get a Text in
 * Inputs under the same name, which GameHost reads when pressing or typing, and a repeated name
 * replaces the earlier entry. Some fields are set directly and others by name through reflection
 * in Wire, so renaming a script field makes Build fail at run time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 as the engine would load it from the game's scene: the objects, the scripts on
/// them, their wiring and data. Art is blank placeholders.
/// </summary>
public static class SceneBuilder
{
    /// <summary>Buttons by name, with the input that a button taking an argument reads.</summary>
    public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    /// <summary>
    /// Keys are button names whose Text holds the number for that button (City maps to the
    /// CityInput label), plus LeagueNameInput under its own name so that it can be typed into.
    /// </summary>
    public static readonly Dictionary<string, Text> Inputs = new Dictionary<string, Text>();

    /// <summary>
    /// Shown on the city screen as a comma-separated list and also assigned to ac.CityName; the
    /// City button passes its number to ac.setNameIndex.
    /// </summary>
    public static readonly string[] Cities = { "Karachi", "Lahore", "Islamabad", "Peshawar", "Quetta", "Multan" };

    // Balls, runs, wickets, fan award, cash award, fans penalty, energy, unlock number.
    static readonly int[,] Challenges =
    {
        { 6, 10, 1, 10, 100, 5, 1, 0 },
        { 6, 15, 2, 20, 200, 10, 1, 1 },
        { 12, 24, 2, 30, 300, 15, 2, 2 },
        { 12, 30, 3, 40, 400, 20, 2, 3 },
        { 18, 40, 3, 50, 500, 25, 3, 4 },
        { 18, 48, 3, 60, 600, 30, 3, 4 }
    };

    // Distances of the delivery paths' waypoints from the bowler: a shot counts while the ball
    // is between the waypoints BattingStrokes checks, which it passes before CheckForBold.
    static readonly Dictionary<string, float[]> Deliveries = new Dictionary<string, float[]>
    {
        { "LegYork", new float[] { 0, 6, 9, 14 } },
        { "LegBouncer", new float[] { 0, 4, 6, 8, 10, 14 } },
        { "Straight", new float[] { 0, 6, 9, 14 } },
        { "OffSideUp", new float[] { 0, 5, 7, 9, 14 } },
        { "OffSideLow", new float[] { 0, 6, 9, 14 } }
    };

    /// <summary>
    /// Every path starts at one of these spots: deliveries at BowlerSpot and shots at BatsmanSpot.
    /// </summary>
    static readonly Vector3 BowlerSpot = new Vector3(2.32f, -0.71f, 0);
    static readonly Vector3 BatsmanSpot = new Vector3(-0.51f, -4.72f, 0);

    public static void Build()
    {
        // The registries are cleared so that rebuilding the scene does not keep buttons and inputs
        // from the previous build.
        Buttons.Clear();
        Inputs.Clear();

        // Scripts first, so that the UI's buttons can name their handlers.
        GameObject managers = Make("Managers", null);
        AuthenticationController ac = Make("AuthenticationController", managers).AddComponent<AuthenticationController>();
        ac.gameObject.tag = "AuthenticationController";
        ChallengeManager cm = Make("ChallengeManager", managers).AddComponent<ChallengeManager>();
        ScoreManager sm = Make("ScoreManager", managers).AddComponent<ScoreManager>();
        SoundManager sound = Make("SoundManager", managers).AddComponent<SoundManager>();
        Ads ads = Make("AdsManager", managers).AddComponent<Ads>();
        FBScript fb = Make("FBScript", managers).AddComponent<FBScript>();
        ChanllangeFriend friend = Make("ChallengeFriend", managers).AddComponent<ChanllangeFriend>();
        NetworkCheck network = Make("NetworkCheck", managers).AddComponent<NetworkCheck>();
        BuyEnergy buyEnergy = Make("BuyEnergy", managers).AddComponent<BuyEnergy>();
        UICanvasTurnOff canvasTurnOff = Make("UICanvasTurnOff", managers).AddComponent<UICanvasTurnOff>();
        BowlingActions bowling = Make("BowlingActions", managers).AddComponent<BowlingActions>();
        BattingStrokes batting = Make("BattingStrokes", managers).AddComponent<BattingStrokes>();
        Make("PFab", null).AddComponent<PFab>();
        Make("BallerBatsman", null);

        // The lobby's canvas.
        GameObject ui = Make("UICanvas", null);
        // The Canvas component makes this object the canvas root that CanPress and Show look for.
        ui.AddComponent<Canvas>();
        GameObject login = Make("LoginScreen", ui);
        AddButton("Login", login, ac.LoginFacebook);
        AddButton("LikePage", login, fb.OpenFBPage);
        GameObject loading = Make("LoadingScreen", ui, false);
        Label("Loading", loading, "Loading...");

        GameObject lobby = Make("LobbyScreen", ui);
        ac.LobbyProfilePic = Make("ProfilePic", lobby).AddComponent<Image>();
        ac.LobbyUserName = Label("UserName", lobby);
        ac.lobbyLeagueNameText = Label("LeagueName", lobby);
        ac.fansText = Label("Fans", lobby);
        ac.energyText = Label("Energy", lobby);
        ac.moneyText = Label("Money", lobby);
        GameObject timer = Make("RechargeTimer", lobby, false);
        ac.timetxt = timer;
        ac._energyRechargeTimeText = Label("RechargeSeconds", timer);
        ac.timetxts = Make("RechargeIcon", lobby, false);
        Badges(ac, "badge", lobby, "LobbyBadge");

        GameObject cities = Make("CitySelectionScreen", ui, false);
        Label("Cities", cities, string.Join(", ", Cities));
        // Listeners run in the order they were added: parse CityInput, call setNameIndex, then
        // hide the city screen.
        AddButton("City", cities, ac.setNameIndex, () => cities.SetActive(false));
        GameObject leagueScreen = Make("LeagueNameSelectionScreen", ui, false);
        ac.LeagueScreenProfilePic = Make("ProfilePic", leagueScreen).AddComponent<Image>();
        ac.LeagueScreenUserName = Label("UserName", leagueScreen);
        Text leagueName = Label("LeagueNameInput", leagueScreen);
        // Registering the label under its own name lets "type LeagueNameInput ..." fill the Text
        // that ac.LeagueName points to.
        Inputs[leagueName.name] = leagueName;
        ac.LeagueName = leagueName;
        Badges(ac, "Badge", leagueScreen, "LeagueBadge");
        AddButton("Badge", leagueScreen, ac.setBadgeNumber);
        // UpdateTitleIdWithUserName runs before the league screen is hidden.
        AddButton("LeagueNameDone", leagueScreen, ac.UpdateTitleIdWithUserName, () => leagueScreen.SetActive(false));
        GameObject kitScreen = Make("KitSelectionScreen", ui, false);
        AddButton("Kit", kitScreen, ac.setKit);
        AddButton("KitDone", kitScreen, ac.FirstTimePlay, () => kitScreen.SetActive(false));

        GameObject challenges = Make("ChallengesScreen", ui, false);
        ac.challangeScreenEnergyText = Label("Energy", challenges);
        ac.CHScreenEnergyText = Label("PlayEnergy", challenges);
        ac.challangeScreenMoneyText = Label("Money", challenges);
        // The button count comes from the Challenges table's row count, so adding a row adds a
        // button named Challenge6.
        cm.challangeButtons = new Button[Challenges.GetLength(0)];
        for (int i = 0; i < cm.challangeButtons.Length; i++)
        {
            // index copies i so each lambda keeps its own number; capturing i itself would make
            // every button call setChallange(6), the loop's final value.
            int index = i;
            cm.challangeButtons[i] = AddButton("Challenge" + i, challenges, () => cm.setChallange(index));
            // The buttons start non-interactable, so CanPress refuses them until a script makes
            // them interactable.
            cm.challangeButtons[i].interactable = false;
        }
        AddButton("Play", challenges, cm.Play);
        AddButton("CloseChallenges", challenges, () => challenges.SetActive(false));
        GameObject outOfEnergy = Popup("OutOfEnergyPopup", ui);

        GameObject success = Make("SuccessPopup", ui, false);
        GameObject failure = Make("FailurePopup", ui, false);
        GameObject kitShop = Make("KitShop", ui, false);
        GameObject leaderboards = Make("LeaderboardPane", ui, false);
        GameObject tutorial = Popup("TutorialPanel", ui);

        // The challenges screen opens first, then cm.enableChallenges runs.
        AddButton("Challenges", lobby, () => challenges.SetActive(true), cm.enableChallenges);
        AddButton("BuyEnergy", lobby, buyEnergy.BuyEnergyForCash);
        AddButton("KitShop", lobby, () => kitShop.SetActive(true));
        Button leaderboardsButton = AddButton("Leaderboards", lobby, () => leaderboards.SetActive(true));
        AddButton("Share", lobby, ac.ShareGame);
        AddButton("Invite", lobby, ac.InviteFBFriends);
        AddButton("Page", lobby, ac.PCLFBPage);
        AddButton("Quit", lobby, ac.quitGame);

        // The gameplay canvas, shown while a challenge is played.
        GameObject gameplay = Make("GameplayCanvas", null);
        // Disabled at the start, so its buttons fail CanPress and Show skips it until a script
        // enables the canvas.
        gameplay.AddComponent<Canvas>().enabled = false;
        Slider slider = Make("ShotMeter", gameplay).AddComponent<Slider>();
        slider.minValue = 0;
        slider.maxValue = 20;
        ShotMeter meter = slider.gameObject.AddComponent<ShotMeter>();
        meter._slider = slider;
        meter.timeDuration = new float[] { 1f, 1.5f, 2f };
        Button shotMeterButton = AddButton("ShotMeterBtn", gameplay, meter.PauseSlider);
        // One button object is shared by the meter, the challenge manager and the score manager.
        meter.ShotMeterBtn = cm.ShotMeterBtn = sm.ShotMeterBtn = shotMeterButton;
        batting.leftBtn = AddButton("Left", gameplay, batting.LeftShot);
        batting.rightBtn = AddButton("Right", gameplay, batting.RightShot);
        batting.straightBtn = AddButton("Straight", gameplay, batting.StraightShot);
        sm.RunsGameplay = Label("Runs", gameplay, "0");
        sm.WicketsGameplay = Label("Wickets", gameplay, "0");
        sm.OversFirstDigit = Label("Overs", gameplay, "0");
        sm.OversSecondDigit = Label("Balls", gameplay, "0");
        sm.runsText = Label("TargetRuns", gameplay);
        sm.ballsText = Label("TargetBalls", gameplay);
        sm.wicketsText = Label("TargetWickets", gameplay);
        ac.GamePlayLeagueNameText = Label("LeagueName", gameplay);
        Badges(ac, "gameplaybadge", gameplay, "GameplayBadge");
        foreach (string name in new[] { "ShotIndicator", "GuageMeterInstruction", "GuageInstruction", "ShotInstruction", "ShotBg" })
            Wire(sm, name, Make(name, gameplay, false));
        UIScoreFlowIndication scoreFlow = Make("ScoreFlow", gameplay).AddComponent<UIScoreFlowIndication>();
        foreach (string name in new[] { "Zero", "One", "Two", "Three", "Four", "Six", "Out", "CatchOut" })
            Wire(scoreFlow, name, Anim(name, scoreFlow.gameObject));
        network.UIPanel = ui;
        // The lobby's connectivity panel is created active, while the gameplay one sits inside the
        // disabled gameplay canvas.
        network.UIConnectivityPanel = Make("UIConnectivityPanel", ui);
        AddButton("RestartLobby", network.UIConnectivityPanel, network.restartGame);
        network.GameplayConnectivityPanel = Make("GameplayConnectivityPanel", gameplay);
        AddButton("RestartGameplay", network.GameplayConnectivityPanel, network.restartGame);

        // The ground: the ball, its paths, fielders, wickets, lights and ball indicators.
        GameObject stadium = Make("Stadium", null);
        bowling.Grounds = new GameObject[3];
        for (int i = 0; i < 3; i++)
            bowling.Grounds[i] = Make("Ground" + (i + 1), stadium, false);
        bowling.FielderWhite = Fielders("FielderWhite", stadium);
        bowling.FielderBlack = Fielders("FielderBlack", stadium);
        bowling.Wickets = Anim("Wickets", stadium);
        foreach (string name in new[] { "LegYorkBallImpact", "LegBouncerBallImpact", "StraightBallImpact", "OffSideUpBallImpact", "OffSideLowBallImpact", "LeftIndicator", "RightIndicator" })
            Wire(bowling, name, Anim(name, stadium));
        sound.lights1 = Anim("Lights1", stadium);
        sound.lights2 = Anim("Lights2", stadium);
        sound.lights3 = Anim("Lights3", stadium);
        sound.lights4 = Anim("Lights4", stadium);
        GameObject ball = Make("Ball", null);
        // The ball's renderer starts disabled; its single splineMove is shared by bowling and
        // batting.
        ball.AddComponent<MeshRenderer>().enabled = false;
        bowling.Ball = batting.Ball = ball.AddComponent<splineMove>();
        GameObject paths = Make("Paths", null);
        // Every public PathManager field of BowlingActions gets a path named after that field; a
        // name found in Deliveries becomes a delivery path, and any other name a shot path.
        foreach (FieldInfo field in typeof(BowlingActions).GetFields())
        {
            if (field.FieldType == typeof(PathManager))
                field.SetValue(bowling, Path(field.Name, paths));
        }

        // Prefabs: kept under an inactive object, as assets are outside the scene.
        GameObject prefabs = Make("Prefabs", null, false);
        batting.Batsman = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The batsmen sit under the inactive Prefabs object, so they are inactive in the
            // hierarchy although each is active itself.
            batting.Batsman[i] = Make("Batsman" + i, prefabs);
            batting.Batsman[i].AddComponent<Animator>();
        }
        bowling.FastBallerGO = Bowler("FastBowler", prefabs);
        bowling.SpinBallerGO = Bowler("SpinBowler", prefabs);
        sound.CelebrationParticle = Make("CelebrationParticle", prefabs);

        // Sounds.
        GameObject audio = Make("Audio", null);
        foreach (string name in new[] { "GameplayAS", "BGMusicAS", "ShotSoundAS", "CrowdChatterOnShotAS", "BallImpactAS", "BatWooshAS" })
            Wire(sound, name, Make(name.Substring(0, name.Length - 2), audio).AddComponent<AudioSource>());
        foreach (string name in new[] { "ShotSoundSixClip", "ShotSoundFourClip", "ShotSoundOutClip", "CrowdChatterOnShotClip", "BallImpactShot", "BallImpactShotOneToThree", "BallImpactBold", "BatWooshClip" })
            Wire(sound, name, new AudioClip(name, 0.5f));
        // Play is called only after the source has been wired into sound.BGMusicAS.
        sound.BGMusicAS.Play();

        // The popups' and panels' scripts and buttons.
        SuccessPopup successPopup = success.AddComponent<SuccessPopup>();
        successPopup.fansTxt = Label("Fans", success);
        successPopup.bonusFansTxt = Label("BonusFans", success);
        successPopup.cashTxt = Label("Cash", success);
        AddButton("ShareScore", success, fb.FBShare);
        AddButton("CloseSuccess", success, () => success.SetActive(false));
        FailurePopup failurePopup = failure.AddComponent<FailurePopup>();
        failurePopup.fansTxt = Label("Fans", failure);
        AddButton("CloseFailure", failure, () => failure.SetActive(false));
        // Both popups share the same manager objects; only the success popup also gets
        // ScoreManager.
        successPopup.AdsManager = failurePopup.AdsManager = ads.gameObject;
        successPopup.SoundManager = failurePopup.SoundManager = sound.gameObject;
        successPopup.challangeManager = failurePopup.challangeManager = cm.gameObject;
        successPopup.LobbyScreen = failurePopup.LobbyScreen = lobby;
        successPopup.ScoreManager = sm.gameObject;

        KitsChange kits = kitShop.AddComponent<KitsChange>();
        kits.AC = ac;
        kits.buycashPanel = Make("BuyCashPanel", kitShop, false);
        string[] kitNames = { "RedKit", "GreenKit", "BlueKit", "YellowKit" };
        for (int i = 0; i < kitNames.Length; i++)
        {
            int kit = i;
            // Wire sets the kit field named in lower case, such as redkit, to its button; a press
            // calls ac.setKit with the kit's index (0 to 3) and then kits.buyKit.
            Wire(kits, kitNames[i].ToLower(), AddButton(kitNames[i], kitShop, () => ac.setKit(kit), kits.buyKit));
        }
        AddButton("CloseKitShop", kitShop, () => kitShop.SetActive(false));

        // Leaderboards: a pane of 100 rows for each, the fifth child of a row is its challenge button.
        GameObject challengeFriendPanel = Make("ChallengeFriendPanel", ui, false);
        LeaderboardPaneController pane = leaderboards.AddComponent<LeaderboardPaneController>();
        pane.myPosition = Label("MyPosition", leaderboards);
        ac.contestEndDate = Label("ContestEndDate", leaderboards);
        // The same controller is held by both the pane and the friend-challenge script.
        pane.Top100LB = friend._LbCon = Board("GlobalLeaderboard", leaderboards, friend, challengeFriendPanel);
        pane.FriendsLB = friend._LbConFrnd = Board("FriendsLeaderboard", leaderboards, friend, challengeFriendPanel);
        // Only the global board starts visible; each tab button shows its board and hides the
        // other after calling its handler.
        pane.FriendsLB.gameObject.SetActive(false);
        AddButton("GlobalTab", leaderboards, friend.GlobalLeaderboardBtn, () => pane.Top100LB.gameObject.SetActive(true), () => pane.FriendsLB.gameObject.SetActive(false));
        AddButton("FriendsTab", leaderboards, friend.FriendLeaderboardBtn, () => pane.FriendsLB.gameObject.SetActive(true), () => pane.Top100LB.gameObject.SetActive(false));
        AddButton("InviteFriends", leaderboards, fb.FBInvite);
        AddButton("CloseLeaderboards", leaderboards, pane.CloseSocialPrompt);

        // Friend challenges.
        friend.AC = ac.gameObject;
        // The score is sent before the panel closes.
        AddButton("ChallengeWithScore", challengeFriendPanel, friend.challengeWithScore, () => challengeFriendPanel.SetActive(false));
        AddButton("CloseChallengeFriend", challengeFriendPanel, () => challengeFriendPanel.SetActive(false));
        friend.ChallengerSuccessPannel = Popup("ChallengerSuccessPanel", ui);
        friend.ChallengerFailPannel = Popup("ChallengerFailPanel", ui);
        friend.PendingChallengePannel = Popup("PendingChallengePanel", ui);
        friend.PendingChallengeTarget = Label("Target", friend.PendingChallengePannel);
        friend.PendingChallengedBy = Label("ChallengedBy", friend.PendingChallengePannel);
        AddButton("AcceptedScore", friend.PendingChallengePannel, friend.setScore, () => friend.PendingChallengePannel.SetActive(false));
        friend.AcceptedSuccessPannel = Popup("AcceptedSuccessPanel", ui);
        friend.SuccessChallengedBody = Label("Body", friend.AcceptedSuccessPannel);
        friend.AcceptedFailPannel = Popup("AcceptedFailPanel", ui);
        friend.ChallengerWonPannel = Make("ChallengerWonPanel", ui, false);
        // The body text is fixed here, not filled in by a script.
        Label("Body", friend.ChallengerWonPannel, "Your friend failed your challenge: +50 fans!");
        AddButton("CloseChallengerWon", friend.ChallengerWonPannel, friend.changeChallengeResultVariable, () => friend.ChallengerWonPannel.SetActive(false));

        // The scripts' remaining fields.
        ac.LoginScreen = ac.fbGO = login;
        ac.LoadingScreen = ac.loadingGO = loading;
        ac.CitySelectionScreen = cities;
        ac.LeagueNameSelectionScreen = leagueScreen;
        ac.KitSelectionScreen = kitScreen;
        ac.LobbyScreen = lobby;
        ac.ChallengesScreen = challenges;
        ac.SuccessPopupPanel = success;
        ac.FailurePopupPanel = failure;
        ac.CityName = Cities;

        cm.AC = buyEnergy.AC = batting._AuthCon = ac;
        cm.AdManager = sm.AdManager = ads.gameObject;
        cm.outOfEnergyPopup = outOfEnergy;
        cm.scoreManager = sm.gameObject;
        cm.gameplayCanvas = sm.gameplayCanvas = gameplay;
        // challenge starts as an empty Challenge; CHALLENGES gets one entry per table row.
        cm.challenge = new Challenge();
        cm.CHALLENGES = new Challenge[Challenges.GetLength(0)];
        for (int i = 0; i < cm.CHALLENGES.Length; i++)
        {
            // Columns map in table order: row 2, for instance, gives 12 balls, 24 runs, 2 wickets,
            // 30 fans, 300 cash, a 15-fan penalty, energy 2 and unlock number 2.
            cm.CHALLENGES[i] = new Challenge
            {
                ChallengeBalls = Challenges[i, 0], ChallengeRuns = Challenges[i, 1], ChallengeWickets = Challenges[i, 2],
                ChallangeFanAward = Challenges[i, 3], ChallangeCashAward = Challenges[i, 4], ChallangeFansPenalty = Challenges[i, 5],
                ChallangeEnergy = Challenges[i, 6], ChallangeUnlockNumber = Challenges[i, 7]
            };
        }

        sm.CM = cm;
        sm.successPanel = success;
        sm.failurePanel = failure;
        sm.UICanvas = canvasTurnOff.UICanvas = ui;
        sm.ChallangePanel = challenges;
        sound.tutorialPanel = tutorial;

        // The lobby script is added last, after every field it could use has been assigned.
        LobbyScript lobbyScript = lobby.AddComponent<LobbyScript>();
        lobbyScript.AC = ac.gameObject;
        lobbyScript.CM = cm.gameObject;
        lobbyScript.GlobalLBButton = leaderboardsButton;
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static void Wire(object script, string field, object value)
    {
        // GetField returns null when there is no public instance field of that name, and SetValue
        // on null then throws, stopping Build.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public).SetValue(script, value);
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Animator Anim(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Animator>();
    }

    static Button AddButton(string name, GameObject parent, params UnityEngine.Events.UnityAction[] handlers)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        foreach (UnityEngine.Events.UnityAction handler in handlers)
            button.onClick.AddListener(handler);
        // A later button with the same name replaces this entry.
        Buttons[name] = button;
        return button;
    }

    // A button whose handler takes the number given with the press.
    static Button AddButton(string name, GameObject parent, Action<int> handler, params UnityEngine.Events.UnityAction[] then)
    {
        // The Text object is named name + "Input" but keyed by the plain name, so GameHost.Press
        // finds it from the button's name.
        Text input = Inputs[name] = Label(name + "Input", parent);
        // int.Parse reads the input when the button is clicked; Press checks the number with
        // int.TryParse before writing it.
        Button button = AddButton(name, parent, () => handler(int.Parse(input.text)));
        foreach (UnityEngine.Events.UnityAction handler2 in then)
            button.onClick.AddListener(handler2);
        return button;
    }

    static GameObject Popup(string name, GameObject parent)
    {
        GameObject popup = Make(name, parent, false);
        // The close button is named "Close" + name, for example CloseOutOfEnergyPopup.
        AddButton("Close" + name, popup, () => popup.SetActive(false));
        return popup;
    }

    static void Badges(AuthenticationController ac, string field, GameObject parent, string name)
    {
        for (int i = 1; i <= 15; i++)
            Wire(ac, field + i, Make(name + i, parent, false));
    }

    // Child 0 is the right fielder, child 1 the left one.
    static GameObject Fielders(string name, GameObject parent)
    {
        // The pair starts inactive; child order matters, because the right fielder is created
        // first.
        GameObject fielders = Make(name, parent, false);
        Anim(name + "Right", fielders);
        Anim(name + "Left", fielders);
        return fielders;
    }

    static GameObject Bowler(string name, GameObject parent)
    {
        GameObject bowler = Make(name, parent);
        bowler.tag = "Baller";
        bowler.AddComponent<MeshRenderer>();
        bowler.AddComponent<BallerFunctionCallThroughAnim>();
        Animator animator = bowler.AddComponent<Animator>();
        // The impact point is activated halfway through StartBowling, before ThrowBall fires at
        // its end.
        animator.AddClipEvent("StartBowling", 0.5f, "ActivateBallFistImpactPoint");
        animator.AddClipEvent("StartBowling", 1f, "ThrowBall");
        return bowler;
    }

    // A delivery runs from the bowler past the batsman; a shot from the batsman into the field.
    static PathManager Path(string name, GameObject parent)
    {
        PathManager path = Make(name, parent).AddComponent<PathManager>();
        float[] distances;
        // TryGetValue decides the kind: a name found in Deliveries is a delivery and keeps its
        // listed distances.
        bool delivery = Deliveries.TryGetValue(name, out distances);
        Vector3 start = delivery ? BowlerSpot : BatsmanSpot;
        Vector3 far = delivery ? new Vector3(-56.5f, -83f, 0) : new Vector3(-30f, 95f, 0);
        if (!delivery)
            distances = new float[] { 0, 20 };
        path.waypoints = new Transform[distances.Length];
        for (int i = 0; i < distances.Length; i++)
        {
            path.waypoints[i] = Make("Waypoint" + i, path.gameObject).transform;
            // MoveTowards places each waypoint that distance along the straight line from start
            // toward far, capped at far; LegYork's 6 puts waypoint 1 six units from BowlerSpot.
            path.waypoints[i].position = Vector3.MoveTowards(start, far, distances[i]);
        }
        return path;
    }

    static LeaderboardController Board(string name, GameObject parent, ChanllangeFriend friend, GameObject challengePanel)
    {
        LeaderboardController board = Make(name, parent).AddComponent<LeaderboardController>();
        // GlobalLeaderboard gives the prefix Global, so the rows are GlobalRow0 to GlobalRow99 and
        // the buttons GlobalChallenge0 to GlobalChallenge99.
        string prefix = name.Replace("Leaderboard", "");
        for (int i = 0; i < 100; i++)
        {
            // index copies i so each row's button challenges its own row.
            int index = i;
            LeaderboardRowController row = Make(prefix + "Row" + i, board.gameObject).AddComponent<LeaderboardRowController>();
            row.Rank = Label("Rank", row.gameObject);
            row.Name = Label("Name", row.gameObject);
            row.Value = Label("Fans", row.gameObject);
            // Created after Rank, Name and Fans, so the challenge button lands at child index 4.
            Make("Background", row.gameObject);
            AddButton(prefix + "Challenge" + i, row.gameObject, () => friend.ChallangeMyFriend(index), () => challengePanel.SetActive(true));
            board.items.Add(row);
        }
        return board;
    }
}
