/// <summary>
/// One troop type, from Resources/Troops: how it counts against capacity, its combat stats, the
/// building levels it needs and how many the player has.
/// </summary>
public class TroopData {
    public enum eTroopDisplayStatus {
        STANDARD,
        PREMIUM,
        ARTILLERY,
    }

    public class CombatStats {
        public int _attack;
        public int _hitPoints;
    }

    public string _name;
    public eTroopDisplayStatus _displayStatus;
    public CombatStats _combatStats;
    public BuildingRequirement[] _buildingRequirements;
    public int _count;
}
