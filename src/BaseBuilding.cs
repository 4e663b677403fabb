/*
 * Drives the main base screen: it turns taps on 3D buildings into actions, keeps HUD buttons in
 * step with tutorial, overlay, login and online state, and routes button presses to other screens
 * through navigate. Update runs the tap detection and special-button refresh every frame, while
 * PollUpdate handles the train button and the scroll-button blink. A touch is tracked across
 * frames: the building under the finger is remembered in _lastRayHit and acted on only when the
 * finger lifts without moving far. The static Instance is set in Awake and cleared in OnDestroy,
 * and the location-change handler is subscribed and unsubscribed at the same points.
 */
using FrontEndFlow;
using LitJson;
using UnityEngine;

public class BaseBuilding : ProjectScreenBase {
    private const string BASE_BUILDING_LOCATION = "FrontEndFlow.BaseBuilding";
    private const string INVITE_MESSAGE_NODE = "Share.InviteMessage";
    /// <summary>
    /// Sentinel for _lastRayHit meaning no building is under the current touch, so a release acts
    /// on nothing.
    /// </summary>
    private const string NO_HIT = "NoHit";
    /// <summary>
    /// Seconds that tap detection stays off after suspendRaycast is called.
    /// </summary>
    private const float RAYCAST_SUSPEND_TIME = 0.5f;
    /// <summary>
    /// Seconds between repeated sheen plays on the battle button while troop slots are full.
    /// </summary>
    private const float DELAY_BETWEEN_BATTLE_SHEENS = 3f;

    //
    // Singleton
	//

    private static BaseBuilding _instance;

	public static BaseBuilding Instance { get { return _instance; } }
	

	//
	// References
	//
	
	public Camera _baseBuildingUICam;
    public UpgradeBar[] _upgradeBars;
    public GameObject[] _cheatObjects;
    public UILabel _versionLabel;
    public UIButton _scrollsButton;
	public UIButton _leaderboardButton;
    public UIButton _facebookButton;
    public UIButton _googlePlayServicesSignInButton;
    public UIButton _googlePlayServicesAchievementsButton;
    public UIButton _googlePlayServicesLeaderboardsButton;
    public UIButton _gameCenterServicesAchievementsButton;
    public UIButton _gemsButton;
    public UIButton _trainButton;
    public UIButton _buildButton;
    public UIButton _battleButton;
    public UIWidget _trainButtonWidget;
    public UIWidget _buildButtonWidget;
    public UISheen _battleSwordsSheen;
    public UISheen _battleButtonSheen;
    public GameObject _coinCollectFX;
    public GameObject _foodCollectFX;
    public GameObject _woodCollectFX;

    //
    // Variables
    //

    private float _raycastSuspendTimer = 0f;
    private bool _wasRaycasting;
    private Vector2 _interactionStartPos;
    private Vector2 _interactionLastPos;
    private bool wasDown;
    private float _trainButtonYPos = -1f;
    private string _lastRayHit = NO_HIT;

    /// <summary>
    /// Tap tolerance in pixels, a twentieth of the screen width; for example on a 1080-pixel-wide
    /// screen a finger that moves 54 pixels or more between press and release is treated as a drag,
    /// not a tap.
    /// </summary>
    private static float MOVE_THRESHOLD = Screen.width / 20f;

    //
	// MonoBehaviour Functions
	//
	
	void Awake() {
		_instance = this;
        // The event is static, so OnDestroy must remove this handler or the event would keep
        // calling a destroyed screen.
        ScreenFacade._onLocationChangeComplete += onLocationChange;

        _trainButtonYPos = _trainButtonWidget.transform.localPosition.y;
    }

    void OnDestroy() {
        _instance = null;
        ScreenFacade._onLocationChangeComplete -= onLocationChange;
    }

