/*
 * Turns shot-button presses into scoring outcomes for a batsman prefab chosen by the player's kit.
 * A new-game event reads the kit number from the authentication controller and spawns
 * Batsman[kit]. Two other event handlers cache the latest ball type and shot-meter grade as
 * strings. LeftShot, RightShot and StraightShot compare the cached ball type with their side and
 * check Ball.currentPoint. On a match they raise a shot-type name and a score through
 * GameplayCommunication, fire the animator trigger and lock the pressed button for 1.5 s;
 * otherwise they only swing. The game-end event destroys the batsman instance.
 */
using UnityEngine;
using SWS;
using UnityEngine.UI;

//*****************
//Batting Script
//*****************
public class BattingStrokes : MonoBehaviour {

    /// <summary>
    /// Indexed by BatsmanKitNo. placeBatsmanOnGround reads entries 0 to 3, so every kit works only
    /// when the array holds at least four prefabs.
    /// </summary>
    public GameObject[] Batsman;    //This is an array of the type of batsman

    /// <summary>
    /// Only one batsman instance is kept at a time. Both destroy paths set this to null, so the
    /// next placement starts from a fresh object.
    /// </summary>
    private GameObject BatsmanGOTemp;       //This will be used to instantiate and destroy the batsman in memory
    /// <summary>
    /// Taken from the spawned instance and used by every shot method, so shots rely on a batsman
    /// having been placed by a game start.
    /// </summary>
    private Animator BatsmanAnim;
    /// <summary>
    /// Public, but CustomStart overwrites it from the controller's kit string. A string that fails
    /// to parse yields 0, so such a player gets kit 0.
    /// </summary>
    public int BatsmanKitNo;

    public splineMove Ball;
    /// <summary>
    /// Compared with the delivery names that BowlingActions.SelectRandomBowlingPath passes to
    /// RaiseBallTypeResult. It is null until the first one arrives.
    /// </summary>
    private string BallTypeResult;
    /// <summary>
    /// Only Perfect, Good, Avg and Poor are checked. Any other value raises no shot type and no
    /// score.
    /// </summary>
    private string ShotMeterResult;

    /// <summary>
    /// The pressed button is disabled after a stroke connects, and activateBtn re-enables all three
    /// together.
    /// </summary>
    public Button leftBtn;
    public Button rightBtn;
    public Button straightBtn;

    public AuthenticationController _AuthCon;
    //Subscribing to event listeners
    void OnEnable()
    {
        GameplayCommunication.OnBallTypeResultSuccess += HandleBallTypeResultSuccess;
        GameplayCommunication.OnShotMeterResultSuccess += HandleShotMeterResultSuccess;
        GameplayCommunication.OnStartNewGameSuccess += HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess += HandleResetGameplayValuesOnGameEndSuccess;
    }
    //Unregister the events when object is disabled
    void OnDisable()
    {
        GameplayCommunication.OnBallTypeResultSuccess -= HandleBallTypeResultSuccess;
        GameplayCommunication.OnShotMeterResultSuccess -= HandleShotMeterResultSuccess;
        GameplayCommunication.OnStartNewGameSuccess -= HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess -= HandleResetGameplayValuesOnGameEndSuccess;
    }

    void HandleStartNewGameSuccess()
    {
        CustomStart();
    }

    void CustomStart()
    {
        // Falls back to a tag lookup when the inspector reference is empty, so the controller
        // object must carry the AuthenticationController tag.
        if (_AuthCon == null)
        {
            Debug.Log("Authentication Controller not found in Batting Strokes Script assigning it");
            _AuthCon = GameObject.FindGameObjectWithTag("AuthenticationController").gameObject.GetComponent<AuthenticationController>();
        }

        int.TryParse(_AuthCon.kit, out BatsmanKitNo);
        // Must run after the parse above, because placement reads BatsmanKitNo.
        placeBatsmanOnGround();
    }
    

