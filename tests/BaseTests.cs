/*
 * Tests of the base screen and the building-upgrade overlay; each runs inside Play.Fresh and
 * reaches the base through Play.AtBase. Every step is a Program.Run script command: wait advances
 * time by seconds, tap hits a building, press calls a screen handler named as Type.Method, goto
 * jumps to a flow location and keys presses keys. Between commands the tests set singleton state
 * directly (currencies, building levels, challenge flags, online state) and then read
 * Play.Location and screen fields to check the result. State carries from one Run to the next
 * within a test, so the order of the commands matters.
 */
using System;
using GameDefines;
using UnityEngine;
using Xunit;

// The base screen and the upgrade overlay.
public class BaseTests {
    [Fact]
    public void TapCollectsProduceIntoTheTotalsWithAnEffectFlyingToTheHud() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // A minute at the level-1 rate of 10 denarii per minute, shown in the overlay test
            // below, adds 10 to the starting 400, giving 410.
            program.Run("wait 60", "tap Denarii");
            Assert.Equal(410, GlobalDefines.Denarii._displayValue);
            Assert.Equal("410", ResourcesOverlay.Instance._denariiLabel.text);
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
            Assert.Contains("HUDPickupDenarii", SFXTriggerManager.Instance._fired);
            GravitateParticles effect = Array.Find(UnityEngine.Object.FindObjectsOfType<GravitateParticles>(), particles => particles.enabled);
            // The pickup effect is aimed at the world position of the denarii flash on the
            // resources overlay, so it flies to the HUD.
            Assert.Equal(ResourcesOverlay.Instance._denariiFlash.transform.position, effect.targetPosition);
            // After 1.5 seconds the effect has been destroyed, so FindObjectsOfType no longer
            // returns it.
            program.Run("wait 1.5");
            Assert.DoesNotContain(effect, UnityEngine.Object.FindObjectsOfType<GravitateParticles>());
        });
    }

    [Fact]
    public void TapGoesToStorageFullPastTheWarehouseCapUnlessItIsMaxedThenOffersTheUpgrade() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // 400 + 595 = 995, so the 10 produced in the next minute would pass the 1000 Warehouse
            // cap: the tap goes to StorageFull and the total stays at 995.
            GlobalDefines.Denarii.AddToCurrency(595);
            program.Run("wait 60", "tap Denarii");
            Assert.Equal("FrontEndFlow.BaseBuilding.StorageFull", Play.Location);
            Assert.Equal(995, GlobalDefines.Denarii._displayValue);

            // Here the Warehouse is set to level 3, and the test treats that level as maxed: with
            // the cap no longer raisable, the same full tap opens the Denarii building's upgrade
            // instead.
            BuildingManager.Instance.getBuilding("Warehouse")._buildingLevel = 3;
            GlobalDefines.Denarii.AddToCurrency(7000);
            program.Run("goto FrontEndFlow.BaseBuilding", "tap Denarii");
            Assert.Equal("FrontEndFlow.BaseBuilding.UpgradeBuilding", Play.Location);
            Assert.Equal("Denarii", UpgradeBuildingOverlay.BUILDING_ID);

            program.Run("goto FrontEndFlow.BaseBuilding", "tap Barracks");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void UpgradePaysTheCostStartsTheUpgradeAndListsItOnTheBase() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // Upgrading Town Hall costs 200 denarii, taking the starting 400 down to 200.
            program.Run("tap TownHall");
            UpgradeBuildingOverlay overlay = program.Screen<UpgradeBuildingOverlay>();
            Assert.Equal("Upgrade Town Hall", overlay._titleLabel.text);
            Assert.Equal("Officers' House", overlay._upgradeEffects[0]._label.text);
            // This upgrade has one effect, so only the first row is filled and the second is
            // hidden.
            Assert.False(overlay._upgradeEffects[1].gameObject.activeSelf);
            program.Run("press UpgradeBuildingOverlay.OnUpgradePressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
            Assert.Equal(200, GlobalDefines.Denarii._displayValue);
            Assert.Equal(100, GlobalDefines.Wood._displayValue);
            Assert.Equal("TownHall", BuildingManager.Instance.getNameOfBuildingUpgradeInProgress());
            // The running upgrade takes the first upgrade bar, and the second stays hidden.
            UpgradeBar bar = program.Screen<BaseBuilding>()._upgradeBars[0];
            Assert.True(bar.gameObject.activeSelf);
            Assert.Equal("Town Hall", bar._nameLabel.text);
            Assert.False(program.Screen<BaseBuilding>()._upgradeBars[1].gameObject.activeSelf);
        });
    }

    [Fact]
    public void UpgradeIsRefusedWhenShortAndWhileAnotherRuns() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // 400 − 300 leaves 100, under the 200 that Town Hall costs, so the press goes to
            // NotEnoughResources and nothing is paid.
            GlobalDefines.Denarii.SubtractFromCurrency(300);
            program.Run("tap TownHall", "press UpgradeBuildingOverlay.OnUpgradePressed");
            Assert.Equal("FrontEndFlow.BaseBuilding.UpgradeBuilding.NotEnoughResources", Play.Location);
            Assert.Equal("TownHall", NotEnoughResourcesOverlay.BUILDING_ID);
            Assert.Equal(100, GlobalDefines.Denarii._displayValue);
            Assert.Null(BuildingManager.Instance.getNameOfBuildingUpgradeInProgress());

            // The Food upgrade starts on what is left, and while it runs the Town Hall overlay's
            // upgrade button is disabled.
            program.Run("goto FrontEndFlow.BaseBuilding", "tap Food", "press UpgradeBuildingOverlay.OnUpgradePressed", "tap TownHall");
            Assert.False(program.Screen<UpgradeBuildingOverlay>()._upgradeButton._pIsEnabled);
            // Calling StartUpgrade directly bypasses the disabled button, but no timer is added
            // for Town Hall while Food's upgrade runs.
            BuildingManager.Instance.StartUpgrade(BuildingManager.Instance.getBuilding("TownHall"));
            Assert.False(TimeManager.Instance.HasTimeEvent("TownHall"));
            // Tapping the building whose upgrade is running opens the upgrade overlay.
            program.Run("tap Food");
            Assert.Equal("FrontEndFlow.BaseBuilding.UpgradeBuilding", Play.Location);
            program.Run("press UpgradeBuildingOverlay.OnBackPressed", "tap Food");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void OverlayShowsTheNextLevelsEffectsForEachBuilding() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            UpgradeBuildingOverlay overlay = program.Screen<UpgradeBuildingOverlay>();
            // Sets the building, then leaves the overlay and reopens it so it rebuilds its rows.
            // Returns the visible effect rows joined with " | ", each as its label followed by the
            // current > next comparison when that is shown.
            Func<string, string> effects = building => {
                UpgradeBuildingOverlay.BUILDING_ID = building;
                program.Run("goto FrontEndFlow.BaseBuilding", "goto FrontEndFlow.BaseBuilding.UpgradeBuilding");
                return string.Join(" | ", Array.ConvertAll(Array.FindAll(overlay._upgradeEffects, effect => effect.gameObject.activeSelf),
                    effect => effect._label.text + (effect._comparisonLabel.gameObject.activeSelf ? " " + effect._comparisonLabel.text : "")));
            };
            Assert.Equal("Denarii storage 1000 > 2000", effects("Warehouse"));
            Assert.Equal("Troops in reserve 5 > 8", effects("RallyPoint"));
            Assert.Equal("Denarii per minute 10 > 20", effects("Denarii"));
            // Unit Enhancer's title reads Build rather than Upgrade, and its second row names a
            // unit with no comparison.
            Assert.Equal("Artillery in reserve 0 > 1 | Ballista", effects("UnitEnhancer"));
            Assert.Equal("Build Unit Enhancer", overlay._titleLabel.text);
            Assert.Equal("Cato's first special power", effects("OfficersHouse"));
            // BUILDING_ID is still OfficersHouse here; after the overlay is reopened and a second
            // has passed, its upgrade button is disabled.
            program.Run("press UpgradeBuildingOverlay.OnBackPressed", "goto FrontEndFlow.BaseBuilding.UpgradeBuilding", "wait 1");
            Assert.False(overlay._upgradeButton._pIsEnabled);
        });
    }

    [Fact]
    public void BuildFinishesTheRunningUpgradeAndConstructionCompleteFollowsItsEndOnceTheTutorialIsDone() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // With no upgrade running, Build opens the Build screen; with Town Hall's upgrade
            // running, it goes to FinishBuilding for that building.
            program.Run("press BaseBuilding.OnBuildPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding.Build", Play.Location);
            program.Run("goto FrontEndFlow.BaseBuilding", "tap TownHall", "press UpgradeBuildingOverlay.OnUpgradePressed", "press BaseBuilding.OnBuildPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding.FinishBuilding", Play.Location);
            Assert.Equal("TownHall", FinishBuildingOverlay.BUILDING_ID);

            // The tutorial battle is fetched now, and its first challenge is marked complete
            // further down.
            ChallengeManager.BattleInfo tutorial = ChallengeManager._pInstance.GetBattleInfo("Level_FO00OF");
            // The minute is long enough for Town Hall's upgrade to end: nothing is in progress,
            // the level is 2 and its bar is hidden.
            program.Run("wait 60");
            Assert.Null(BuildingManager.Instance.getNameOfBuildingUpgradeInProgress());
            // While the tutorial's first challenge is not complete, returning to the base does not
            // show ConstructionComplete; once it is complete, the next return does.
            program.Run("goto FrontEndFlow.BaseBuilding");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
            Assert.Equal(2, BuildingManager.Instance.getBuilding("TownHall")._buildingLevel);
            Assert.False(program.Screen<BaseBuilding>()._upgradeBars[0].gameObject.activeSelf);

            tutorial.challengeInfo[0]._pHasCompleted = true;
            program.Run("goto FrontEndFlow.BaseBuilding");
            Assert.Equal("FrontEndFlow.BaseBuilding.ConstructionComplete", Play.Location);
        });
    }

    [Fact]
    public void ButtonsFollowTutorialOverlayOnlineAndSignIn() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            BaseBuilding screen = program.Screen<BaseBuilding>();
            Assert.True(screen._battleButton.isEnabled && screen._leaderboardButton.isEnabled && screen._gemsButton.isEnabled);
            TutorialDialog.DISABLE_ALL_BUTTONS = true;
            // Each goto re-enters the base, so the buttons are refreshed from the flags that were
            // just set.
            program.Run("goto FrontEndFlow.BaseBuilding");
            Assert.False(screen._battleButton.isEnabled || screen._trainButton.isEnabled || screen._facebookButton.isEnabled || screen._gemsButton.isEnabled);
            TutorialDialog.DISABLE_ALL_BUTTONS = false;
            // Offline, battle stays usable while the Facebook, leaderboard and gems buttons are
            // disabled.
            ExternalMessageHandler.Instance._pIsOnline = false;
            program.Run("goto FrontEndFlow.BaseBuilding");
            Assert.True(screen._battleButton.isEnabled);
            Assert.False(screen._facebookButton.isEnabled || screen._leaderboardButton.isEnabled || screen._gemsButton.isEnabled);
            ExternalMessageHandler.Instance._pIsOnline = true;
            program.Run("wait 0.1", "press BaseBuilding.OnMoreGemsPressed");
            Assert.False(screen._battleButton.isEnabled || screen._scrollsButton.isEnabled || screen._gemsButton.gameObject.activeSelf);

            program.Run("goto FrontEndFlow.BaseBuilding", "press BaseBuilding.OnServicesSignInPressed");
            Assert.False(screen._googlePlayServicesSignInButton.gameObject.activeSelf);
            Assert.True(screen._googlePlayServicesAchievementsButton.gameObject.activeSelf && screen._googlePlayServicesLeaderboardsButton.isEnabled);
            Assert.False(screen._gameCenterServicesAchievementsButton.gameObject.activeSelf);

            // The first press opens the web page. Once the Facebook app's package is listed as
            // installed, the press opens the app's page link. With no user id, it enters the
            // Facebook location instead.
            program.Run("press BaseBuilding.OnFacebookPressed");
            Assert.Equal("https://www.facebook.com/officialauthorpage", Application.openedURLs[0]);
            AndroidJavaObject.installedPackages.Add("com.facebook.katana");
            program.Run("press BaseBuilding.OnFacebookPressed");
            Assert.Equal("fb://page/100000000000000", Application.openedURLs[1]);
            Facades<FacebookFacade>.Instance._pUserId = null;
            program.Run("press BaseBuilding.OnFacebookPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding.Facebook", Play.Location);
            // As when Unity unloads the scene: a destroyed base no longer hears location changes.
            UnityEngine.Object.Destroy(screen.gameObject);
            program.Run("goto FrontEndFlow.LevelSelect");
            Assert.False(screen._battleButton.isEnabled);
        });
    }

    [Fact]
    public void BattleSheenPlaysWhileTroopsFillTheSlotsAndTheScrollButtonFlashesWhileAScrollIsNew() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            BaseBuilding screen = program.Screen<BaseBuilding>();
            // The sheen is still off at 2.9 seconds and bright by 3.1, so it starts about three
            // seconds in.
            program.Run("wait 2.9");
            Assert.Equal(0f, screen._battleButtonSheen._sheen.alpha);
            program.Run("wait 0.2");
            Assert.True(screen._battleButtonSheen._sheen.alpha > 0.5f);
            // One more auxiliary troop is added, and 3.5 seconds later the sheen is off.
            TroopManager.Instance.InstantlyAddTroop("AUXILIARY", 1);
            program.Run("wait 3.5");
            Assert.Equal(0f, screen._battleButtonSheen._sheen.alpha);
            // Rally Point level 2 holds 8 in reserve (the overlay test's "5 > 8"), which the label
            // shows after the cheat.
            BuildingManager.Instance.getBuilding("RallyPoint")._buildingLevel = 2;
            program.Run("press BaseBuilding.OnCheatTroopsPressed");
            Assert.Equal("6/8", TroopStockOverlayFort.Instance._standardLabel.text);

            // A completed challenge makes a scroll new, and the scroll button's sprite changes
            // within half a second.
            ChallengeManager._pInstance._battles[0].challengeInfo[0]._pHasCompleted = true;
            string sprite = screen._scrollsButton.normalSprite;
            program.Run("wait 0.5");
            Assert.NotEqual(sprite, screen._scrollsButton.normalSprite);
            // Once the scroll has been viewed, the button settles on buttonScroll and keeps it.
            ScrollManager.Instance.scrollWasViewed(0);
            program.Run("wait 0.5");
            Assert.Equal("buttonScroll", screen._scrollsButton.normalSprite);
            program.Run("wait 0.5");
            Assert.Equal("buttonScroll", screen._scrollsButton.normalSprite);
        });
    }

    [Fact]
    public void HoldingFourAndTwoInTheEditorGivesGemsOncePerPressAndOpensEveryLevel() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // Outside the editor the key press gives nothing, so gems stay at the starting 20.
            program.Run("keys 4 2");
            Assert.Equal(20, GlobalDefines.Gems._displayValue);

            // In the editor, holding 4 and 2 for 0.3 seconds adds 1000 only once, not once per
            // frame: 20 + 1000 = 1020, shown on the label with the gems flash.
            Application.isEditor = true;
            Input.heldKeys.Add(KeyCode.Alpha4);
            Input.heldKeys.Add(KeyCode.Alpha2);
            program.Run("wait 0.3");
            Input.heldKeys.Clear();
            Assert.Equal(1020, GlobalDefines.Gems._displayValue);
            Assert.Equal("1020", ResourcesOverlay.Instance._gemsLabel.text);
            Assert.True(ResourcesOverlay.Instance._gemsFlash.activeSelf);
            // A fresh press of the keys gives another 1000, for 2020.
            program.Run("wait 0.1", "keys 4 2");
            Assert.Equal(2020, GlobalDefines.Gems._displayValue);

            // On level select, the same keys open every level and the standard troop label reads
            // 8/5.
            program.Run("press BaseBuilding.OnBattlePressed", "keys 4 2");
            Assert.True(Array.TrueForAll(program.Screen<LevelSelect>()._levelButtons, button => button._button.isEnabled));
            Assert.Equal("8/5", TroopStockOverlayFort.Instance._standardLabel.text);
        });
    }
}
