using UnityEngine;

/// <summary>
/// Forwards each call to a GameplayCommunication event and holds no state of its own.
/// </summary>
public class BallerFunctionCallThroughAnim : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActivateBallFistImpactPoint()
    {
        GameplayCommunication.RaiseActivateBalFirstImpactPoint();
    }

    public void ThrowBall()
    {
        GameplayCommunication.RaiseThrowBall();
       
    }
}