    protected override void Update() {
        base.Update();

        updateRaycast();

        refreshSpecialButtons();

        // Battle button sheen.
        int slots = TroopManager.Instance.getTroopCapacityByType(TroopData.eTroopDisplayStatus.STANDARD);
        int used = TroopManager.Instance.getNumTroopsByType(TroopData.eTroopDisplayStatus.STANDARD) + TroopManager.Instance.getNumTroopsByType(TroopData.eTroopDisplayStatus.PREMIUM);
        if (used == slots) {
            if (_sheenTime <= 0f) {
                _battleButtonSheen.Play();
                _battleSwordsSheen.Play();
                _sheenTime = DELAY_BETWEEN_BATTLE_SHEENS;
            } else {
                _sheenTime -= RealTime.deltaTime;
            }
        }


        // Holding 4 and 2 together in the editor or web player adds 1000 gems; wasDown limits this
        // to once per press until either key is released.
        if ((Application.isEditor || Application.isWebPlayer) && Input.GetKey(KeyCode.Alpha4) && Input.GetKey(KeyCode.Alpha2)) {
            if (wasDown)
                return;
            wasDown = true;
            GameDefines.GlobalDefines.Gems.AddToCurrency(1000);
            ResourcesOverlay.Instance.collectResourcesFrom(null);
            ResourcesOverlay.Instance.FlashGems();
            return;
        }

        wasDown = false;
    }

    public override void PollUpdate() {
        checkTrainButtonPosition();
        CheckScrollStatus();
    }


    //
    // Public Functions
    //

    public void suspendRaycast() {
        // Any touch in progress or starting within this window is dropped by updateRaycast rather
        // than treated as a tap.
        _raycastSuspendTimer = RAYCAST_SUSPEND_TIME;
    }

    protected override void OnShowScreen() {
        SoundManager.PlayConnection("BaseBuilding", false, 0);
        _versionLabel.gameObject.SetActive(false);

        base.OnShowScreen();
        // Records this screen as the start screen only when the flow is actually at the
        // base-building location, not when shown from elsewhere.
        if (Facades<FlowFacade>.Instance.CurrentLocation == BASE_BUILDING_LOCATION) {
            FlowFacade.SetFlowVariable("BaseBuildingStartScreen", "BaseBuilding");
        }

        refreshButtons();
        refreshSpecialButtons();
        refreshVisuals();

        // Starts database setup only once a user id is known and setup is neither done nor already
        // running, so repeated screen shows do not start it twice.
        if (Facades<FacebookFacade>.Instance._pIsLoggedIn && Facades<FacebookFacade>.Instance._pUserId != null && !DatabaseManager.Instance.IsReady && !DatabaseManager.Instance.IsInitialising) {
            DatabaseManager.Instance.Initialise();
        }
    }

    public void refreshSpecialButtons() {
        bool isOnline = ExternalMessageHandler.Instance._pIsOnline;
        bool isLoggedIn = Facades<FacebookFacade>.Instance._pIsLoggedIn;
        bool isTutorialing = TutorialDialog.DISABLE_ALL_BUTTONS;
        bool isScreenshowing = _pIsOverlayShowing;

        // Facebook needs no login to be enabled; the leaderboard also needs a login and a ready
        // database.
        bool enableFacebookMiniGamesUI = !isTutorialing && isOnline && !isScreenshowing;
        bool enableLeaderboard = !isTutorialing && isLoggedIn && DatabaseManager.Instance.IsReady && isOnline && !isScreenshowing;
        bool playServicesAvailable = !isTutorialing && Unibiller.Initialised && isOnline;

        // Facebook specifics.
        if (GameDefines.GlobalDefines.DO_ENABLE_FACEBOOK) {
            // Writes to a button only when the value differs, since this runs every frame from
            // Update.
            if (_facebookButton.isEnabled != enableFacebookMiniGamesUI) {
                _facebookButton.isEnabled = enableFacebookMiniGamesUI;
            }

            if (_leaderboardButton.isEnabled != enableLeaderboard) {
                _leaderboardButton.isEnabled = enableLeaderboard;
            }
        } else {
            _facebookButton.gameObject.SetActive(false);
            _leaderboardButton.gameObject.SetActive(false);
        }

        if (_gemsButton.isEnabled != playServicesAvailable) {
            _gemsButton.isEnabled = playServicesAvailable;
        }

        // Scroll button.
        bool isScrollShop = ScrollManager.Instance._pIsDisabled == false;
        bool isNotTutorialAndNotOverlayShowing = !isTutorialing && !isScreenshowing;

        if (!isScrollShop) {
            _scrollsButton.gameObject.SetActive(false);
        } else if (_scrollsButton.isEnabled != isNotTutorialAndNotOverlayShowing) {
            _scrollsButton.isEnabled = isNotTutorialAndNotOverlayShowing;
        }

        // GPS buttons.
        bool enableSpecials = !isTutorialing && !isScreenshowing;
        bool isSignedInGoogle = GameServicesFacade.Instance._pIsSignedIn;
        // The sign-in button shows only while signed out and the achievements and leaderboards
        // buttons only while signed in; the Game Center button is always hidden and disabled.
        setVisibilityOnButton(_googlePlayServicesSignInButton, !isSignedInGoogle, enableSpecials);
        setVisibilityOnButton(_googlePlayServicesAchievementsButton, isSignedInGoogle, enableSpecials);
        setVisibilityOnButton(_googlePlayServicesLeaderboardsButton, isSignedInGoogle, enableSpecials);
        setVisibilityOnButton(_gameCenterServicesAchievementsButton, false, false);
    }

