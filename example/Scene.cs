/*
 * Creates every object the front end needs on fresh GameObjects and wires their references, then
 * lays out the base and records which buttons each screen method is clicked through. Every
 * component goes in through add, which gives each empty public GameObject, Transform or component
 * field a new child named after the field. screen, children and child are small helpers over add
 * and plain child creation. The screens are listed, deactivated and handed to the ScreenFacade.
 * Program reads screens and clickedThrough to find shown screens and their buttons. The clicks
 * entries capture button references when the scene is built, so they come after all fields are
 * filled. barsOf and the level lookup read label text only when pressed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds what the front end's Unity scene would hold: managers, facades and service stand-ins,
/// the HUD, the nine screens with their widgets, the base's buildings with their colliders, and
/// the cameras. Every UI reference a script leaves empty gets a widget of its own, a child named
/// after the field; placeholder textures stand in for the art.
/// </summary>
public class Scene {
    /// <summary>
    /// buildBase turns this into the raycast mask 1 &lt;&lt; 8, which is 256.
    /// </summary>
    public const int BUILDING_LAYER = 8;

    /// <summary>
    /// Nine ids, placed by buildBase in this order on a 3 by 3 grid, row by row.
    /// </summary>
    public static readonly string[] BUILDINGS = { "TownHall", "Barracks", "OfficersHouse", "UnitEnhancer", "Warehouse", "RallyPoint", "Denarii", "Food", "Wood" };
    /// <summary>
    /// Each troop id gets its own ResultsScreenUnitInfo under the results screen's player pool, in
    /// this order.
    /// </summary>
    public static readonly string[] TROOPS = { "LEGIONARY", "VELITES", "AUXILIARY", "BURNING_PIGS", "PILUM_THROWER", "PRAETORIAN", "BALLISTA", "ONAGER" };
    public static readonly string[] ENEMIES = { "GAUL_WARRIOR", "BARBARIAN" };

    /// <summary>
    /// Filled once in the constructor, in a fixed order, with every screen starting inactive.
    /// </summary>
    public readonly ProjectScreenBase[] screens;

    /// <summary>
    /// The buttons a screen method is clicked through, by "Screen.Method" and the click's argument,
    /// as each button's On Click list names its method in the Unity scene.
    /// </summary>
    public readonly Dictionary<string, Func<string, Component[]>> clickedThrough = new Dictionary<string, Func<string, Component[]>>();

    public Scene() {
        GameObject managers = new GameObject("Managers");
        foreach (Type manager in new[] { typeof(LocalisationFacade), typeof(FlowFacade), typeof(ScreenFacade), typeof(InitialisationFacade),
                typeof(TimeManager), typeof(BuildingManager), typeof(TroopManager), typeof(ChallengeManager), typeof(TutorialManager),
                typeof(ScrollManager), typeof(IconManager), typeof(TipsManager), typeof(QuoteManager), typeof(LoadingTextureManager),
                typeof(SkirmishManager), typeof(BattleGameplayController), typeof(FacebookFacade), typeof(TrackingFacade),
                typeof(GameServicesFacade), typeof(AdFacade), typeof(TapjoyManager), typeof(ExternalMessageHandler),
                typeof(SFXTriggerManager), typeof(DatabaseManager) }) {
            // All managers share one GameObject, so GetComponent on it finds any of them.
            add(managers, manager);
        }
        // The social facade gets a user id and three friend ids.
        FacebookFacade facebook = managers.GetComponent<FacebookFacade>();
        facebook._pUserId = "Marcus";
        facebook._friendIds.AddRange(new[] { "Brutus", "Eudora", "Iulia" });
        // Every battle reports ENEMIES[0] as the enemy fought.
        managers.GetComponent<BattleGameplayController>().enemyType = ENEMIES[0];

        GameObject hud = new GameObject("HUD");
        add(hud, typeof(ResourcesOverlay));
        add(hud, typeof(TroopStockOverlayFort));

        // The base is built before the screens. Program.tap reads its groups and camera.
        buildBase();

        Logos logos = screen<Logos>();
        logos._logosToDisplay = new Texture[] { new Texture2D(512, 256) { name = "StudioLogo" }, new Texture2D(512, 256) { name = "PublisherLogo" } };

        BaseBuilding baseBuilding = screen<BaseBuilding>();
        baseBuilding._upgradeBars = children<UpgradeBar>(baseBuilding, "_upgradeBars", 3);
        baseBuilding._cheatObjects = new[] { child(baseBuilding, "_cheatObjects[0]").gameObject };
        // add has already given these effect fields child GameObjects. Each gets a 1.5 second
        // particle system and a disabled GravitateParticles.
        foreach (GameObject effect in new[] { baseBuilding._coinCollectFX, baseBuilding._foodCollectFX, baseBuilding._woodCollectFX }) {
            effect.AddComponent<ParticleSystem>().duration = 1.5f;
            effect.AddComponent<GravitateParticles>().enabled = false;
        }
        // The train and build buttons move under their widget groups, so hiding a group hides its
        // button too.
        under(baseBuilding._trainButtonWidget, baseBuilding._trainButton);
        under(baseBuilding._buildButtonWidget, baseBuilding._buildButton);

        UpgradeBuildingOverlay upgrade = screen<UpgradeBuildingOverlay>();
        upgrade._upgradeEffects = children<UpgradeUnlocks>(upgrade, "_upgradeEffects", 2);

        LevelSelect levelSelect = screen<LevelSelect>();
        levelSelect._levelButtons = children<LevelButton>(levelSelect, "_levelButtons", 12);

        Victory_Defeat results = screen<Victory_Defeat>();
        results.labelObjectives = children<UILabel>(results, "labelObjectives", 3);
        results._objectives = children<UISprite>(results, "_objectives", 3);
        results._notCompleteColour = Color.grey;
        results._completeColour = Color.green;
        // Each troop gets a child of the player pool named after it, holding a
        // ResultsScreenUnitInfo. The array follows the order of TROOPS, and the enemies below
        // follow ENEMIES.
        results.playerUnitInfo = Array.ConvertAll(TROOPS, troop => (ResultsScreenUnitInfo)add(child(results.playerUnitPoolTransform, troop).gameObject, typeof(ResultsScreenUnitInfo)));
        results.enemyUnitInfo = Array.ConvertAll(ENEMIES, enemy => (ResultsScreenUnitInfo)add(child(results.enemyUnitPoolTransform, enemy).gameObject, typeof(ResultsScreenUnitInfo)));
        // Both pools start inactive, so show lists none of their children until a script activates
        // them.
        results.playerUnitPoolTransform.gameObject.SetActive(false);
        results.enemyUnitPoolTransform.gameObject.SetActive(false);

        Leaderboard leaderboard = screen<Leaderboard>();
        leaderboard._rows = children<LeaderboardRow>(leaderboard, "_rows", 5);

        FreeGemsOverlay freeGems = screen<FreeGemsOverlay>();
        under(freeGems._congradulationsPopUp, freeGems._congradualtionsBody);
        under(freeGems._fourBannerSetup, freeGems._offersFourButton, freeGems._videoFourButton, freeGems._twitterButton, freeGems._facebookButton,
            freeGems._twitterBannerLabel, freeGems._facebookBannerLabel, freeGems._twitterBannerShadowLabel, freeGems._facebookBannerShadowLabel);
        under(freeGems._twoBannerSetup, freeGems._offersTwoButton, freeGems._videoTwoButton);

        LoadingWQuote loading = screen<LoadingWQuote>();
        under(loading._tipsUnitPanel, loading._tipsUnitPanelUnit, loading._tipsUnitPanelAttack, loading._tipsUnitPanelHealth, loading._tipsUnitPanelAttackShadow, loading._tipsUnitPanelHealthShadow);

        WaitingForShop shop = screen<WaitingForShop>();
        // The ScreenFacade receives this same array, and every screen starts hidden.
        screens = new ProjectScreenBase[] { logos, loading, baseBuilding, upgrade, levelSelect, results, leaderboard, freeGems, shop };
        foreach (ProjectScreenBase shown in screens) {
            shown.gameObject.SetActive(false);
        }
        managers.GetComponent<ScreenFacade>()._screens = screens;

        // Each clicks entry ties "Screen.Method" to fixed buttons, whatever argument is typed.
        clicks(loading, "onContinuePressed", loading._continueButton);
        clicks(baseBuilding, "OnServicesSignInPressed", baseBuilding._googlePlayServicesSignInButton);
        clicks(baseBuilding, "OnServicesAchievementsPressed", baseBuilding._googlePlayServicesAchievementsButton);
        clicks(baseBuilding, "OnServicesLeaderboardPressed", baseBuilding._googlePlayServicesLeaderboardsButton);
        clicks(baseBuilding, "OnBuildPressed", baseBuilding._buildButton);
        clicks(baseBuilding, "OnTrainPressed", baseBuilding._trainButton);
        clicks(baseBuilding, "OnBattlePressed", baseBuilding._battleButton);
        clicks(baseBuilding, "OnFacebookPressed", baseBuilding._facebookButton);
        clicks(baseBuilding, "OnStoryPressed", baseBuilding._scrollsButton);
        clicks(baseBuilding, "OnLeaderboardPressed", baseBuilding._leaderboardButton);
        clicks(baseBuilding, "OnMoreGemsPressed", baseBuilding._gemsButton);
        // Bars are matched at press time by their name label against the localised building name.
        // So "press BaseBuilding.OnUpgradeBuildingPressed Barracks" finds whichever bar currently
        // shows the Barracks name, or no bar.
        Func<string, UpgradeBar[]> barsOf = building => Array.FindAll(baseBuilding._upgradeBars, bar => bar._nameLabel.text == BuildingManager.Instance.getLocalBuildingName(building));
        clickedThrough["BaseBuilding.OnUpgradeBuildingPressed"] = barsOf;
        // Finishing uses the gems button of the same matched bars.
        clickedThrough["BaseBuilding.OnFinishBuildingPressed"] = building => Array.ConvertAll(barsOf(building), bar => bar._gemsButton);
        clicks(upgrade, "OnUpgradePressed", upgrade._upgradeButton._button);
        clicks(upgrade, "OnBackPressed", upgrade._backButton);
        // Level buttons match when their label text equals the typed argument, so "3" finds the
        // button labelled 3.
        clickedThrough["LevelSelect.OnLevelPressed"] = level => Array.ConvertAll(Array.FindAll(levelSelect._levelButtons, button => button._label.text == level), button => button._button);
        clicks(levelSelect, "OnBackPressed", levelSelect._backButton);
        clicks(results, "OnMovieRetryPressed", results._retryMovieButton);
        clicks(results, "OnRetryPressed", results._retryButton);
        clicks(results, "OnGemsPressed", results._moreGemsButton);
        clicks(results, "OnSharePressed", results.shareButton.transform);
        clicks(results, "OnReturnPressed", results._continueButton);
        clicks(leaderboard, "OnFriendsPressed", leaderboard._friendsButton);
        clicks(leaderboard, "OnHighScoresPressed", leaderboard._highScoresButton);
        clicks(leaderboard, "OnMyScorePressed", leaderboard._myScoreButton);
        clicks(leaderboard, "OnTopScorePressed", leaderboard._topScoresButton);
        clicks(leaderboard, "OnUpPressed", leaderboard._upButton);
        clicks(leaderboard, "OnDownPressed", leaderboard._downButton);
        clicks(freeGems, "OnBackPressed", freeGems._backButton);
        clicks(freeGems, "OnOffersPressed", freeGems._offersFourButton, freeGems._offersTwoButton);
        clicks(freeGems, "OnVideoPressed", freeGems._videoFourButton, freeGems._videoTwoButton);
        clicks(freeGems, "OnTwitterPressed", freeGems._twitterButton);
        clicks(freeGems, "OnFacebookPressed", freeGems._facebookButton);
        clicks(shop, "OnPurchaseSucceededPressed", shop._testSuccess);
        clicks(shop, "OnPurchaseFailedPressed", shop._testFailure);
    }

    /// <summary>The building camera looks at a 3 by 3 grid of buildings, each with a collider on the building layer and a resource icon.</summary>
    private void buildBase() {
        GameObject buildings = new GameObject("Buildings");
        BuildingGameObjects objects = (BuildingGameObjects)add(buildings, typeof(BuildingGameObjects));
        // The camera sits at z -10. tap subtracts its position, so the x and y of a building's
        // centre become the touch position.
        objects._buildingCam.transform.position = new Vector3(0f, 0f, -10f);
        objects._buildingRaycastMask = 1 << BUILDING_LAYER;
        objects._buildingGroups = new BuildingObjectGroup[BUILDINGS.Length];
        for (int i = 0; i < BUILDINGS.Length; i++) {
            GameObject building = child(objects, BUILDINGS[i]).gameObject;
            building.layer = BUILDING_LAYER;
            // Column is i % 3 and row is i / 3. Barracks (i 1) is at (500,150), Warehouse (i 4) at
            // (500,350) and Wood (i 8) at (800,550), each 150 by 150.
            Bounds bounds = new Bounds(new Vector3(200f + 300f * (i % 3), 150f + 200f * (i / 3), 0f), new Vector3(150f, 150f, 1f));
            building.AddComponent<Collider>().bounds = bounds;
            building.AddComponent<BuildingCollider>()._buildingId = BUILDINGS[i];
            // The group shares the collider's bounds, which tap aims at.
            // BuildingManager.UpdateVisuals shows and hides the ResourceIcon child.
            objects._buildingGroups[i] = new BuildingObjectGroup { _buildingId = BUILDINGS[i], _objectBounds = bounds, _resourceIconObject = child(building.transform, "ResourceIcon").gameObject };
        }
    }

    private void clicks(ProjectScreenBase screen, string method, params Component[] buttons) {
        // The argument is ignored, so the same buttons come back for any argument.
        clickedThrough[screen.name + "." + method] = argument => buttons;
    }

    /// <summary>Puts the widgets under the group that a screen shows and hides as one.</summary>
    private static void under(Component group, params Component[] parts) {
        foreach (Component part in parts) {
            // Reparenting lets the group's active state decide each part's activeInHierarchy,
            // which press checks.
            part.transform.parent = group.transform;
        }
    }

    private static T screen<T>() where T : ProjectScreenBase {
        // The GameObject is named after the type, which press matches against the first part of
        // its target.
        return (T)add(new GameObject(typeof(T).Name), typeof(T));
    }

    private static T[] children<T>(Component parent, string field, int count) where T : Component {
        T[] found = new T[count];
        for (int i = 0; i < count; i++) {
            // Children are named after the field with an index, such as _levelButtons[0] to
            // _levelButtons[11].
            found[i] = (T)add(child(parent, field + "[" + i + "]").gameObject, typeof(T));
        }
        return found;
    }

    private static Transform child(Component parent, string name) {
        GameObject created = new GameObject(name);
        created.transform.parent = parent.transform;
        return created.transform;
    }

    /// <summary>Adds the component, then fills its empty GameObject, Transform and component references with new children.</summary>
    private static Component add(GameObject gameObject, Type type) {
        // AddComponent<T> is called through reflection because the type is known only at run time.
        Component component = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(gameObject, null);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            Type fieldType = field.FieldType;
            // Fields the component already set, such as in its own initialisers, are kept. Only
            // GameObject-typed or Component-typed public fields are filled.
            if (field.GetValue(component) != null || !(fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType))) {
                continue;
            }
            Transform created = child(component, field.Name);
            // A GameObject field gets the child, a Transform field gets its transform, and any
            // other component type gets a new component through add. That recursive call fills
            // that component's own fields in turn.
            field.SetValue(component, fieldType == typeof(GameObject) ? created.gameObject : fieldType == typeof(Transform) ? created : add(created.gameObject, fieldType));
        }
        return component;
    }
}