    void placeBatsmanOnGround()
    {
        // Kits 0 to 3 each spawn Batsman[kit] at the same fixed position under the object named
        // BallerBatsman. Any other number places nothing and leaves BatsmanGOTemp and BatsmanAnim
        // as they were.
        if (BatsmanKitNo == 0)
        {
            BatsmanGOTemp = Instantiate(Batsman[0], new Vector3(-0.51f, -4.72f, 0), Quaternion.identity);
            BatsmanGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            BatsmanAnim = BatsmanGOTemp.gameObject.GetComponent<Animator>();
        }
        else if (BatsmanKitNo == 1)
        {
            BatsmanGOTemp = Instantiate(Batsman[1], new Vector3(-0.51f, -4.72f, 0), Quaternion.identity);
            BatsmanGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            BatsmanAnim = BatsmanGOTemp.gameObject.GetComponent<Animator>();
        }
        else if (BatsmanKitNo == 2)
        {
            BatsmanGOTemp = Instantiate(Batsman[2], new Vector3(-0.51f, -4.72f, 0), Quaternion.identity);
            BatsmanGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            BatsmanAnim = BatsmanGOTemp.gameObject.GetComponent<Animator>();
        }
        else if (BatsmanKitNo == 3)
        {
            BatsmanGOTemp = Instantiate(Batsman[3], new Vector3(-0.51f, -4.72f, 0), Quaternion.identity);
            BatsmanGOTemp.transform.parent = GameObject.Find("BallerBatsman").transform;
            BatsmanAnim = BatsmanGOTemp.gameObject.GetComponent<Animator>();
        }       
    }

    /// <summary>
    /// Invoked by name 1.5 s after the LegBouncerFall animation, so the fallen batsman is replaced
    /// by a fresh instance of the same kit.
    /// </summary>
    void DestroyAndInstantiateBatsman()
    {
        Destroy(BatsmanGOTemp);
        BatsmanGOTemp = null;
        placeBatsmanOnGround();
    }

    //*************
    //Ball Types
    //*************
    void HandleBallTypeResultSuccess(string result)
    {
        BallTypeResult = result;
    }

    //*******************
    //Hit Meter Section
    //*******************
    void HandleShotMeterResultSuccess(string result)
    {
        ShotMeterResult = result;
    }

    //***********************
    //Shot Type Trigger Area
    //***********************

