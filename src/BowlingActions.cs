//###############
//Bowling Script
//###############
using UnityEngine;
using SWS;

/// <summary>
/// Runs the bowling side of each delivery. On a new game it picks one of three grounds, one fielder
/// colour group and a fast or spin bowler at random. A shot-meter result picks one of five delivery
/// paths, announces it with RaiseBallTypeResult and starts the run-up. The throw event then moves
/// the ball and schedules the next ball 3 s later. An incoming shot-type name re-sends the ball
/// along the matching follow-through path, with bowler and fielder reactions.
/// </summary>
public class BowlingActions : MonoBehaviour {

    //Bowling types
    public GameObject FastBallerGO;
    public GameObject SpinBallerGO;

    /// <summary>
    /// Only one of these two bowler instances is expected to be live. activeFastBaller says which
    /// one, and every animation and sorting call reads it to choose.
    /// </summary>
    private GameObject FastBallerGOTemp;    //Fast Baller Dynamic GO
    private GameObject SpinBallerGOTemp;    //Spin Baller Dynamic GO

    /// <summary>
    /// Re-read from each new instance, because the animators of a destroyed bowler go away with it.
    /// </summary>
    private Animator FastBallerAnim;
    private Animator SpinBallerAnim;

    /// <summary>
    /// True for the fast bowler. It sets ball speed 13 instead of 10 and a bowled-check delay of 1
    /// s instead of 1.2 s.
    /// </summary>
    private bool activeFastBaller;

    //Splie move script references
    public splineMove Ball;             //Dynamic Ball GO Refrence
    /// <summary>
    /// Fetched in CustomStart. ThrowBall shows it and DisableBallSprite hides it, so both expect a
    /// game to have started.
    /// </summary>
    private MeshRenderer BallMesh;      

    /// <summary>
    /// Delivery paths are assigned to Ball.pathContainer by SelectRandomBowlingPath. The entries
    /// grouped under each one are the follow-through paths that HandleShotTypeResultSuccess swaps
    /// in, keyed by shot-type name.
    /// </summary>
    public PathManager LegYork;
    public PathManager LegYorkOneToThree;
    public PathManager LegYorkSixOrFour;
    public PathManager LegYorkOut;

    /// <summary>
    /// The bouncer has no out path, because its poor outcome, LegBouncerFall, hides the ball
    /// instead of moving it.
    /// </summary>
    public PathManager LegBouncer;
    public PathManager LegBouncerOneToThree;
    public PathManager LegBouncerSixOrFour;

    public PathManager Straight;
    public PathManager StraightOneToThree;
    public PathManager StraightSixOrFour;
    public PathManager StraightOut;

    public PathManager OffSideUp;
    public PathManager OffsideUpOneToThree;
    public PathManager OffsideUPSixOrFour;
    public PathManager OffsideUPOut;

    public PathManager OffSideLow;
    public PathManager OffsideLowOneToThree;
    public PathManager OffsideLowSixOrFour;
    public PathManager OffsideLowOut;

    //Fielders Anim
    public GameObject FielderWhite;
    public GameObject FielderBlack;

    /// <summary>
    /// Child 0 of a fielder group is stored as the Right animator and child 1 as the Left one, so
    /// the order of the prefab's children matters.
    /// </summary>
    private Animator FielderWhiteRightAnim;
    private Animator FielderWhiteLeftAnim;
    private Animator FielderBlackRightAnim;
    private Animator FielderBlackLeftAnim;

    /// <summary>
    /// Tells triggerFielderCatch which colour group's animators to use.
    /// </summary>
    private bool activeWhiteFielders;

    /// <summary>
    /// Holds the current delivery name, which ThrowBall and the impact-indicator handler compare
    /// against. These strings must match the ones BattingStrokes checks.
    /// </summary>
    private string randomBowlingPath;
    /// <summary>
    /// Cleared when a yorker or straight ball is thrown and set by their hit outcomes. CheckForBold
    /// reads it after a delay to decide a bowled dismissal.
    /// </summary>
    private bool ballHit;

    //Wickets Anim
    public Animator Wickets;

    //Ball Indicators
    public Animator LegYorkBallImpact;
    /// <summary>
    /// One impact marker per delivery type, triggered by HandleActivateBalFirstImpactPointSuccess.
    /// </summary>
    public Animator LegBouncerBallImpact;
    public Animator StraightBallImpact;
    public Animator OffSideUpBallImpact;
    public Animator OffSideLowBallImpact;

    public Animator LeftIndicator;
    public Animator RightIndicator;

