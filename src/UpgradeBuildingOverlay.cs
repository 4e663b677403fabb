using UnityEngine;
using System.Collections.Generic;

/*
 * /// UpgradeBuildingOverlay
 * 
 * Hanldes the display of the Overlay screen where the player can view the upgrade details for a particular
 * building type and can select whether they wish to proceed with the upgrade.
 * 
 * Handles the back button, so that it only opens the base builing screen in the base status view mode.
 * 
 * If this screen is accessed when an upgrade is not available 
 *	 (e.g. There is no next level, or the requirements for level are not met, or there is already an upgrade in process)
 * 
 *   then it changes the Upgrade button to a 'disabled' button state.
 */
public class UpgradeBuildingOverlay : ProjectScreenBase
{
	#region public data
	// The buidling button
	public BuildingButton _buildingButton;
	// The building image
	public UISprite _buildingImage;
	// The Start upgrade button widget (so that it can be tinted if enabled/disabled)
	public UIWidget _upgradeButtonwidget;
	// The Start upgrade button (for enabling disabling)
	public ThumbsButton _upgradeButton;
	// The building name title label
	public UILabel _titleLabel;
	// The shadow for the building staus title
	public UILabel _titleLabelShadow;
	// The back Button for disabling
	public UIButton _backButton;
	// The array of UpgradeUnlocks effects (an effect is an Icon and a name of the thing to be unlocked)
	public UpgradeUnlocks[] _upgradeEffects;
	// The widget that contains the upgrade effects.
	public UIWidget _upgradeEffectsBackground;

	// The text key for the title
	private const string TITLE_NODE = "BuildingUpgrade.Title";
	private const string TITLE_NODE_BUILD = "BuildingUpgrade.TitleBuild";
	private const string BUILDING_NAME_KEY = "[BUILDING_NAME]";
	/// <summary>
	/// Checked with ==, which compares string contents, so any building ID equal to "NotSet" would
	/// be treated as no building.
	/// </summary>
	private static string NOT_SET = "NotSet";
	/// <summary>
	/// The caller sets this before the screen is shown. OnBackPressed puts it back to NOT_SET, so
	/// showing the screen again without a new ID leaves the upgrade button disabled.
	/// </summary>
	public static string BUILDING_ID = NOT_SET;
	#endregion
	
	#region private data
	// The singleton instance of this class
	private static UpgradeBuildingOverlay _instance = null;
	// The BuildingData for the building we are upgrading
	private BuildingData _data = null;
	// True if we have enough currency for the upgrade
	private bool _canUpgrade = false;
	#endregion
	#region public interface

	/// The singleton instance for this object
	public static UpgradeBuildingOverlay Instance
	{
		get{return _instance;}
	}
	
	#endregion
	#region mono
	
