using UnityEngine;

/// <summary>
/// Shows a score counting up from 0 over _countTime seconds, after a delay.
/// </summary>
public class ScoreCounter : MonoBehaviour {
    public UILabel _scoreLabel;
    public float _countTime = 1f;

    private int _score;
    private float _startTime;

    void Update() {
        _scoreLabel.text = Mathf.FloorToInt(_score * Mathf.Clamp01((RealTime.time - _startTime) / _countTime)).ToString();
    }

    public void SetScore(int score, float delay) {
        _score = score;
        _startTime = RealTime.time + delay;
        Update();
    }
}