    /// <summary>
    /// Assumed to hold three entries, because ActivateRandomGround indexes 0 to 2 and the reset
    /// hides exactly those three.
    /// </summary>
    public GameObject[] Grounds;

    //Subscribing to event listeners
    void OnEnable()
    {
        // BattingStrokes listens to this same event to store the grade, while here it starts a new
        // delivery.
        GameplayCommunication.OnShotMeterResultSuccess += HandleShotMeterResultSuccess;  // Subscribing to event->OnShotMeterResultSuccess
        GameplayCommunication.OnShotTypeResultSuccess += HandleShotTypeResultSuccess;     // Subscribing to event->OnShotTypeResultSuccess
        GameplayCommunication.OnThrowBallSuccess += HandleThrowBallSuccess; 
        GameplayCommunication.OnActivateBalFirstImpactPoint += HandleActivateBalFirstImpactPointSuccess;
        GameplayCommunication.OnStartNewGameSuccess += HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess += HandleResetGameplayValuesOnGameEndSuccess;
    }
    //Unregister the events when object is disabled
    void OnDisable()
    {
        GameplayCommunication.OnShotMeterResultSuccess -= HandleShotMeterResultSuccess;
        GameplayCommunication.OnShotTypeResultSuccess -= HandleShotTypeResultSuccess;
        GameplayCommunication.OnThrowBallSuccess -= HandleThrowBallSuccess;
        GameplayCommunication.OnActivateBalFirstImpactPoint -= HandleActivateBalFirstImpactPointSuccess;
        GameplayCommunication.OnStartNewGameSuccess -= HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess -= HandleResetGameplayValuesOnGameEndSuccess;
    }

    void HandleStartNewGameSuccess()
    {
        CustomStart();
    }

    void CustomStart()
    {
        ActivateRandomGround();
        PlaceRandomColorFielders();
        PlaceRandomBaller();     
        // ThrowBall and DisableBallSprite depend on this cached renderer.
        BallMesh = Ball.gameObject.GetComponent<MeshRenderer>();
    }

    void Update()
    {
    }

    void HandleShotMeterResultSuccess(string result)
    {
        // The path is chosen before the run-up starts, so the ball type is announced before the
        // ball is thrown.
        SelectRandomBowlingPath();
        StartBowling();
    }

    void HandleThrowBallSuccess()
    {
        ThrowBall();
    }

    void ActivateRandomGround()
    {
        // The integer overload excludes 3, so rand is 0, 1 or 2. The ground is only switched on
        // here, and the game-end reset switches all three off.
        int rand = Random.Range(0, 3);
        Grounds[rand].SetActive(true);
    }