    private void setVisibilityOnButton(UIButton uiBtn, bool isVisible, bool isEnabled) {
        // Buttons left unassigned are skipped, so this helper tolerates missing references.
        if (uiBtn == null) {
            return;
        }

        if (uiBtn.gameObject.activeInHierarchy != isVisible) {
            uiBtn.gameObject.SetActive(isVisible);
        }
        if (uiBtn.isEnabled != isEnabled) {
            uiBtn.isEnabled = isEnabled;
        }
    }

    public void refreshButtons() {
        bool isTutorialing = TutorialDialog.DISABLE_ALL_BUTTONS;
        bool isScreenshowing = ProjectScreenBase._pIsOverlayShowing;
        bool is_not_tutorialing = !isTutorialing;

        // During a tutorial all three main buttons are disabled; otherwise they are enabled only
        // while no overlay is showing.
        _trainButton.isEnabled = !isTutorialing;
        _buildButton.isEnabled = !isTutorialing;
        _battleButton.isEnabled = !isTutorialing;

        if (!isTutorialing) {
            _trainButton.isEnabled = !isScreenshowing;
            _buildButton.isEnabled = !isScreenshowing;
            _battleButton.isEnabled = !isScreenshowing;
        }

        // Upgrade-bar gem buttons depend on the tutorial state only, not on overlays.
        for (int i = 0; i < _upgradeBars.Length; i++) {
            if (_upgradeBars[i]._gemsButton.isEnabled != is_not_tutorialing) {
                _upgradeBars[i]._gemsButton.isEnabled = is_not_tutorialing;
            }
        }
    }

    public void refreshVisuals() {
        BuildingManager.Instance.UpdateVisuals();
        checkTrainButtonPosition();
        refreshUpgradeBars();

        // Every cheat object is turned off each time visuals refresh.
        for (int i = 0; i < _cheatObjects.Length; i++) {
            _cheatObjects[i].gameObject.SetActive(false);
        }

    }

    public void OnServicesSignInPressed() {
        GameServicesFacade.Instance.signIn();
    }

    public void OnServicesAchievementsPressed() {
        GameServicesFacade.Instance.showAchievementUI();
    }

    public void OnServicesLeaderboardPressed() {
        GameServicesFacade.Instance.showLeaderboardUI(string.Empty);
    }
	
	public void OnBuildPressed() {
		// While a building upgrade is in progress the build button opens the finish-building
		// overlay for it instead of the build menu.
		string buildingWithTimeEvent = BuildingManager.Instance.getNameOfBuildingUpgradeInProgress();
		
		if (!string.IsNullOrEmpty(buildingWithTimeEvent)) {
			OnFinishBuildingPressed(buildingWithTimeEvent);
		} else {
			navigate("Build");
            
		}
	}
	
	public void OnTrainPressed() {
        navigate("Train");
		
	}
	
	public void OnBattlePressed() {
        // Tells the battle flow to start at level select before navigating there.
        FlowFacade.SetFlowVariable("BattleStartScreen", new JsonData("LevelSelect"));
        navigate("Battle");
        SFXTriggerManager.Instance.Fire("HUDBattleFanfare");
        SoundGUIPress();
    }
    
	public void OnFacebookPressed() {
        if (Facades<FacebookFacade>.Instance == null) {
            return;
        }
        
		SoundGUIPress();
		
		// A logged-in player is sent to the external page; anyone else is sent to the Facebook
		// login screen.
		if (Facades<FacebookFacade>.Instance._pIsLoggedIn) {
			openTalneMexWebpage();
		} else {
			navigate("Facebook");
		}
	}

