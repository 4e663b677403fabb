/*
 * Drives the leaderboard, the free-gems overlay and the shop-waiting screen through scripted
 * commands and direct handler calls, then checks labels, button states, gem totals and flow
 * locations. Each test body runs inside Play.Fresh, so gem totals, statics such as
 * WaitingForShop.TEST_PURCHASE and saved prefs start over for every test. The gem total of 20 seen
 * before any credit comes from that fresh start. Screens are fetched once with Screen and then
 * read again after later commands, so each test relies on the same screen objects being updated as
 * the flow moves.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDefines;
using UnityEngine;
using Xunit;

// The leaderboard, free gems and the shop wait.
public class ServiceScreenTests {
    /// <summary>
    /// Lists only active rows, each as position then name, joined by commas. Rows hidden on a short
    /// page drop out, and a page with no active rows yields the empty string.
    /// </summary>
    private static string names(Leaderboard leaderboard) {
        LeaderboardRow[] shown = Array.FindAll(leaderboard._rows, row => row.gameObject.activeSelf);
        return string.Join(",", Array.ConvertAll(shown, row => row._positionLabel.text + " " + row._nameLabel.text));
    }

    [Fact]
    public void LeaderboardPagesThroughGlobalScoresAndFindsThePlayersPage() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            Leaderboard leaderboard = program.Screen<Leaderboard>();
            program.Run("press BaseBuilding.OnLeaderboardPressed");
            // The first page holds five rows and has no page above it, so the up button is off;
            // one page down shows ranks 6 to 10 with both arrows on.
            Assert.Equal("1 Aurelia,2 Brutus,3 Cassia,4 Decimus,5 Eudora", names(leaderboard));
            Assert.False(leaderboard._upButton.isEnabled);
            program.Run("press Leaderboard.OnDownPressed");
            Assert.Equal("6 Flavius,7 Gaia,8 Hadrian,9 Iulia,10 Lucius", names(leaderboard));
            Assert.True(leaderboard._upButton.isEnabled && leaderboard._downButton.isEnabled);
            // Going back up and then jumping to the player's page lands on a three-row page, ranks
            // 11 to 13. It is the last page, so down is off, and the top-scores button takes the
            // place of the my-score button.
            program.Run("press Leaderboard.OnUpPressed", "press Leaderboard.OnMyScorePressed");
            Assert.Equal("11 Marcella,12 Nero,13 Marcus", names(leaderboard));
            Assert.False(leaderboard._downButton.isEnabled);
            Assert.True(leaderboard._topScoresButton.gameObject.activeSelf && !leaderboard._myScoreButton.gameObject.activeSelf);
            program.Run("press Leaderboard.OnTopScorePressed");
            Assert.StartsWith("1 Aurelia", names(leaderboard));
            // Top scores return the list to rank 1, and the spinner is hidden again once that page
            // is shown.
            Assert.False(leaderboard._spinner.gameObject.activeSelf);
        });
    }

    [Fact]
    public void FriendsScoresRankOnlyThePlayerAndFriendsAndAnEmptyPageGivesTheButtonsBack() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            Leaderboard leaderboard = program.Screen<Leaderboard>();
            // Adding 3000 to the score and saving before the friends list opens is what puts the
            // second-ranked row among the four rows checked below.
            GlobalDefines.Score.AddToCurrency(3000);
            DatabaseManager.Instance.saveUserData(null, null);
            program.Run("press BaseBuilding.OnLeaderboardPressed", "press Leaderboard.OnFriendsPressed");
            Assert.Equal("1 Brutus,2 Marcus,3 Eudora,4 Iulia", names(leaderboard));
            // The friends tab disables its own button and leaves high scores available. All four
            // rows fit on one page, so down is off.
            Assert.True(leaderboard._highScoresButton.isEnabled && !leaderboard._friendsButton.isEnabled);
            Assert.False(leaderboard._downButton.isEnabled);
            // The handler is called directly while the down button is disabled, asking for a page
            // past the last one. The empty result must clear the rows, hide the spinner, leave
            // down off and give back the up and high-scores buttons.
            leaderboard.OnDownPressed();
            Assert.Equal(string.Empty, names(leaderboard));
            Assert.False(leaderboard._spinner.gameObject.activeSelf || leaderboard._downButton.isEnabled);
            Assert.True(leaderboard._highScoresButton.isEnabled && leaderboard._upButton.isEnabled);
            program.Run("press Leaderboard.OnUpPressed");
            Assert.StartsWith("1 Brutus", names(leaderboard));
            // Back closes the leaderboard and returns the flow to base building.
            program.Run("press Leaderboard.OnBackPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void TwitterAndFacebookEachGiveTenGemsOnceWithAPopup() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            FreeGemsOverlay overlay = program.Screen<FreeGemsOverlay>();
            // From 20 gems, the first Twitter press adds 10 for a total of 30 and opens the page
            // URL. It shows the popup and keeps back and Facebook off until the popup is closed.
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.FreeGems", "press FreeGemsOverlay.OnTwitterPressed");
            Assert.Equal(30, GlobalDefines.Gems._displayValue);
            Assert.Equal("http://twitter.com/examplestudiogames", Application.openedURLs[0]);
            Assert.True(overlay._congradulationsPopUp.gameObject.activeSelf);
            Assert.Equal("You have been given 10 gems!", overlay._congradualtionsBody.text);
            Assert.False(overlay._backButton.isEnabled || overlay._facebookButton.isEnabled);
            Assert.Equal("Thank you!", overlay._twitterBannerLabel.text);
            // Closing the popup gives the other buttons back, but Twitter stays off because its
            // reward is only given once.
            program.Run("press FreeGemsOverlay.hideCongratsPanel");
            Assert.True(overlay._facebookButton.isEnabled && overlay._videoFourButton.isEnabled);
            Assert.False(overlay._twitterButton.isEnabled);

            // Registering the Facebook app package makes the press open the app-scheme URL checked
            // below.
            AndroidJavaObject.installedPackages.Add("com.facebook.katana");
            program.Run("press FreeGemsOverlay.OnFacebookPressed", "press FreeGemsOverlay.hideCongratsPanel", "press FreeGemsOverlay.OnBackPressed");
            Assert.Equal("fb://page/100000000000000", Application.openedURLs[1]);
            // The second reward brings the total from 30 to 40, and back leaves the overlay for
            // its parent location.
            Assert.Equal(40, GlobalDefines.Gems._displayValue);
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems", Play.Location);
            Assert.True(ObscuredPrefs.HasKey("FreeGems.FacebookBanner"));

            // Reopening the overlay shows both rewards as taken and no popup, which matches the
            // banner key saved above.
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.FreeGems");
            Assert.False(overlay._twitterButton.isEnabled || overlay._facebookButton.isEnabled || overlay._congradulationsPopUp.gameObject.activeSelf);
            Assert.Equal("Thank you!", overlay._facebookBannerLabel.text);
        });
    }

    [Fact]
    public void ThePopupShowsOnlyWhileTheOverlayIsShownAndTheVideoGivesTheButtonsBack() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            FreeGemsOverlay overlay = program.Screen<FreeGemsOverlay>();
            // The overlay is shown and then left again, so it is not showing when the handler is
            // called directly.
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.FreeGems", "goto FrontEndFlow.BaseBuilding.MoreGems");
            overlay.OnTwitterPressed();
            // The reward is still credited, 20 to 30, but the popup stays hidden because the
            // overlay is not showing.
            Assert.Equal(30, GlobalDefines.Gems._displayValue);
            Assert.False(overlay._congradulationsPopUp.gameObject.activeSelf);
            // The video button, pressed after reopening, leaves back and the offer buttons
            // enabled.
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.FreeGems", "press FreeGemsOverlay.OnVideoPressed");
            Assert.True(overlay._backButton.isEnabled && overlay._offersTwoButton.isEnabled);
        });
    }

    [Fact]
    public void CompletedPurchaseCreditsItsPackTurnsAdsOffForLargerPacksAndGoesToSuccess() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop");
            // The completed-purchase event for gems1 adds 75 (20 to 95), keeps ads on and moves
            // the flow to the success screen.
            Unibiller.raisePurchaseCompletedForTest("gems1");
            Assert.Equal(95, GlobalDefines.Gems._displayValue);
            Assert.True(AdFacade.Instance._pAreAdsEnabled);
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems.PurchaseSuccess", Play.Location);
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop");
            // The gems2 pack adds 175 (95 to 270) and turns ads off.
            Unibiller.raisePurchaseCompletedForTest("gems2");
            Assert.Equal(270, GlobalDefines.Gems._displayValue);
            Assert.False(AdFacade.Instance._pAreAdsEnabled);
        });
    }

    [Fact]
    public void FailedAndCancelledPurchasesAndTheTestButtonsMoveOn() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop");
            // Starting a purchase here ends on the failure screen, with the total still at 20.
            Unibiller.initiatePurchase("gems3");
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems.PurchaseFailure", Play.Location);
            Assert.Equal(20, GlobalDefines.Gems._displayValue);
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop");
            // A cancelled purchase goes back to MoreGems, not to the failure screen.
            Unibiller.raisePurchaseCancelledForTest("gems3");
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems", Play.Location);

            // With TEST_PURCHASE set to the fifth pack, the test success button credits 1250 (20
            // to 1270) and goes to the success screen.
            WaitingForShop.TEST_PURCHASE = WaitingForShop.GEMS_5_ID;
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop", "press WaitingForShop.OnPurchaseSucceededPressed");
            Assert.Equal(1270, GlobalDefines.Gems._displayValue);
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems.PurchaseSuccess", Play.Location);
            program.Run("goto FrontEndFlow.BaseBuilding.MoreGems.WaitingForShop");
            // Setting doFakeFailure on the waiting screen and letting 0.1 seconds pass sends the
            // flow to the failure screen.
            program.Screen<WaitingForShop>().doFakeFailure = true;
            program.Run("wait 0.1");
            Assert.Equal("FrontEndFlow.BaseBuilding.MoreGems.PurchaseFailure", Play.Location);
        });
    }
}
