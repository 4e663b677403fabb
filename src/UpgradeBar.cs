using UnityEngine;

/// <summary>
/// A base-screen bar for a running upgrade: the building's name and the time left. Pressing the bar
/// opens the upgrade overlay; its gems button opens the finish-building overlay. The bar hides itself
/// once the upgrade has ended and been applied.
/// </summary>
public class UpgradeBar : MonoBehaviour {
    public UILabel _nameLabel;
    public UILabel _timeLabel;
    public UIButton _gemsButton;

    private string _buildingId;

    void Update() {
        if (_buildingId != null && TimeManager.Instance.HasTimeEvent(_buildingId)) {
            _timeLabel.text = Mathf.FloorToInt(TimeManager.Instance.getTimeRemaining(_buildingId)) + "s";
        } else if (_buildingId != null) {
            // The ended upgrade has been applied: hidden, as the base hides the bars with no time event.
            gameObject.SetActive(false);
        }
    }

    public void configureForUpgrade(string buildingId) {
        _buildingId = buildingId;
        _nameLabel.text = BuildingManager.Instance.getLocalBuildingName(buildingId);
        Update();
    }

    public void OnBarPressed() {
        BaseBuilding.Instance.OnUpgradeBuildingPressed(_buildingId);
    }

    public void OnGemsPressed() {
        BaseBuilding.Instance.OnFinishBuildingPressed(_buildingId);
    }
}
