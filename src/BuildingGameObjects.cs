using System;
using UnityEngine;

/// <summary>
/// The base scene's building camera, the layers its taps hit, and each building's objects.
/// </summary>
public class BuildingGameObjects : MonoBehaviour {
    private static BuildingGameObjects _instance;

    public static BuildingGameObjects Instance { get { return _instance; } }

    public Camera _buildingCam;
    public int _buildingRaycastMask;
    public BuildingObjectGroup[] _buildingGroups;

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>The building's objects, or null.</summary>
    public BuildingObjectGroup getGameObjects(string buildingId) {
        return Array.Find(_buildingGroups, group => group._buildingId == buildingId);
    }
}
