using UnityEngine;

/// <summary>
/// One row of the leaderboard: rank, name and score from a score server row.
/// </summary>
public class LeaderboardRow : MonoBehaviour {
    public UILabel _positionLabel;
    public UILabel _nameLabel;
    public UILabel _scoreLabel;

    /// <summary>1-based rank of the row shown.</summary>
    public int _position;

    public void populateBar(FormDataEntry[] row) {
        foreach (FormDataEntry entry in row) {
            switch (entry._key) {
                case "position":
                    _position = int.Parse(entry._value);
                    _positionLabel.text = entry._value;
                    break;
                case "name":
                    _nameLabel.text = entry._value;
                    break;
                case "score":
                    _scoreLabel.text = entry._value;
                    break;
            }
        }
    }
}
