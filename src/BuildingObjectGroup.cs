using UnityEngine;

/// <summary>
/// The scene objects of one building: its resource icon and its bounds.
/// </summary>
public class BuildingObjectGroup {
    public string _buildingId;
    public GameObject _resourceIconObject;
    public Bounds _objectBounds;
}
