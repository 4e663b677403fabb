using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the battle (outside this code) leaves for the results screen: units lost per troop id and
/// the enemy fought.
/// </summary>
public class BattleGameplayController : MonoBehaviour {
    private static BattleGameplayController _instance;

    public static BattleGameplayController _pInstance { get { return _instance; } }

    public string enemyType;

    private Dictionary<string, int> _unitsLost = new Dictionary<string, int>();

    public Dictionary<string, int> _pUnitsLost { get { return _unitsLost; } }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }
}
