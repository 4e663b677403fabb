/*
 * Once configureButton runs, the sprite shows the building id and the label shows
 * BuildingManager's localised name for it.
 */
using UnityEngine;

/// <summary>
/// A building's picture and name.
/// </summary>
public class BuildingButton : MonoBehaviour {
    public UISprite _buildingSprite;
    public UILabel _nameLabel;

    public void configureButton(string buildingId) {
        _buildingSprite.spriteName = buildingId;
        _nameLabel.text = BuildingManager.Instance.getLocalBuildingName(buildingId);
    }
}
