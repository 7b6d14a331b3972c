/*
 * Runs the timing meter for each ball. A slider ping-pongs between its min and max through an
 * iTween value tween, and the player's button press freezes it. The rounded slider value is then
 * graded and broadcast through GameplayCommunication.RaiseShotMeterResult. A new game starts the
 * tween. Each new ball re-enables the button, zeros the slider and restarts the tween with a
 * freshly picked duration. Game end pauses the tween and zeros the slider.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class ShotMeter : MonoBehaviour {

    public UnityEngine.UI.Slider _slider;
    public float[] timeDuration;

    private string ShotMeterResult;

    public UnityEngine.UI.Button ShotMeterBtn;

    void OnEnable()
    {
        GameplayCommunication.OnStartNewBallSuccess += HandleStartNewBallSuccess;
        GameplayCommunication.OnStartNewGameSuccess += HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess += HandleResetGameplayValuesOnGameEndSuccess;
    }

    void OnDisable()
    {
        GameplayCommunication.OnStartNewBallSuccess -= HandleStartNewBallSuccess;
        GameplayCommunication.OnStartNewGameSuccess -= HandleStartNewGameSuccess;
        GameplayCommunication.OnResetGameplayValuesOnGameEndSuccess -= HandleResetGameplayValuesOnGameEndSuccess;
    }

    void HandleStartNewGameSuccess()
    {
        CustomStart();
    }

    void CustomStart()
    {
        initializeITweenValues();
    }
    void initializeITweenValues()
    {
        // Picks index 0, 1 or 2, so timeDuration needs at least three entries.
        int durationVal = UnityEngine.Random.Range(0, 3);
        Hashtable AnimateSlider = new Hashtable();
        AnimateSlider.Add("from", _slider.minValue);
        AnimateSlider.Add("to", _slider.maxValue);
        AnimateSlider.Add("time", timeDuration[durationVal]);
        AnimateSlider.Add("delay", 0);
        AnimateSlider.Add("loopType", "pingPong");
        // iTween calls the update method by this name, so renaming OnValueUpdated breaks the link.
        AnimateSlider.Add("onupdate", "OnValueUpdated");
        // A paused tween stays on the slider until it is stopped.
        iTween.Stop(_slider.gameObject);
        iTween.ValueTo(_slider.gameObject, AnimateSlider);
    }

    void OnValueUpdated(float val)
    {
        _slider.value = val;
    }

    public void PauseSlider()
    {
        iTween.Pause();
        // For example, 9.6 rounds to 10 and grades Perfect, while 8.4 rounds to 8 and grades Avg.
        int RoundVal = (int)Mathf.Round(_slider.value);
        ShotIdentifier(RoundVal);
        Debug.Log("ShotMeterResult: " + ShotMeterResult);
        ShotMeterBtn.interactable = false;
    }

    void ResumeSlider()
    {
        ShotMeterBtn.interactable = true;
        _slider.value = 0;
        initializeITweenValues();
    }

    /// <summary>
    /// Grades by distance from 10: exactly 10 is Perfect, 9 or 11 is Good, 6 to 8 or 12 to 14 is
    /// Avg, and every other value is Poor.
    /// </summary>
    void ShotIdentifier(int sliderVal)
    {
        if (sliderVal == 10)
        {
            ShotMeterResult = "Perfect";
        }
        else if ((sliderVal >= 9 && sliderVal < 10) || (sliderVal > 10 && sliderVal <= 11))
        {
            ShotMeterResult = "Good";
        }
        else if ((sliderVal >= 6 && sliderVal < 9) || (sliderVal > 11 && sliderVal <= 14))
        {
            ShotMeterResult = "Avg";
        }
        else if((sliderVal >= 0 || sliderVal < 6) || (sliderVal > 14 || sliderVal <= 20))
        {
            ShotMeterResult = "Poor";
        }
        GameplayCommunication.RaiseShotMeterResult(ShotMeterResult);
    }

    void HandleStartNewBallSuccess()
    {
        ResumeSlider();
    }

    void HandleResetGameplayValuesOnGameEndSuccess()
    {
        iTween.Pause();
        _slider.value = 0;
    }
}
