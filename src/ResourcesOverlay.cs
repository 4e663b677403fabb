using GameDefines;
using UnityEngine;

/// <summary>
/// The HUD's currency totals: collects a building's produce into the currencies and shows the
/// totals, again on each location change; flashes the gems total when gems arrive.
/// </summary>
public class ResourcesOverlay : MonoBehaviour {
    private const float FLASH_TIME = 0.5f;

    private static ResourcesOverlay _instance;

    public static ResourcesOverlay Instance { get { return _instance; } }

    public UILabel _gemsLabel;
    public UILabel _denariiLabel;
    public UILabel _foodLabel;
    public UILabel _woodLabel;
    public GameObject _gemsFlash;
    public GameObject _denariiFlash;
    public GameObject _foodFlash;
    public GameObject _woodFlash;

    private float _gemsFlashTime;

    void Awake() {
        _instance = this;
        ScreenFacade._onLocationChangeComplete += RefreshCurrencies;
    }

    void OnDestroy() {
        _instance = null;
        ScreenFacade._onLocationChangeComplete -= RefreshCurrencies;
    }

    void Update() {
        if (_gemsFlashTime > 0f) {
            _gemsFlashTime -= RealTime.deltaTime;
            _gemsFlash.SetActive(_gemsFlashTime > 0f);
        }
    }

    /// <summary>Moves what the building has made into the currencies; with null, only shows the totals again.</summary>
    public void collectResourcesFrom(BuildingData building) {
        if (building != null) {
            GlobalDefines.Denarii.AddToCurrency(building._pUncollectedDenarii);
            GlobalDefines.Food.AddToCurrency(building._pUncollectedFood);
            GlobalDefines.Wood.AddToCurrency(building._pUncollectedWood);
            building.markCollected();
            BuildingManager.Instance.UpdateVisuals();
        }
        RefreshCurrencies();
    }

    public void FlashGems() {
        _gemsFlash.SetActive(true);
        _gemsFlashTime = FLASH_TIME;
    }

    public void RefreshCurrencies() {
        _gemsLabel.text = GlobalDefines.Gems._displayValue.ToString();
        _denariiLabel.text = GlobalDefines.Denarii._displayValue.ToString();
        _foodLabel.text = GlobalDefines.Food._displayValue.ToString();
        _woodLabel.text = GlobalDefines.Wood._displayValue.ToString();
    }
}
