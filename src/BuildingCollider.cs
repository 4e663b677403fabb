using UnityEngine;

/// <summary>
/// Marks a collider as the building a tap on it selects.
/// </summary>
public class BuildingCollider : MonoBehaviour {
    public string _buildingId;
}