    void PlaceRandomColorFielders()
    {
        // Even odds between the two groups. Only the chosen group's animators are fetched, and the
        // other pair stays null after a reset.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            activeWhiteFielders = true;
            FielderWhite.SetActive(true);
            FielderBlack.SetActive(false);

            FielderWhiteRightAnim = FielderWhite.transform.GetChild(0).gameObject.GetComponent<Animator>();
            FielderWhiteLeftAnim = FielderWhite.transform.GetChild(1).gameObject.GetComponent<Animator>();
        }
        else if (rand == 1)
        {
            activeWhiteFielders = false;
            FielderWhite.SetActive(false);
            FielderBlack.SetActive(true);

            FielderBlackRightAnim = FielderBlack.transform.GetChild(0).gameObject.GetComponent<Animator>();
            FielderBlackLeftAnim = FielderBlack.transform.GetChild(1).gameObject.GetComponent<Animator>();
        }
        
    }

    void PlaceRandomBaller()
    {
        // Even odds between a fast and a spin bowler, both spawned at the same fixed position
        // under BallerBatsman.
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            activeFastBaller = true;
            FastBallerGOTemp = Instantiate(FastBallerGO, new Vector3(2.32f, -0.71f, 0), Quaternion.identity);
            FastBallerGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            FastBallerAnim = FastBallerGOTemp.gameObject.GetComponent<Animator>();
            // SetSortingLayer runs 0.1 s later and reads activeFastBaller at that time, so the
            // flag is set before this call.
            Invoke("SetSortingLayer", 0.1f);
        }
        else if (rand == 1)
        {
            activeFastBaller = false;
            SpinBallerGOTemp = Instantiate(SpinBallerGO, new Vector3(2.32f, -0.71f, 0), Quaternion.identity);
            SpinBallerGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            SpinBallerAnim = SpinBallerGOTemp.gameObject.GetComponent<Animator>();
            Invoke("SetSortingLayer", 0.1f);
        }
    }

    /// <summary>
    /// Called from StartNewBall after every delivery, so each ball begins with a fresh bowler whose
    /// animator is back at its entry state.
    /// </summary>
    void DestroyAndInstantiateBaller()
    {
        if (activeFastBaller)
        {
            Destroy(FastBallerGOTemp);
            FastBallerGOTemp = null;
            FastBallerGOTemp = Instantiate(FastBallerGO, new Vector3(2.32f, -0.71f, 0), Quaternion.identity);
            FastBallerGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            FastBallerAnim = FastBallerGOTemp.gameObject.GetComponent<Animator>();
            Invoke("SetSortingLayer", 0.1f);
        }
        else
        {
            Destroy(SpinBallerGOTemp);
            FastBallerGOTemp = null;
            SpinBallerGOTemp = Instantiate(SpinBallerGO, new Vector3(2.32f, -0.71f, 0), Quaternion.identity);
            SpinBallerGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            SpinBallerAnim = SpinBallerGOTemp.gameObject.GetComponent<Animator>();
            Invoke("SetSortingLayer", 0.1f);
        }
    }

    void ChangeBaller()
    {        
        if (activeFastBaller)
        {
            activeFastBaller = false;
        }
        else if (!activeFastBaller)
        {
            activeFastBaller = true; 
        }
        DestroyAndInstantiateBaller();
    }

    void SelectRandomBowlingPath()
    {
        //1.LegYork     2.LegBouncer    3.StraightYork    4.OffSideUp  5.OffSideLow
        int rand = Random.Range(1, 6);
        // The integer Range(1, 6) yields 1 to 5, matching the list above. Within each branch only
        // the path and the announced name differ; the speed is 13 for fast and 10 for spin on
        // every path.
        randomBowlingPath = null;

        if (rand == 1)
        {
            randomBowlingPath = "LegYork";

            if (activeFastBaller)
                Ball.speed = 13;
            else
                Ball.speed = 10;

            Ball.pathContainer = LegYork;
        }
        else if (rand == 2)
        {
            randomBowlingPath = "LegBouncer";

            if (activeFastBaller)
                Ball.speed = 13;
            else
                Ball.speed = 10;

            Ball.pathContainer = LegBouncer;
        }
        else if (rand == 3)
        {
            randomBowlingPath = "Straight";

            if (activeFastBaller)
                Ball.speed = 13;
            else
                Ball.speed = 10;

            Ball.pathContainer = Straight;
        }
        else if (rand == 4)
        {
            randomBowlingPath = "OffSideUp";

            if (activeFastBaller)
                Ball.speed = 13;
            else
                Ball.speed = 10;

            Ball.pathContainer = OffSideUp;
        }
        else if (rand == 5)
        {
            randomBowlingPath = "OffSideLow";

            if (activeFastBaller)
                Ball.speed = 13;
            else
                Ball.speed = 10;

            Ball.pathContainer = OffSideLow;
        }

        // BattingStrokes compares its cached ball type against these exact names.
        GameplayCommunication.RaiseBallTypeResult(randomBowlingPath);
    }

    void StartBowling()
    {
        // Only the run-up animation starts here. The ball waits for the throw event, which calls
        // ThrowBall.
        if (activeFastBaller)
            FastBallerAnim.SetTrigger("StartBowling");
        else if (!activeFastBaller)
            SpinBallerAnim.SetTrigger("StartBowling");
    }


    void ThrowBall()
    {
        // Only yorkers and straight balls can be bowled. For example, after a fast yorker thrown
        // at 0 s, if no hit result arrives by 1 s, CheckForBold plays the wickets animation and
        // raises BoldWickets.
        if (randomBowlingPath == "LegYork")
        {
            ballHit = false;

            if (activeFastBaller)
                Invoke("CheckForBold", 1f);
            else
                if (!activeFastBaller)
                Invoke("CheckForBold", 1.2f);
        }
        else if (randomBowlingPath == "Straight")
        {
            ballHit = false;

            if (activeFastBaller)
                Invoke("CheckForBold", 1f);
            else
                if (!activeFastBaller)
                Invoke("CheckForBold", 1.2f);
        }
       
        // The ball mesh is shown here because DisableBallSprite may have hidden it on the previous
        // ball.
        BallMesh.enabled = true;
        Ball.StartMove();

        // Runs 3 s after every throw regardless of outcome, replacing the bowler and raising the
        // next-ball event.
        Invoke("StartNewBall", 3f);
    }

    /// <summary>
    /// Each case re-points Ball at a follow-through path and restarts it, with a speed chosen per
    /// outcome between 15 and 30. ballHit is set only in the yorker and straight cases, the two
    /// deliveries that ThrowBall bowled-checks. An unknown name matches no case and does nothing.
    /// </summary>
    void HandleShotTypeResultSuccess(string shotResult)
    {
        switch(shotResult)
        {
            //****************
            //Leg Side Shots
            //****************
            case "LegYorkSixOrFour":
                triggerSadBallerAnim();
                ballHit = true;
                Ball.speed = 25;
                Ball.pathContainer = LegYorkSixOrFour;
                Ball.StartMove();
                break;

            case "LegYorkOneToThree":
                ballHit = true;
                Ball.speed = 20;
                Ball.pathContainer = LegYorkOneToThree;
                Ball.StartMove();
                break;

            case "LegYorkOut":
                triggerHappyBallerAnim();
                ballHit = true;
                Ball.speed = 30;
                Ball.pathContainer = LegYorkOut;
                Ball.StartMove();
                triggerFielderCatch("Right");
                break;

            case "LegBouncerSixOrFour":
                triggerSadBallerAnim();
                Ball.speed = 20;
                Ball.pathContainer = LegBouncerSixOrFour;
                Ball.StartMove();
                break;

            case "LegBouncerOneToThree":
                Ball.speed = 15;
                Ball.pathContainer = LegBouncerOneToThree;
                Ball.StartMove();
                break;

            // There is no path to follow. The ball is hidden at once, and BattingStrokes rebuilds
            // its batsman separately.
            case "LegBouncerFall":
                triggerHappyBallerAnim();
                DisableBallSprite();
                break;

           //**********
           //Off side
           //**********

            case "OffsideUPSixOrFour":
                triggerSadBallerAnim();
                Ball.speed = 20;
                Ball.pathContainer = OffsideUPSixOrFour;
                Ball.StartMove();
                break;

            case "OffsideUpOneToThree":
                Ball.speed = 20;
                Ball.pathContainer = OffsideUpOneToThree;
                Ball.StartMove();
                break;

            // This off-side out raises CatchOut directly rather than through triggerFielderCatch,
            // so no fielder animates and the ball stays visible along its path.
            case "OffsideUPOut":
                triggerHappyBallerAnim();
                Ball.speed = 20;
                Ball.pathContainer = OffsideUPOut;
                Ball.StartMove();
                GameplayCommunication.RaiseUserOutByCatchOrBold("CatchOut");
                break;

            case "OffsideLowSixOrFour":
                 triggerSadBallerAnim();
                 Ball.speed = 20;
                 Ball.pathContainer = OffsideLowSixOrFour;
                 Ball.StartMove();
                 break;

            case "OffsideLowOneToThree":
                Ball.speed = 20;
                Ball.pathContainer = OffsideLowOneToThree;
                Ball.StartMove();
                break;

            case "OffsideLowOut":
                triggerHappyBallerAnim();
                Ball.speed = 20;
                Ball.pathContainer = OffsideLowOut;
                Ball.StartMove();
                GameplayCommunication.RaiseUserOutByCatchOrBold("CatchOut");
                break;

            //*************
            //Straight Ball
            //*************

            case "StraightSixOrFour":
                triggerSadBallerAnim();
                ballHit = true;
                Ball.speed = 20;
                Ball.pathContainer = StraightSixOrFour;
                Ball.StartMove();
                // The ball is hidden 1.4 s into its path.
                Invoke("DisableBallSprite", 1.4f);
                break;

            case "StraightOneToThree":
                ballHit = true;
                Ball.speed = 20;
                Ball.pathContainer = StraightOneToThree;
                Ball.StartMove();
                break;

            case "StraightOut":
                triggerHappyBallerAnim();
                ballHit = true;
                Ball.speed = 30;
                Ball.pathContainer = StraightOut;
                Ball.StartMove();
                // This calls triggerFielderCatch, which also raises CatchOut and hides the ball.
                triggerFielderCatch("Left");
                break;
        }
    }

    void triggerSadBallerAnim()
    {
        if (activeFastBaller)
            FastBallerAnim.SetTrigger("Sad");
        else if (!activeFastBaller)
            SpinBallerAnim.SetTrigger("Sad");
    }

    /// <summary>
    /// The integer Range(1, 3) yields 1 or 2, so both bowler animators need Celebrate1 and
    /// Celebrate2 triggers.
    /// </summary>
    void triggerHappyBallerAnim()
    {
        int rand = Random.Range(1, 3);

        if (activeFastBaller)
            FastBallerAnim.SetTrigger("Celebrate"+rand);
        else if (!activeFastBaller)
            SpinBallerAnim.SetTrigger("Celebrate" + rand);
    }

    /// <summary>
    /// A side of "Right" plays the catch on child 1, the Left animators, and a side of "Left" plays
    /// it on child 0, the Right animators. Any other string animates no one but still hides the
    /// ball and raises CatchOut.
    /// </summary>
    void triggerFielderCatch(string leftOrRightSide)
    {
        if(leftOrRightSide == "Right")
        {
            if (activeWhiteFielders)
                FielderWhiteLeftAnim.SetTrigger("Catch");
            else
                FielderBlackLeftAnim.SetTrigger("Catch");
        }
        else if(leftOrRightSide == "Left")
        {
            if (activeWhiteFielders)
                FielderWhiteRightAnim.SetTrigger("Catch");
            else
                FielderBlackRightAnim.SetTrigger("Catch");
        }
        // The 0.3 s delay lets the catch animation begin before the ball disappears.
        Invoke("DisableBallSprite", 0.3f);
        GameplayCommunication.RaiseUserOutByCatchOrBold("CatchOut");
    }

    void DisableBallSprite()
    {
        BallMesh.enabled = false;
    }

    void CheckForBold()
    {
        // If a hit result set ballHit before this delayed call, nothing happens.
        if (!ballHit)
        {
            Wickets.SetTrigger("BoldWickets");
            GameplayCommunication.RaiseUserOutByCatchOrBold("BoldWickets");
        }
    }

    void StartNewBall()
    {
        // Rebuilding the bowler before raising the event means the next delivery starts with a
        // fresh bowler.
        DestroyAndInstantiateBaller();
        GameplayCommunication.RaiseStartNewBall();
    }

    //Shows the ball impact indicator
    void HandleActivateBalFirstImpactPointSuccess()
    {
        // Straight balls light only their impact marker. Leg deliveries also light the left
        // indicator and off-side ones the right indicator. A null path shows nothing.
        if(randomBowlingPath == "LegYork")
        {
            LegYorkBallImpact.SetTrigger("Activate");
            LeftIndicator.SetTrigger("Activate");
        }
        else if (randomBowlingPath == "LegBouncer")
        {
            LegBouncerBallImpact.SetTrigger("Activate");
            LeftIndicator.SetTrigger("Activate");
        }
        else if (randomBowlingPath == "Straight")
        {
            StraightBallImpact.SetTrigger("Activate");
        }
        else if (randomBowlingPath == "OffSideUp")
        {
            OffSideUpBallImpact.SetTrigger("Activate");
            RightIndicator.SetTrigger("Activate");
        }
        else if (randomBowlingPath == "OffSideLow")
        {
            OffSideLowBallImpact.SetTrigger("Activate");
            RightIndicator.SetTrigger("Activate");
        }
    }

    void HandleResetGameplayValuesOnGameEndSuccess()
    {
        // Grounds, fielders and the bowler are cleared so the next CustomStart can pick them at
        // random again.
        Grounds[0].SetActive(false);
        Grounds[1].SetActive(false);
        Grounds[2].SetActive(false);
       
        FielderBlack.SetActive(false);
        FielderWhite.SetActive(false);

        FielderWhiteRightAnim = null;
        FielderWhiteLeftAnim = null;
        FielderBlackLeftAnim = null;
        FielderBlackRightAnim = null;

        if (FastBallerGOTemp != null)
        {
            Debug.Log("destroying fast baller");
            // Destroy takes effect at the end of the frame, so the object is deactivated first to
            // make it vanish at once.
            FastBallerGOTemp.SetActive(false);
            Destroy(FastBallerGOTemp);
            FastBallerGOTemp = null;
        }
        else if(SpinBallerGOTemp != null)
        {
            Debug.Log("destroying spin baller");
            SpinBallerGOTemp.SetActive(false);
            Destroy(SpinBallerGOTemp);
            SpinBallerGOTemp = null;
        }
    }

    void SetSortingLayer()
    {
        if(activeFastBaller)
        {
            // Moves the bowler's MeshRenderer to the Player sorting layer at order 0, which
            // requires a MeshRenderer on the prefab's root.
            FastBallerGOTemp.GetComponent<MeshRenderer>().sortingLayerName = "Player";
            FastBallerGOTemp.GetComponent<MeshRenderer>().sortingOrder = 0;
        }
        else if(!activeFastBaller)
        {
            SpinBallerGOTemp.GetComponent<MeshRenderer>().sortingLayerName = "Player";
            SpinBallerGOTemp.GetComponent<MeshRenderer>().sortingOrder = 0;
        }
    }
}