	public void OnStoryPressed() {
        navigate("StorySegments");
		SoundGUIPress();
	}
	
	public void OnLeaderboardPressed() {
		// Logged-out players go to the Facebook screen; logged-in players reach the leaderboard
		// only when the database is ready, and otherwise the press does nothing.
		if (!Facades<FacebookFacade>.Instance._pIsLoggedIn) {
			navigate("Facebook");
			SoundGUIPress();
		} else {
			if (DatabaseManager.Instance.IsReady) {
				navigate("Leaderboard");
				SoundGUIPress();
			}
		}
	}
	
	public void OnMoreGemsPressed() {
        navigate("MoreGems");
		SoundGUIPress();
	}
	
	public void OnCheatProgressPressed() {
		SoundGUIPress();
	}
	
	public void OnCheatResourcesPressed() {
		SoundGUIPress();
	}
	
	public void OnCheatBuildingsPressed() {
		SoundGUIPress();
	}
	
	public void OnCheatTroopsPressed() {
        TroopStockOverlayFort.Instance.RefreshBar();
		SoundGUIPress();
	}
		
	public void OnNextDayPressed() {
		SoundGUIPress();
	}
	
	public void OnResetEverythingPressed() {
	}
	
	public void OnFinishBuildingPressed(string buildingId) {
		// The overlay reads the building id from this static field, so it must be set before
		// navigating.
		FinishBuildingOverlay.BUILDING_ID = buildingId;
        navigate("FinishBuilding");
		SoundGUIPress();
	}
	
	public void OnUpgradeBuildingPressed(string buildingId) {
		
        UpgradeBuildingOverlay.BUILDING_ID = buildingId;
        navigate("UpgradeBuilding");
		
		SoundGUIPress();
	}
	
	public UpgradeBar getFirstActiveUpgradeBar() {
		// Returns the first bar that is assigned and active in the hierarchy, or null when none
		// is; refreshUpgradeBars fills bars from index 0, so this is the first bar showing an
		// upgrade.
		for (int i = 0; i < _upgradeBars.Length; i++) {
			if (_upgradeBars[i] == null || !_upgradeBars[i].gameObject.activeInHierarchy)
				continue;
			
			return _upgradeBars[i];
		}
		
		return null;
	}
	
	
	//
	// Private Functions
	//

	void openTalneMexWebpage() {
        // Opens the page in the Facebook app when its package is installed, otherwise in the
        // browser.
        if (checkPackageAppIsPresent("com.facebook.katana")) {
			Application.OpenURL("fb://page/100000000000000");
		} else {
			Application.OpenURL("https://www.facebook.com/officialauthorpage");
		}
	}

	/// <summary>
	/// Walks the installed-package list through Android's PackageManager via JNI and returns true
	/// on the first package name that matches; the AndroidJava classes work only on an Android
	/// device.
	/// </summary>
	bool checkPackageAppIsPresent(string package) {
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int packagecount = installedPackages.Call<int>("size");
		for (int i = 0; i < packagecount; i++) {
			AndroidJavaObject appinfo = installedPackages.Call<AndroidJavaObject>("get", i);
			string packagename = appinfo.Get<string>("packageName");
			if (packagename.CompareTo(package) == 0) {
				return true;
			}
		}

		return false;
	}

	void onLocationChange() {
        // Keeps the gems button shown exactly when no overlay is showing: it is toggled only when
        // its active state equals the overlay flag.
        if (_pIsOverlayShowing == _gemsButton.gameObject.activeInHierarchy) {
            _gemsButton.gameObject.SetActive(!_gemsButton.gameObject.activeInHierarchy);
        }
        refreshButtons();
        refreshSpecialButtons();
		
		// Time events are cleaned before the check so only real unhandled completions open the
		// construction-complete screen, and only after the tutorial and at the base-building
		// location.
		BuildingManager.Instance.cleanTimeEventList();
        if (TutorialManager.Instance._pIsTutorialCompleted && _pIsBaseBuildingLocation && BuildingManager.Instance._pHasUnhandledTimeEvents) {
			navigate("ConstructionComplete");
		}
	}

