using UnityEngine;

/// <summary>
/// A unit's head on the results screen (its GameObject is named after the troop id or enemy type),
/// showing after a delay with how many were lost or killed.
/// </summary>
public class ResultsScreenUnitInfo : MonoBehaviour {
    public UISprite _head;
    public UILabel _countLabel;

    private float _showTime = float.MaxValue;

    void Update() {
        _head.gameObject.SetActive(RealTime.time >= _showTime);
    }

    public void DisplayWithDelay(float delay, int count) {
        _showTime = RealTime.time + delay;
        _countLabel.text = "x" + count;
        Update();
    }
}
