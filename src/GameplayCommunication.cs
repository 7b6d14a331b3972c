/*
 * Static event hub that lets gameplay objects talk without holding references to each other: a
 * sender calls a Raise method, and every handler subscribed to the matching event runs at once, in
 * subscription order, on the caller's thread. Each event has its own delegate type and a Raise
 * method that does nothing when no handler is attached. Raising before any listener is enabled is
 * harmless, but the message is lost. Listeners here subscribe in OnEnable and unsubscribe in
 * OnDisable. A static event keeps its handlers alive, so a missing unsubscribe leaves a handler on
 * a destroyed object.
 */
using UnityEngine;

public static class GameplayCommunication
{
    public delegate void ShotMeterResult(string result);
    public static event ShotMeterResult OnShotMeterResultSuccess;
    /// <summary>
    /// The null check is needed because invoking an event with no handlers throws
    /// NullReferenceException.
    /// </summary>
    public static void RaiseShotMeterResult(string result)
    {
        if (OnShotMeterResultSuccess != null)
        {
            OnShotMeterResultSuccess(result);
        }
    }

    public delegate void ThrowBall();
    public static event ThrowBall OnThrowBallSuccess;
    public static void RaiseThrowBall()
    {
        if (OnThrowBallSuccess != null)
        {
            OnThrowBallSuccess();
        }
    }

    public delegate void BallTypeResult(string result);
    public static event BallTypeResult OnBallTypeResultSuccess;
    public static void RaiseBallTypeResult(string result)
    {
        if (OnBallTypeResultSuccess != null)
        {
            OnBallTypeResultSuccess(result);
        }
    }
    public delegate void ShotTypeResult(string result);
    public static event ShotTypeResult OnShotTypeResultSuccess;
    public static void RaiseShotTypeResult(string result)
    {
        if (OnShotTypeResultSuccess != null)
        {
            OnShotTypeResultSuccess(result);
        }
    }

    public delegate void ScoreResult(int score);
    public static event ScoreResult OnScoreResultSuccess;
    /// <summary>
    /// Receivers treat the score as the runs for one ball; the listeners here react to 0, 1, 2, 3,
    /// 4 and 6.
    /// </summary>
    public static void RaiseScoreResult(int score)
    {
        if (OnScoreResultSuccess != null)
        {
            OnScoreResultSuccess(score);
        }
    }

    public delegate void PlayHitSound(string soundName);
    public static event PlayHitSound OnPlayHitSoundSuccess;
    public static void RaisePlayHitSound(string soundName)
    {
        if (OnPlayHitSoundSuccess != null)
        {
            OnPlayHitSoundSuccess(soundName);
        }
    }

    public delegate void StartNewBall();
    public static event StartNewBall OnStartNewBallSuccess;
    public static void RaiseStartNewBall()
    {
        if (OnStartNewBallSuccess != null)
        {
            OnStartNewBallSuccess();
        }
    }

    public delegate void ActivateBalFirstImpactPoint();
    public static event ActivateBalFirstImpactPoint OnActivateBalFirstImpactPoint;
    public static void RaiseActivateBalFirstImpactPoint()
    {
        if (OnActivateBalFirstImpactPoint != null)
        {
            OnActivateBalFirstImpactPoint();
        }
    }

    public delegate void UserOutByCatchOrBold(string result);
    public static event UserOutByCatchOrBold OnUserOutByCatchOrBoldSuccess;
    /// <summary>
    /// Listeners compare the result with "BoldWickets" and "CatchOut", so senders must use exactly
    /// those spellings to get a specific reaction.
    /// </summary>
    public static void RaiseUserOutByCatchOrBold(string result)
    {
        if (OnUserOutByCatchOrBoldSuccess != null)
        {
            OnUserOutByCatchOrBoldSuccess(result);
        }
    }

    public delegate void StartNewGame();
    public static event StartNewGame OnStartNewGameSuccess;
    public static void RaiseStartNewGame()
    {
        if (OnStartNewGameSuccess != null)
        {
            OnStartNewGameSuccess();
        }
    }

    public delegate void BatWooshSound();
    public static event BatWooshSound OnBatWooshSoundSuccess;
    public static void RaiseBatWooshSound()
    {
        if (OnBatWooshSoundSuccess != null)
        {
            OnBatWooshSoundSuccess();
        }
    }

    public delegate void ResetGameplayValuesOnGameEnd();
    public static event ResetGameplayValuesOnGameEnd OnResetGameplayValuesOnGameEndSuccess;
    public static void RaiseResetGameplayValuesOnGameEnd()
    {
        if (OnResetGameplayValuesOnGameEndSuccess != null)
        {
            OnResetGameplayValuesOnGameEndSuccess();
        }
    }
}
