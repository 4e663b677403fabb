/*
 * Plays a sequence of logos, fading each in, holding it, and fading it out, then navigates to
 * "Complete". Update drives a small state machine on _currentState with one countdown, _fadeTimer,
 * and showNextLogo advances _logoIndex and restarts the fade-in.
 */
using UnityEngine;

public class Logos : ProjectScreenBase
{
    public UITexture _fadeTexture;
    public UITexture _logoDisplayTexture;
    public Texture[] _logosToDisplay;

    public float _fadeInTime = 0.5f;
    public float _inTime = 2.0f;
    public float _fadeOutTime = 0.5f;

    private CreditsState _currentState;
    private int _logoIndex = 0;

    private float _fadeTimer = 0;
    
    private void Update()
    {
        if (_fadeTimer > 0)
        {
            // Counts down in real time; it can dip just below 0 before a state check catches it.
            _fadeTimer -= RealTime.deltaTime;
        }

        float alpha = 0;

        switch (_currentState)
        {
            case CreditsState.FADING_IN:
                // The overlay texture fades from opaque to clear; for example, with 0.5s fade-in
                // and 0.25s left, alpha is 0.5.
                alpha = Mathf.Clamp01(_fadeTimer / _fadeInTime);
                _fadeTexture.alpha = alpha;

                if (alpha == 0)
                {
                    _currentState = CreditsState.IN;
                    _fadeTimer = _inTime;
                }

                break;
            case CreditsState.IN:

                if (_fadeTimer <= 0)
                {
                    _currentState = CreditsState.FADING_OUT;
                    _fadeTimer = _fadeOutTime;
                }

                break;

            case CreditsState.FADING_OUT:
                // The reverse: the overlay goes from clear to opaque, so the next logo swaps in
                // while hidden.
                alpha = 1-Mathf.Clamp01(_fadeTimer / _fadeOutTime);
                _fadeTexture.alpha = alpha;

                if (alpha == 1)
                {
                    showNextLogo();
                }

                break;
        }
    }

    protected override void OnShowScreen()
    {
        base.OnShowScreen();
        // Makes the following loading screen wait for continue.
        LoadingWQuote.DO_PAUSE_LOADING = true;
        _logoIndex = 0;
        showNextLogo();
    }

    private void showNextLogo()
    {
        // Once past the last logo the sequence ends; with an empty array it ends at once.
        if (_logoIndex >= _logosToDisplay.Length)
        {
            onCreditsFinished();
            return;
        }

        _logoIndex++;

        _logoDisplayTexture.mainTexture = _logosToDisplay[_logoIndex-1];
        _logoDisplayTexture.SetDimensions(_logosToDisplay[_logoIndex-1].width, _logosToDisplay[_logoIndex-1].height);
        
        _fadeTimer = _fadeInTime;
        _currentState = CreditsState.FADING_IN;
    }

    private void onCreditsFinished()
    {
        // No case in Update handles OUT, so the screen stays still after finishing.
        _currentState = CreditsState.OUT;
        navigate("Complete");
    }
}
