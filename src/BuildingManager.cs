using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The base's buildings, read from Resources/Buildings, and their upgrades: one at a time, each a
/// TimeManager event. An ended upgrade raises the building's level and stays unhandled until the
/// construction-complete screen handles it.
/// </summary>
public class BuildingManager : MonoBehaviour {
    private const string BUILDINGS_FILE = "Buildings";
    private const string BUILDING_NAME_PATH = "Building.";

    private static BuildingManager _instance;

    public static BuildingManager Instance { get { return _instance; } }

    private BuildingData[] _buildings;
    private List<string> _unhandledTimeEvents = new List<string>();

    public bool _pHasUnhandledTimeEvents { get { return _unhandledTimeEvents.Count > 0; } }

    void Awake() {
        _instance = this;
        _buildings = JsonMapper.ToObject<BuildingData[]>(Resources.Load<TextAsset>(BUILDINGS_FILE).text);
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>The building, or null if there is none of that name.</summary>
    public BuildingData getBuilding(string buildingName) {
        return Array.Find(_buildings, building => building._name == buildingName);
    }

    public string[] getAllBuildingNames() {
        return Array.ConvertAll(_buildings, building => building._name);
    }

    /// <summary>The building being upgraded, or null.</summary>
    public string getNameOfBuildingUpgradeInProgress() {
        BuildingData upgrading = Array.Find(_buildings, building => building._pIsUpgrading);
        return upgrading == null ? null : upgrading._name;
    }

    /// <summary>Starts the building's upgrade to its next level unless another upgrade is running.</summary>
    public void StartUpgrade(BuildingData building) {
        if (getNameOfBuildingUpgradeInProgress() != null || building._pIsMaxLevel) {
            return;
        }
        TimeManager.Instance.AddTimeEvent(building._name, building.getNextLevel()._upgradeTime);
    }

    public void cleanTimeEventList() {
        foreach (string buildingName in TimeManager.Instance.removeEndedTimeEvents()) {
            getBuilding(buildingName)._buildingLevel++;
            _unhandledTimeEvents.Add(buildingName);
        }
    }

    /// <summary>The construction-complete screen's OK: the ended upgrades are handled.</summary>
    public void handleTimeEvents() {
        _unhandledTimeEvents.Clear();
    }

    /// <summary>Shows each building's resource icon while it has something to collect.</summary>
    public void UpdateVisuals() {
        foreach (BuildingData building in _buildings) {
            BuildingObjectGroup group = BuildingGameObjects.Instance.getGameObjects(building._name);
            if (group != null && group._resourceIconObject != null) {
                group._resourceIconObject.SetActive(building._pHasUncollectedResources);
            }
        }
    }

    public string getLocalBuildingName(string buildingName) {
        return LocalisationFacade.Instance.GetString(BUILDING_NAME_PATH + buildingName);
    }
}
