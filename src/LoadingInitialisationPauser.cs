/*
 * Keeps an initialisation step running until _delayTime real seconds have passed since
 * startInitialising, then reports FINISHED.
 */
using UnityEngine;

public class LoadingInitialisationPauser : InitialisationObject
{
    public float _delayTime = 5.0f;

    private float _startTime = -1;

    public override void startInitialising()
    {
        _currentState = InitialisationState.INITIALISING;
        _startTime = RealTime.time;
    }

    public override InitialisationState updateInitialisation()
    {
        // For example, with the default 5s, a start at 10s finishes on the first update after 15s.
        if (RealTime.time - _startTime > _delayTime)
        {
            _currentState = InitialisationState.FINISHED;
        }

        return _currentState;
    }
}