    public void LeftShot()
    {
        //LegYork
        if (BallTypeResult == "LegYork" && Ball.currentPoint == 1)
        {
            // A leg yorker connects only while Ball.currentPoint is 1. The grade then decides the
            // result: Perfect scores 6, Good 4, Avg a random 0 to 3, and Poor is out for 0. For
            // example, Good raises LegYorkSixOrFour with 4.
            if (ShotMeterResult == "Perfect")
            {
                GameplayCommunication.RaiseShotTypeResult("LegYorkSixOrFour");
                GameplayCommunication.RaiseScoreResult(6);
            }
            else if (ShotMeterResult == "Good")
            {
                GameplayCommunication.RaiseShotTypeResult("LegYorkSixOrFour");
                GameplayCommunication.RaiseScoreResult(4);
            }
            else if (ShotMeterResult == "Avg")
            {
                // The integer overload of Random.Range excludes its upper bound, so 4 is never
                // returned.
                int rand = Random.Range(0, 4);
                GameplayCommunication.RaiseShotTypeResult("LegYorkOneToThree");
                GameplayCommunication.RaiseScoreResult(rand);
            }
            else if (ShotMeterResult == "Poor")
            {
                GameplayCommunication.RaiseShotTypeResult("LegYorkOut");
                GameplayCommunication.RaiseScoreResult(0);
            }

            // The hit sound, animation and button lock follow every grade in this branch,
            // including Poor and an unmatched grade.
            GameplayCommunication.RaisePlayHitSound("ShotHitSound");
            BatsmanAnim.SetTrigger("LegYork");
            leftBtn.interactable = false;
            // Invoke finds activateBtn by its name string, so renaming that method would stop the
            // buttons from coming back.
            Invoke("activateBtn", 1.5f);
        }
        else
        {
            //LegBouncer
            if (BallTypeResult == "LegBouncer" && (Ball.currentPoint == 1 || Ball.currentPoint == 2 || Ball.currentPoint == 3))
            {
                
                // The bouncer window is wider, currentPoint 1, 2 or 3. Sound and animation are
                // chosen per grade: Poor plays the fall animation with no hit sound and schedules
                // the batsman rebuild.
                if (ShotMeterResult == "Perfect")
                {
                    GameplayCommunication.RaiseShotTypeResult("LegBouncerSixOrFour");
                    GameplayCommunication.RaiseScoreResult(6);
                    GameplayCommunication.RaisePlayHitSound("ShotHitSound");
                    BatsmanAnim.SetTrigger("LegBouncer");
                }
                else if (ShotMeterResult == "Good")
                {
                    GameplayCommunication.RaiseShotTypeResult("LegBouncerSixOrFour");
                    GameplayCommunication.RaiseScoreResult(4);
                    GameplayCommunication.RaisePlayHitSound("ShotHitSound");
                    BatsmanAnim.SetTrigger("LegBouncer");
                }
                else if (ShotMeterResult == "Avg")
                {
                    int rand = Random.Range(0, 4);
                    GameplayCommunication.RaiseShotTypeResult("LegBouncerOneToThree");
                    GameplayCommunication.RaiseScoreResult(rand);
                    GameplayCommunication.RaisePlayHitSound("ShotHitSound");
                    BatsmanAnim.SetTrigger("LegBouncer");
                }
                else if (ShotMeterResult == "Poor")
                {
                    GameplayCommunication.RaiseShotTypeResult("LegBouncerFall");
                    GameplayCommunication.RaiseScoreResult(0);
                    BatsmanAnim.SetTrigger("LegBouncerFall");
                    Invoke("DestroyAndInstantiateBatsman", 1.5f);
                }
                // The lock applies even when the grade matched none of the four.
                leftBtn.interactable = false;
                Invoke("activateBtn", 1.5f);
            }
            else
            {
                //Causes Wild shot
                if (BallTypeResult != "LegYork" || BallTypeResult != "LegBouncer")
                {
                    // On a mismatched delivery or timing, a random 0 or 1 picks one of the two
                    // leg-side swing animations at even odds, with no shot type or score raised.
                    int rand = Random.Range(0, 2);

                    if (rand == 0)
                        BatsmanAnim.SetTrigger("LegYork");
                    else
                        BatsmanAnim.SetTrigger("LegBouncer");
                    
                }
            }
        }

        // The woosh sound plays on every press, whether or not the stroke connected.
        GameplayCommunication.RaiseBatWooshSound();
    }

