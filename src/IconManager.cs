/*
 * Gives other code one place to read the sprite names of building, troop, special-ability,
 * currency and capacity icons, as editable defaults on a component reached through a static
 * Instance that is set on wake and cleared on destroy.
 */
using UnityEngine;

/// <summary>
/// Sprite names of the icons shown beside upgrade effects.
/// </summary>
public class IconManager : MonoBehaviour {
    private static IconManager _instance;

    /// <summary>
    /// Null until Awake runs and again after OnDestroy, so callers at those times get no manager.
    /// </summary>
    public static IconManager Instance { get { return _instance; } }

    public string _officersHouseBuildingIcon = "iconOfficersHouse";
    public string _woodBuildingIcon = "iconWood";
    public string _warehouseBuildingIcon = "iconWarehouse";
    public string _unitEnhancerBuildingIcon = "iconUnitEnhancer";
    public string _legionaryTroopIcon = "iconLegionary";
    public string _veliteTroopIcon = "iconVelites";
    public string _auxiliaryTroopIcon = "iconAuxiliary";
    public string _burningPigsTroopIcon = "iconBurningPigs";
    public string _pilumThrowerTroopIcon = "iconPilumThrower";
    public string _praetorianTroopIcon = "iconPraetorian";
    public string _ballistaTroopIcon = "iconBallista";
    public string _onagerTroopIcon = "iconOnager";
    public string _catoSpecialAbility_1 = "iconCatoSpecial1";
    public string _catoSpecialAbility_2 = "iconCatoSpecial2";
    public string _catoSpecialAbility_3 = "iconCatoSpecial3";
    public string _macroSpecialAbility_2 = "iconMacroSpecial2";
    public string _macroSpecialAbility_3 = "iconMacroSpecial3";
    public string _denariiIcon = "iconDenarii";
    public string _foodIcon = "iconFood";
    /// <summary>
    /// Same default as _woodBuildingIcon, but the two fields can still be set apart on each
    /// instance.
    /// </summary>
    public string _woodIcon = "iconWood";
    public string _numTroopsIcon = "iconNumTroops";
    public string _numArtilleryIcon = "iconNumArtillery";

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }
}
