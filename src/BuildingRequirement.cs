/// <summary>
/// A level that a building must have reached, for a building level, a troop or a troop capacity.
/// </summary>
public class BuildingRequirement {
    public string _buildingId;
    public int _buildingLevelNeeded;

    public bool _pIsMet {
        get { return BuildingManager.Instance.getBuilding(_buildingId)._buildingLevel >= _buildingLevelNeeded; }
    }
}