    private void checkTrainButtonPosition() {
        BuildingData data = BuildingManager.Instance.getBuilding("Barracks");
        // The train button is hidden only when the Barracks exists at level 0; if no Barracks data
        // is found it stays visible.
        if (data != null && data._buildingLevel == 0) {
            _trainButtonWidget.gameObject.SetActive(false);
        } else {
            _trainButtonWidget.gameObject.SetActive(true);
        }
    }
	
	private void updateRaycast() {
        // Touches over NGUI widgets, under an overlay or during a tutorial reset tracking, so
        // lifting the finger afterwards does not fire a tap.
        if (UICamera.hoveredObject != null || _pIsOverlayShowing || TutorialDialog.DISABLE_ALL_BUTTONS) {
            _wasRaycasting = false;
            _lastRayHit = NO_HIT;
            return;
        }

        // While suspended the timer counts down in real time and tracking stays reset.
        if (_raycastSuspendTimer > 0f) {
            _raycastSuspendTimer -= RealTime.deltaTime;
            _wasRaycasting = false;
            _lastRayHit = NO_HIT;
            return;
        }
		
		// A release fires userTouched only if a touch was tracked, the finger moved less than
		// MOVE_THRESHOLD from where it started, and a building was hit.
		if (Input.touchCount == 0) {
            if (_wasRaycasting && Vector2.Distance(_interactionStartPos, _interactionLastPos) < MOVE_THRESHOLD && _lastRayHit != NO_HIT) {
                userTouched(_lastRayHit);
            }

			_wasRaycasting = false;
            _lastRayHit = NO_HIT;
			return;
        } else {
            // The start position is captured on the first frame of a touch; the last position
            // updates every frame.
            if (!_wasRaycasting) {
                _interactionStartPos = getInteractionPosition();
            }

            _interactionLastPos = getInteractionPosition();
            _wasRaycasting = true;
        }
		
		RaycastHit hit;
		// The ray uses the first touch through the building camera, limited to 100 units and the
		// building raycast mask.
		Ray ray = BuildingGameObjects.Instance._buildingCam.ScreenPointToRay(Input.touches[0].position);

        // A miss leaves _lastRayHit unchanged, so a tap resolves to the last building the finger
        // was over.
        if (!Physics.Raycast(ray, out hit, 100f, BuildingGameObjects.Instance._buildingRaycastMask)) {
            return;
        }

        BuildingCollider collider = hit.collider.gameObject.GetComponent<BuildingCollider>();

        if (collider == null) {
            return;
        }
		
		BuildingData buildingData = BuildingManager.Instance.getBuilding(collider._buildingId);
		
		if (buildingData == null) {
			return;
		}
		
        // Stores the building's name, which userTouched later looks up again as the building id.
        _lastRayHit = buildingData._name;
	}

    private Vector2 getInteractionPosition() {
        return Input.touches == null || Input.touches.Length == 0 ? Vector2.zero : Input.touches[0].position;
    }
	
	private void userTouched(string buildingId) {
		Debug.Log("User touched building [" + buildingId + "]");
		
		BuildingData buildingData = BuildingManager.Instance.getBuilding(buildingId);
		
		if (buildingData == null) {
			return;
		}
		
		// Collecting takes priority; if resources cannot be collected and the warehouse is below
		// max level the storage-full screen opens instead, while a max-level warehouse lets the
		// tap fall through to the upgrade check.
		if (buildingData._pHasUncollectedResources) {
			if (buildingData._pCanCollectedResources) {
				collectResourcesFrom(buildingData);
                return;
			}
			
			BuildingData warehouse = BuildingManager.Instance.getBuilding("Warehouse");
			
			if (!warehouse._pIsMaxLevel) {
				navigate("StorageFull");
				return;
			}
		}
		
		// Cannot upgrade at all or already upgrading.
		if (!buildingData._pHaveBuildingRequirementsForNextLevelBeenMet || buildingData._pIsUpgrading) {
			return;
		}		
		
	
		// Reaches the upgrade overlay only when next-level requirements are met and no upgrade is
		// running.
		UpgradeBuildingOverlay.BUILDING_ID = buildingId;
		navigate("UpgradeBuilding");
	}
	
