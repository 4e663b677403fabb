/*
 * RefreshBar reads TroopManager's singleton, so that object must have woken first, and writes each
 * label as "held/capacity"; it runs once in Start and later only when called again, as through
 * Instance.
 */
using UnityEngine;

/// <summary>
/// The HUD's troop stock: troops held against capacity, standard (with premium) and artillery.
/// </summary>
public class TroopStockOverlayFort : MonoBehaviour {
    private static TroopStockOverlayFort _instance;

    public static TroopStockOverlayFort Instance { get { return _instance; } }

    public UILabel _standardLabel;
    public UILabel _artilleryLabel;

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    void Start() {
        RefreshBar();
    }

    public void RefreshBar() {
        TroopManager troops = TroopManager.Instance;
        // Premium troops share the standard capacity: 6 standard and 3 premium under a cap of 10
        // read 9/10.
        int standard = troops.getNumTroopsByType(TroopData.eTroopDisplayStatus.STANDARD) + troops.getNumTroopsByType(TroopData.eTroopDisplayStatus.PREMIUM);
        _standardLabel.text = standard + "/" + troops.getTroopCapacityByType(TroopData.eTroopDisplayStatus.STANDARD);
        _artilleryLabel.text = troops.getNumTroopsByType(TroopData.eTroopDisplayStatus.ARTILLERY) + "/" + troops.getTroopCapacityByType(TroopData.eTroopDisplayStatus.ARTILLERY);
    }
}
