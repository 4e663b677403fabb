using UnityEngine;

/// <summary>
/// A shine over a button: Play shows it, and it fades out over _duration seconds.
/// </summary>
public class UISheen : MonoBehaviour {
    public UIWidget _sheen;
    public float _duration = 0.5f;

    private float _timeLeft;

    void Update() {
        if (_timeLeft > 0f) {
            _timeLeft -= RealTime.deltaTime;
            _sheen.alpha = Mathf.Clamp01(_timeLeft / _duration);
        }
    }

    public void Play() {
        _timeLeft = _duration;
        _sheen.alpha = 1f;
    }
}