	private void collectResourcesFrom(BuildingData buildingToCollectFrom) {
		if (buildingToCollectFrom == null) {
			return;
		}
		
		// The overlay handles the resource transfer; the rest only plays the pickup effect and
		// sound chosen by building name.
		ResourcesOverlay.Instance.collectResourcesFrom(buildingToCollectFrom);

        GameObject coinFXObj = null;
        // Only Denarii, Food and Wood set a particle prefab and a target; other names keep a null
        // prefab and a target of Vector3.one.
        Vector3 targetPosition = Vector3.one;
        switch (buildingToCollectFrom._name) {
            case "Denarii":
                coinFXObj = _coinCollectFX;
                targetPosition = ResourcesOverlay.Instance._denariiFlash.transform.position;
                SFXTriggerManager.Instance.Fire("HUDPickupDenarii");
                break;
            case "Food":
                coinFXObj = _foodCollectFX;
                targetPosition = ResourcesOverlay.Instance._foodFlash.transform.position;
                SFXTriggerManager.Instance.Fire("HUDPickupFood");
                break;
            case "Wood":
                coinFXObj = _woodCollectFX;
                targetPosition = ResourcesOverlay.Instance._woodFlash.transform.position;
                SFXTriggerManager.Instance.Fire("HUDPickupWood");
                break;
        }

        BuildingObjectGroup buildingGameObjects = BuildingGameObjects.Instance.getGameObjects(buildingToCollectFrom._name);

        if (buildingGameObjects == null) {
            return;
        }

        // Converts the building's icon, or its bounds centre when it has no icon, from the
        // building camera's view to a viewport point and then into UI-camera world space, so the
        // effect starts over the building on the HUD.
        Vector3 iconPosition = BuildingGameObjects.Instance._buildingCam.WorldToViewportPoint((buildingGameObjects._resourceIconObject == null ? buildingGameObjects._objectBounds.center : buildingGameObjects._resourceIconObject.transform.position));
        Vector3 startPosition = Instance._baseBuildingUICam.ViewportToWorldPoint(iconPosition);
        // Flattens the start point onto the UI plane.
        startPosition.z = 0f;

        GameObject obj = (GameObject)GameObject.Instantiate(coinFXObj);
        obj.transform.position = startPosition;
        ParticleSystem particles = obj.GetComponent<ParticleSystem>();
        GravitateParticles gravitateParticles = obj.GetComponent<GravitateParticles>();
        if (gravitateParticles != null) {
            gravitateParticles.enabled = true;
            // The particles are drawn towards the matching resource counter in the resources
            // overlay.
            gravitateParticles.targetPosition = targetPosition;
        }

        // The effect object is destroyed after the particle system's duration, or after one second
        // when it has none.
        float duration = 1f;
        if (particles != null) {
            particles.Play();
            duration = particles.duration;
        }
        
        Destroy(obj, duration);
	}
	
	private void refreshUpgradeBars() {
		string[] buildingNames = BuildingManager.Instance.getAllBuildingNames();
		int nextIndex = 0;
		
		for (int i = 0; i < buildingNames.Length; i++) {
			// Fills bars in order with buildings that have a time event; for example with
			// buildings A, B and C where B and C are upgrading and three bars, bar 0 shows B, bar
			// 1 shows C and nextIndex ends at 2, and buildings beyond the bar count are skipped.
			if (nextIndex >= _upgradeBars.Length || !TimeManager.Instance.HasTimeEvent(buildingNames[i])) {
				continue;
			}

            _upgradeBars[nextIndex].configureForUpgrade(buildingNames[i]);
			nextIndex ++;
		}

        for (int i = 0; i < _upgradeBars.Length; i++) {
            if (_upgradeBars[i] == null)
                continue;

            // Shows exactly the bars that were configured and hides the rest.
            _upgradeBars[i].gameObject.SetActive(i < nextIndex);
        }
	}

    /// <summary>
    /// Countdown in seconds until the next battle-button sheen; see Update.
    /// </summary>
    private float _sheenTime = 0;

    private void CheckScrollStatus() {
        if (ScrollManager.Instance == null) {
            return;
        }

        // A disabled scroll button keeps its current sprite.
        if (_scrollsButton.isEnabled == false) {
            return;
        }

        if (ScrollManager.Instance._pIsSomethingNew) {
            // Button Shine/Swap.
            _scrollsButton.normalSprite = (_scrollsButton.normalSprite == "buttonScroll" ? "buttonScrollOver" : "buttonScroll");
        } else {
            _scrollsButton.normalSprite = "buttonScroll";
        }
    }
}