    public void RightShot()
    {
        //Offside Up
        if (BallTypeResult == "OffSideUp" && (Ball.currentPoint == 1 || Ball.currentPoint == 2))
        {
            // Off-side up connects while currentPoint is 1 or 2, and off-side low below only at 1.
            // The grades score as for the leg-side shots.
            if (ShotMeterResult == "Perfect")
            {
                GameplayCommunication.RaiseShotTypeResult("OffsideUPSixOrFour");
                GameplayCommunication.RaiseScoreResult(6);
            }
            else if (ShotMeterResult == "Good")
            {
                GameplayCommunication.RaiseShotTypeResult("OffsideUPSixOrFour");
                GameplayCommunication.RaiseScoreResult(4);
            }
            else if (ShotMeterResult == "Avg")
            {
                // A random 0 to 3 runs, for the same reason as in LeftShot.
                int rand = Random.Range(0, 4);
                GameplayCommunication.RaiseShotTypeResult("OffsideUpOneToThree");
                GameplayCommunication.RaiseScoreResult(rand);
            }
            else if (ShotMeterResult == "Poor")
            {
                GameplayCommunication.RaiseShotTypeResult("OffsideUPOut");
                GameplayCommunication.RaiseScoreResult(0);
            }

            GameplayCommunication.RaisePlayHitSound("ShotHitSound");
            BatsmanAnim.SetTrigger("OffSideUp");
            rightBtn.interactable = false;
            Invoke("activateBtn", 1.5f);
        }
        else
        {
            //Offside Low
            if (BallTypeResult == "OffSideLow" && Ball.currentPoint == 1)
            {
                // A low off-side ball has a single-point window, so a late press falls through to
                // the wild swing.
                if (ShotMeterResult == "Perfect")
                {
                    GameplayCommunication.RaiseShotTypeResult("OffsideLowSixOrFour");
                    GameplayCommunication.RaiseScoreResult(6);
                }
                else if (ShotMeterResult == "Good")
                {
                    GameplayCommunication.RaiseShotTypeResult("OffsideLowSixOrFour");
                    GameplayCommunication.RaiseScoreResult(4);
                }
                else if (ShotMeterResult == "Avg")
                {
                    int rand = Random.Range(0, 4);
                    GameplayCommunication.RaiseShotTypeResult("OffsideLowOneToThree");
                    GameplayCommunication.RaiseScoreResult(rand);
                }
                else if (ShotMeterResult == "Poor")
                {
                    GameplayCommunication.RaiseShotTypeResult("OffsideLowOut");
                    GameplayCommunication.RaiseScoreResult(0);
                }

                GameplayCommunication.RaisePlayHitSound("ShotHitSound");
                BatsmanAnim.SetTrigger("OffSideLow");
                rightBtn.interactable = false;
                Invoke("activateBtn", 1.5f);
            }
            else
            {
                //Causes Wild shot
                if (BallTypeResult != "OffSideUp" || BallTypeResult != "OffSideLow")
                {
                   
                    // The wild off-side swing picks either animation at even odds and raises no
                    // result.
                    int rand = Random.Range(0, 2);

                    if (rand == 0)
                        BatsmanAnim.SetTrigger("OffSideUp");
                    else
                        BatsmanAnim.SetTrigger("OffSideLow");
                        
                }
            }
        }

        GameplayCommunication.RaiseBatWooshSound();
    }

    public void StraightShot()
    {
        // A straight ball connects only while currentPoint is 1, with the same grade-to-score
        // mapping as the other strokes.
        if (BallTypeResult == "Straight" && Ball.currentPoint == 1)
        {
            if (ShotMeterResult == "Perfect")
            {
                GameplayCommunication.RaiseShotTypeResult("StraightSixOrFour");
                GameplayCommunication.RaiseScoreResult(6);
            }
            else if (ShotMeterResult == "Good")
            {
                GameplayCommunication.RaiseShotTypeResult("StraightSixOrFour");
                GameplayCommunication.RaiseScoreResult(4);
            }
            else if (ShotMeterResult == "Avg")
            {
                int rand = Random.Range(0, 4);
                GameplayCommunication.RaiseShotTypeResult("StraightOneToThree");
                GameplayCommunication.RaiseScoreResult(rand);
            }
            else if (ShotMeterResult == "Poor")
            {
                GameplayCommunication.RaiseShotTypeResult("StraightOut");
                GameplayCommunication.RaiseScoreResult(0);
            }

            GameplayCommunication.RaisePlayHitSound("ShotHitSound");
            BatsmanAnim.SetTrigger("Straight");
            straightBtn.interactable = false;
            Invoke("activateBtn", 1.5f);
        }
        else
        {
            // A miss plays the straight swing without a score, a hit sound or a button lock.
            BatsmanAnim.SetTrigger("Straight");
        }

        GameplayCommunication.RaiseBatWooshSound();
    }

    void HandleResetGameplayValuesOnGameEndSuccess()
    {
        // Nothing is placed again until the next new-game event runs CustomStart.
        Destroy(BatsmanGOTemp);
        BatsmanGOTemp = null;
    }

    /// <summary>
    /// Restores all three buttons, not only the one pressed, 1.5 s after any connecting stroke.
    /// </summary>
    private void activateBtn()
    {
        leftBtn.interactable = true;
        rightBtn.interactable = true;
        straightBtn.interactable = true;
    }
}
