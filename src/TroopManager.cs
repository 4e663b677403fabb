using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's troops, read from Resources/Troops, and their capacities from Resources/TroopCaps:
/// a capacity level applies once its building requirements are met.
/// </summary>
public class TroopManager : MonoBehaviour {
    private const string TROOPS_FILE = "Troops";
    private const string TROOP_CAPS_FILE = "TroopCaps";
    private const string TROOP_NAME_PATH = "Troop.";

    public class CapacityLevel {
        public BuildingRequirement[] _requirements;
        public int _capacity;
    }

    /// <summary>Capacity levels of a display status, in rising order.</summary>
    public class TroopCapacity {
        public TroopData.eTroopDisplayStatus _troopType;
        public CapacityLevel[] _levels;
    }

    private static TroopManager _instance;

    public static TroopManager Instance { get { return _instance; } }

    public TroopCapacity[] _troopCaps;

    private TroopData[] _troops;

    void Awake() {
        _instance = this;
        JsonMapper.RegisterImporter<string, TroopData.eTroopDisplayStatus>(status => (TroopData.eTroopDisplayStatus)Enum.Parse(typeof(TroopData.eTroopDisplayStatus), status));
        _troops = JsonMapper.ToObject<TroopData[]>(Resources.Load<TextAsset>(TROOPS_FILE).text);
        _troopCaps = JsonMapper.ToObject<TroopCapacity[]>(Resources.Load<TextAsset>(TROOP_CAPS_FILE).text);
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>The capacity of the last level whose requirements are met, or 0.</summary>
    public int getTroopCapacityByType(TroopData.eTroopDisplayStatus troopType) {
        int capacity = 0;
        foreach (TroopCapacity troopCap in _troopCaps) {
            if (troopCap._troopType != troopType) {
                continue;
            }
            foreach (CapacityLevel level in troopCap._levels) {
                if (Array.TrueForAll(level._requirements, requirement => requirement._pIsMet)) {
                    capacity = level._capacity;
                }
            }
        }
        return capacity;
    }

    public int getNumTroopsByType(TroopData.eTroopDisplayStatus troopType) {
        int count = 0;
        foreach (TroopData troop in _troops) {
            if (troop._displayStatus == troopType) {
                count += troop._count;
            }
        }
        return count;
    }

    public void InstantlyAddTroop(string troopId, int count) {
        getTroop(troopId)._count += count;
    }

    /// <summary>The troop, or null if there is none of that id.</summary>
    public TroopData getTroop(string troopId) {
        return Array.Find(_troops, troop => troop._name == troopId);
    }

    public string getLocalisedTroopName(string troopId) {
        return LocalisationFacade.Instance.GetString(TROOP_NAME_PATH + troopId);
    }
}
