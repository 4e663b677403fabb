using GameDefines;
using UnityEngine;

/// <summary>
/// One building of the base, from Resources/Buildings: its level (0 is not built yet) and, per
/// level, the cost to reach it, upgrade time, denarii storage, production and requirements.
/// Production buildings make their resources per minute since the last collection.
/// </summary>
public class BuildingData {
    private const string WAREHOUSE = "Warehouse";

    public class LevelCost {
        public int _denariiCost;
        public int _woodCost;
        public int _foodCost;
    }

    public class StorageCap {
        public int _denariiStorage;
    }

    public class ResourceGeneration {
        public int _denariiPerMin;
        public int _foodPerMin;
        public int _woodPerMin;
    }

    // A level that the data leaves without costs, production or requirements has none.
    public class BuildingLevel {
        public LevelCost _levelCost = new LevelCost();
        public int _upgradeTime;
        public StorageCap _storageCap;
        public ResourceGeneration _resourceGeneration = new ResourceGeneration();
        public BuildingRequirement[] _requirements = new BuildingRequirement[0];
    }

    public string _name;
    public int _buildingLevel;
    public BuildingLevel[] _levels;

    private float _lastCollectionTime;

    public int _pUncollectedDenarii { get { return producedSinceCollection(getLevel()._resourceGeneration._denariiPerMin); } }
    public int _pUncollectedFood { get { return producedSinceCollection(getLevel()._resourceGeneration._foodPerMin); } }
    public int _pUncollectedWood { get { return producedSinceCollection(getLevel()._resourceGeneration._woodPerMin); } }

    public bool _pHasUncollectedResources {
        get { return _pUncollectedDenarii + _pUncollectedFood + _pUncollectedWood > 0; }
    }

    /// <summary>False when collecting would take the player's denarii past the Warehouse's storage.</summary>
    public bool _pCanCollectedResources {
        get {
            int storage = BuildingManager.Instance.getBuilding(WAREHOUSE).getLevel()._storageCap._denariiStorage;
            return GlobalDefines.Denarii._displayValue + _pUncollectedDenarii <= storage;
        }
    }

    public bool _pIsMaxLevel { get { return getNextLevel() == null; } }

    // An upgrade whose time is up is over, though the building's level rises only once it is applied.
    public bool _pIsUpgrading { get { return TimeManager.Instance.HasTimeEvent(_name) && TimeManager.Instance.getTimeRemaining(_name) > 0f; } }

    public bool _pHaveBuildingRequirementsForNextLevelBeenMet {
        get {
            BuildingLevel next = getNextLevel();
            return next != null && System.Array.TrueForAll(next._requirements, requirement => requirement._pIsMet);
        }
    }

    public bool _pCanPlayerAffordUpgrade {
        get {
            BuildingLevel next = getNextLevel();
            return next != null && GlobalDefines.Denarii._displayValue >= next._levelCost._denariiCost &&
                GlobalDefines.Wood._displayValue >= next._levelCost._woodCost &&
                GlobalDefines.Food._displayValue >= next._levelCost._foodCost;
        }
    }

    public string _pLocalisedName { get { return BuildingManager.Instance.getLocalBuildingName(_name); } }

    public BuildingLevel getLevel() {
        return _levels[_buildingLevel];
    }

    /// <summary>The level an upgrade would reach, or null at the highest level.</summary>
    public BuildingLevel getNextLevel() {
        return _buildingLevel + 1 < _levels.Length ? _levels[_buildingLevel + 1] : null;
    }

    public void markCollected() {
        _lastCollectionTime = Time.realtimeSinceStartup;
    }

    private int producedSinceCollection(int perMinute) {
        return Mathf.FloorToInt((Time.realtimeSinceStartup - _lastCollectionTime) / 60f * perMinute);
    }
}