	// keeps a reference to the current instance of this singleton object
	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		// Cleared so that Instance returns null once this object is destroyed.
		_instance = null;
	}
	
	#endregion
	#region project screen base
	
	// We run polling to update this screen if there is no upgrades available status changes.
	public override void PollUpdate ()
	{
		// Runs repeatedly while the screen is open, so the button can change state when an upgrade
		// elsewhere finishes or the requirements become met.
		checkUpgradeAvalible();
		
	}	
	
	/// Called when the screen is shown
	/// Sets the appropriate values using the current instance of the BuildingManager to
	///  to configure the screen to meet the level and resource condition for the next building upgrade.
	protected override void OnShowScreen ()
	{
		base.OnShowScreen ();

		// Disable the upgrade button and return if we do not have a building to process (e.g. after back button pressed)
		if(BUILDING_ID == NOT_SET)
		{
			// _canUpgrade is reset with the button, so setEnabledForAllButtons(true) cannot
			// re-enable it.
			_upgradeButton.setEnabled(false);
			_canUpgrade = false;
			return;
		}
		
		// Looked up on every show, replacing whatever _data held from an earlier building.
		_data = BuildingManager.Instance.getBuilding(BUILDING_ID);
		
		// Diable the upgrade button and return if the requested building ID is invalid
		if(_data == null)
		{
			_upgradeButton.setEnabled(false);
			_canUpgrade = false;
			return;
		}
		
		// Configure the screen to display the building, and the next buidling level effects
		_buildingButton.configureButton(BUILDING_ID);
		
		// setUpgradeEffects hides every effect slot before filling any. This way nothing left over
		// from a previously shown building stays visible.
		setUpgradeEffects();

		string newText = string.Empty;
		// Level 0 means the building is not built yet, so the build title is used instead of the
		// upgrade title.
		if(_data._buildingLevel == 0)
	    {
			newText = LocalisationFacade.Instance.GetString(TITLE_NODE_BUILD);	
		}
		else 
		{
			newText = LocalisationFacade.Instance.GetString(TITLE_NODE);
		}
		
		// A missing or empty localised title falls back to the bare building name. Otherwise every
		// BUILDING_NAME_KEY in the text is replaced with the name.
		if(string.IsNullOrEmpty(newText))
		{
			_titleLabel.text = _data._pLocalisedName;
		} else {
			_titleLabel.text = newText.Replace(BUILDING_NAME_KEY, _data._pLocalisedName);
		}
		// The shadow label is optional and always copies the final title text.
		if(_titleLabelShadow != null) _titleLabelShadow.text = _titleLabel.text;
		
		// This poll function is used as an event handler to repeatedly check the
		//  game state for changes.  This allows the overlay to change status if the
		//  screen is running and an upgrade is not availible.

		checkUpgradeAvalible();
		
	}
	#endregion
	#region event handlers	
	
	/// The upgrade button was pressed
	public void OnUpgradePressed()
	{
		// _data is null when the screen was shown without a valid ID, or after OnBackPressed.
		if(_data == null)
		{
			PersonalLogs.BobLog("Unable to find building [" + BUILDING_ID + "]");
			return;
		}
		
		// For some reason the upgrade does not have enough money - show the NotEnoughResources screen
		if(!_data._pCanPlayerAffordUpgrade)
		{
			// Affordability is checked before any currency is subtracted. An unaffordable upgrade
			// therefore leaves all currencies untouched.
			NotEnoughResourcesOverlay.BUILDING_ID = _data._name;
			navigate("NotEnoughResources");
			return;
		}
		
		// Get the properties of the next building level, and detract as necessary
		BuildingData.BuildingLevel nextLevel = _data.getNextLevel();
		

		// Subtractions run in the order denarii, wood, food. Evaluation stops at the first one
		// that returns false.
		if(
				!GameDefines.GlobalDefines.Denarii.SubtractFromCurrency(nextLevel._levelCost._denariiCost) ||
				!GameDefines.GlobalDefines.Wood.SubtractFromCurrency(nextLevel._levelCost._woodCost) ||
				!GameDefines.GlobalDefines.Food.SubtractFromCurrency(nextLevel._levelCost._foodCost)
		    )
		{
			PersonalLogs.BobLog("Player unable to afford upgrade.");
			return;
		}
		
		// The overlapping resources overlay will be visible over this overlay, so it needs to be
		//  forced to display the new values.
		ResourcesOverlay.Instance.RefreshCurrencies();
		
		var param = new Dictionary<string, string>();
		// Logs the level being reached. For example, a level 2 building logs "Level" = "3".
		param.Add("Level", (_data._buildingLevel + 1).ToString());
		Facades<TrackingFacade>.Instance.LogParameterMetric("Building: " + _data._name, param);
		
		// Start the building upgrade, refresh the base visuals and return to the base building screen
		BuildingManager.Instance.StartUpgrade(_data);
		// Refreshed after StartUpgrade so the base visuals reflect the started upgrade.
		BaseBuilding.Instance.refreshVisuals();
		// Clears BUILDING_ID and _data, so a second press cannot start the same upgrade again.
		OnBackPressed();
	}
	
	/// The back button was pressed, return to the base builidng overlay screen in base status mode.
	public override void OnBackPressed ()
	{
		BUILDING_ID = NOT_SET;
		_data = null;
		SoundGUIBack ();
		
		navigate("BaseBuilding");
	}
	#endregion
	#region public methods
	
	/// Enables and disables the buttons appropriately, according to the isEnabled parameter
	/// Also sets the upgrade button to display appropriately based on whether or not there is an upgrade available in the menu
	public void setEnabledForAllButtons(bool isEnabled)
	{
		// The upgrade button needs both the caller's permission and current availability. The back
		// button follows isEnabled alone.
		_upgradeButton.setEnabled(isEnabled && _canUpgrade);
		_backButton.isEnabled = isEnabled;
	}	
	#endregion
	#region helper methods
	
	// Checks to see if an upgrade is avalible, and updates the button enabled appropriately
	private void checkUpgradeAvalible()
	{
		// Nothing to check before a building is loaded or after back was pressed.
		if(_upgradeButton == null || _data == null) return;
		
		// Only one upgrade may run at a time: any upgrade in progress, on any building, blocks
		// this one. Affordability is not part of this check; OnUpgradePressed handles it.
		bool doEnable = BuildingManager.Instance.getNameOfBuildingUpgradeInProgress() == null && _data._pHaveBuildingRequirementsForNextLevelBeenMet;
		
		// The button is only touched when its state differs, since this runs on every poll.
		// _canUpgrade is only updated here, together with the button.
		if(doEnable != _upgradeButton._pIsEnabled)
		{
			_upgradeButton.setEnabled(doEnable);		
			_canUpgrade = doEnable;
		}
	}
	
	/*
	  Configures the upgradeEffectsArray to display the building upgrades that the
	  next level will effect.
	  
	  The text effects can be changed at the localisation table.
	  Note that the localisation file should match the building PLY file for consistency
	  
	  e.g. Next Level:  1
	  
	  Building [Town Hall]   Level   [0] -- change to --> [ 1 ]
	  
	  upgradeEffects[0].icon = Officers House Icon  upgradeEffects[0].text = Officers House
	 */
	private void setUpgradeEffects()
	{

		if(_data == null) return;
		
		BuildingData.BuildingLevel currentLevel = _data.getLevel();
		BuildingData.BuildingLevel nextLevel = _data.getNextLevel();
		
		// Set all effects to default non visible state
		for(int i = 0; i < _upgradeEffects.Length; ++i)
		{
			// Every slot is hidden first. Only the cases below configure slots again, and a
			// building name with no case shows nothing.
			_upgradeEffects[i].gameObject.SetActive(false);
		}	
		
		// No next level (this is the highest upgrade available
		if(nextLevel == null)
		{
			// At the highest level no effects are shown. This return also keeps the nextLevel
			// reads below from running on null.
			return;
		}		
		
		// Switch the current building and upgrade level
		switch(_data._name)
		{

			// HQ has four performance boost upgrades on levels 1-4.  Configure according to those PLY levels.
		case "TownHall":
			// Cases are keyed on the current level and show what the next level unlocks. TownHall
			// levels without a case show no effect.
			switch(_data._buildingLevel)
			{
			case 1:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._officersHouseBuildingIcon,
					BuildingManager.Instance.getLocalBuildingName("OfficersHouse"));
				break;	
			case 2:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._woodBuildingIcon,
					BuildingManager.Instance.getLocalBuildingName("Wood"));
				break;		
			case 3:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._warehouseBuildingIcon,
					BuildingManager.Instance.getLocalBuildingName("Warehouse"));
				break;	
			case 4:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._unitEnhancerBuildingIcon,
					BuildingManager.Instance.getLocalBuildingName("UnitEnhancer"));
				break;	
			}
			break;	
			
			// Barracks unlcoks units and increases the range of troops the game selects from when attackign.
		case "Barracks":	
			switch(_data._buildingLevel)
			{
			// Level 0 fills two slots, so _upgradeEffects needs at least two entries.
			case 0:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._legionaryTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("LEGIONARY"));
				_upgradeEffects[1].setUpgradeIconAndText(
					IconManager.Instance._veliteTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("VELITES"));
				break;			
			case 1:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._auxiliaryTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("AUXILIARY"));
				break;			
			case 2:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._burningPigsTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("BURNING_PIGS"));
				break;		
			case 3:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._pilumThrowerTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("PILUM_THROWER"));
				break;		
			case 4:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._praetorianTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("PRAETORIAN"));
				break;			
			}
			break;	
			
			// The officers house increases the CATO power by accelerating it's readiness to fire
		case "OfficersHouse":
			switch(_data._buildingLevel)
			{
			case 0:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._catoSpecialAbility_1,
						LocalisationFacade.Instance.GetString("BuildingUpgrade.CatoSpecial1"));
				break;			
			case 1:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._macroSpecialAbility_2,
						LocalisationFacade.Instance.GetString("BuildingUpgrade.MacroSpecial2"));
				break;			
			case 2:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._catoSpecialAbility_2,
						LocalisationFacade.Instance.GetString("BuildingUpgrade.CatoSpecial2"));
				break;			
			case 3:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._macroSpecialAbility_3,
						LocalisationFacade.Instance.GetString("BuildingUpgrade.MacroSpecial3"));
				break;			
			case 4:
				_upgradeEffects[0].setUpgradeIconAndText(
					IconManager.Instance._catoSpecialAbility_3,
						LocalisationFacade.Instance.GetString("BuildingUpgrade.CatoSpecial3"));
				break;			
			}
			break;	
			
			// The unit enhager unlocks artillery and increases the range of artillery unit we may choose from.
		case "UnitEnhancer":
			// Slot 0 shows the artillery cap. Slot 1 names the troop whose first building
			// requirement equals the next level. If both troops match that level, only the
			// ballista is shown.
			setUpTroopCap(TroopData.eTroopDisplayStatus.ARTILLERY);
			TroopData ballista = TroopManager.Instance.getTroop("BALLISTA");
			TroopData onager = TroopManager.Instance.getTroop("ONAGER");
			
			if(ballista != null && ballista._buildingRequirements[0]._buildingLevelNeeded == _data._buildingLevel + 1)
			{
				_upgradeEffects[1].setUpgradeIconAndText(
					IconManager.Instance._ballistaTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("BALLISTA"));
				
			} else if(onager != null && onager._buildingRequirements[0]._buildingLevelNeeded == _data._buildingLevel + 1)
			{
				_upgradeEffects[1].setUpgradeIconAndText(
					IconManager.Instance._onagerTroopIcon,
						TroopManager.Instance.getLocalisedTroopName("ONAGER"));
			}

			break;		
			
		// Upgrading the warehouse increases the maximum ammount of denarii we may hold.
		case "Warehouse":
			// Shows the current and next level storage values side by side.
			_upgradeEffects[0].setComparisonIconAndText(
				currentLevel._storageCap._denariiStorage,
				nextLevel._storageCap._denariiStorage,
				IconManager.Instance._warehouseBuildingIcon,
					LocalisationFacade.Instance.GetString("BuildingUpgrade.MaxStorage"));
			break;		
			
			// Upgrading the RallyPoint increaes the number of each troop type we may keep in reserve
		case "RallyPoint":
			setUpTroopCap(TroopData.eTroopDisplayStatus.STANDARD);
			break;	
		
			// Upgrading the denarii production increases it's rate of denarii generation
		case "Denarii":
			_upgradeEffects[0].setComparisonIconAndText(
				currentLevel._resourceGeneration._denariiPerMin,
				nextLevel._resourceGeneration._denariiPerMin,
				IconManager.Instance._denariiIcon,
				LocalisationFacade.Instance.GetString("BuildingUpgrade.DenariiProduction"));
			break;	
			
			// Upgrading the Food production building increases it's production rate of food
		case "Food":
			_upgradeEffects[0].setComparisonIconAndText(
				currentLevel._resourceGeneration._foodPerMin,
				nextLevel._resourceGeneration._foodPerMin,
				IconManager.Instance._foodIcon,
				LocalisationFacade.Instance.GetString("BuildingUpgrade.FoodProduction"));
			break;	
			
			// Upgrading the Wood Production building increases it's production rate of wood
		case "Wood":
			_upgradeEffects[0].setComparisonIconAndText(
				currentLevel._resourceGeneration._woodPerMin,
				nextLevel._resourceGeneration._woodPerMin,
				IconManager.Instance._woodIcon,
				LocalisationFacade.Instance.GetString("BuildingUpgrade.WoodProduction"));
			break;		
		}
	}

	// Helper method to configure the troop caps
	private void setUpTroopCap(TroopData.eTroopDisplayStatus troopType)
	{
		// find the troopCaps data
		TroopManager.TroopCapacity troopCap = null;
		
		// Takes the first cap entry of the requested type. A matching entry must exist, because
		// troopCap is used below without a null check.
		for(int i = 0; i < TroopManager.Instance._troopCaps.Length; ++i)
		{
			if(TroopManager.Instance._troopCaps[i]._troopType != troopType) continue;
			troopCap = TroopManager.Instance._troopCaps[i];
			break;
		}
		
		// Work out the current cap
		int currentCap = 0;	
		// The last qualifying entry in array order wins, so levels are expected in ascending order
		// of requirement. Example: requirements 0, 2, 4 with caps 5, 10, 15 and building level 3
		// give currentCap 10 and nextCap 15. Stays 0 if no entry qualifies.
		for(int i = 0; i < troopCap._levels.Length; ++i)
		{
			if(troopCap._levels[i]._requirements[0]._buildingLevelNeeded > _data._buildingLevel) continue;
			currentCap = troopCap._levels[i]._capacity;	
		}	
		
		// Work out the next level cap
		int nextCap = 0;
		for(int i = 0; i < troopCap._levels.Length; ++i)
		{
			if(troopCap._levels[i]._requirements[0]._buildingLevelNeeded > _data._buildingLevel + 1) continue;
			nextCap = troopCap._levels[i]._capacity;	
		}		
		string localisedTitle = troopType == TroopData.eTroopDisplayStatus.STANDARD ?
			LocalisationFacade.Instance.GetString("BuildingUpgrade.MaxTroops")
				:
			LocalisationFacade.Instance.GetString("BuildingUpgrade.MaxArtillery");
		
		
		
		
		_upgradeEffects[0].setComparisonIconAndText(
			currentCap,
			nextCap,
			troopType == TroopData.eTroopDisplayStatus.STANDARD ? IconManager.Instance._numTroopsIcon : IconManager.Instance._numArtilleryIcon ,
			localisedTitle);
		
	}
	
	#endregion
}
