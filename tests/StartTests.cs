/*
 * Checks the start-up sequence and the flow machinery: the logo screen's fades and timing, the
 * loading screen's hold, action labels and tips, and how navigation resolves transitions, flow
 * variables and overlay flags. Tests about the logos and loading start from a bare new
 * Program(false) and move time forward with wait commands. The flow test starts at base building
 * through Play.AtBase. Every body runs in Play.Fresh, so static switches such as
 * LoadingWQuote.DO_PAUSE_LOADING are reset between tests.
 */
using LitJson;
using UnityEngine;
using Xunit;

// The logos, loading, and the flow the screens move through.
public class StartTests {
    [Fact]
    public void LogosFadeInHoldAndFadeOutEachLogoThenCompleteToLoading() {
        Play.Fresh(() => {
            Program program = new Program(false);
            Logos logos = program.Screen<Logos>();
            Assert.Equal("FrontEndFlow.Logos", Play.Location);
            Assert.Equal("StudioLogo", logos._logoDisplayTexture.mainTexture.name);
            // The waits add up: at 0.2 s the first logo is partly faded in, by 1.2 s it is fully
            // clear, and by 2.7 s it is fading out again. By 3.2 s the second logo is up, and by
            // 6.2 s the flow has reached Loading.
            program.Run("wait 0.2");
            Assert.InRange(logos._fadeTexture.alpha, 0.3f, 0.7f);
            program.Run("wait 1");
            Assert.Equal(0f, logos._fadeTexture.alpha);
            program.Run("wait 1.5");
            Assert.InRange(logos._fadeTexture.alpha, 0.3f, 0.7f);
            program.Run("wait 0.5");
            Assert.Equal("PublisherLogo", logos._logoDisplayTexture.mainTexture.name);
            program.Run("wait 3");
            Assert.Equal("FrontEndFlow.Loading", Play.Location);
        });
    }

    [Fact]
    public void LoadingHoldsUntilContinueOrFiveSecondsAndShowsActionsInTurn() {
        Play.Fresh(() => {
            Program program = new Program(false);
            // After 6.1 s the logos are done and the loading screen waits with its continue button
            // shown. Two seconds later the action label has moved to another entry ending in an
            // ellipsis.
            program.Run("wait 6.1");
            LoadingWQuote loading = program.Screen<LoadingWQuote>();
            Assert.Equal("FrontEndFlow.Loading", Play.Location);
            Assert.True(loading._continueButton.gameObject.activeSelf);
            string action = loading._actionLabel.text;
            program.Run("wait 2");
            Assert.NotEqual(action, loading._actionLabel.text);
            Assert.EndsWith("...", loading._actionLabel.text);
            Assert.NotEqual(string.Empty, loading._quoteLabel.text);
            program.Run("press LoadingWQuote.onContinuePressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);

            // With DO_PAUSE_LOADING on and no continue press, the screen still moves on by itself.
            // It is still at Loading at 4.8 s and at base building by 5.2 s.
            LoadingWQuote.DO_PAUSE_LOADING = true;
            program.Run("goto FrontEndFlow.Loading", "wait 4.8");
            Assert.Equal("FrontEndFlow.Loading", Play.Location);
            program.Run("wait 0.4");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void LoadingWithNothingToWaitForGoesStraightOn() {
        Play.Fresh(() => {
            Program program = new Program(false);
            // With the pause off, the battle loading screen moves straight to its level without
            // any wait.
            LoadingWQuote.DO_PAUSE_LOADING = false;
            program.Run("goto FrontEndFlow.BattleFlow.Loading");
            Assert.Equal("FrontEndFlow.BattleFlow.Level_FO00OF", Play.Location);
        });
    }

    [Fact]
    public void TipsShowTheirTitleImageOrUnitAndFallBackToQuotes() {
        Play.Fresh(() => {
            Program program = new Program(false);
            LoadingWQuote loading = program.Screen<LoadingWQuote>();
            bool sawTexture = false, sawBook = false, sawUnit = false, sawQuote = false;
            // Twelve visits to Loading must show each of four tip kinds at least once: a titled
            // texture tip, the book promo, a unit panel with its attack value, and a plain quote
            // with the title hidden.
            for (int i = 0; i < 12; i++) {
                program.Run("goto FrontEndFlow.BaseBuilding", "goto FrontEndFlow.Loading");
                sawTexture |= loading._loadingTipTexture.gameObject.activeSelf && loading._loadingTipTexture.mainTexture.name == "TipBarracks";
                sawBook |= loading._fullBookPromo.gameObject.activeSelf;
                sawUnit |= loading._tipsUnitPanel.gameObject.activeSelf && loading._tipsUnitPanelAttack.text == "10" && loading._tipsUnitPanelUnit.spriteName == "LEGIONARY";
                sawQuote |= loading._loadingImagePanel.gameObject.activeSelf && loading._quoteLabel.text.EndsWith(".") && !loading._quoteTitleLabel.gameObject.activeSelf;
            }
            Assert.True(sawTexture && sawBook && sawUnit && sawQuote);
        });
    }

    [Fact]
    public void TransitionsAreFoundOnParentsFillVariablesAndMarkOverlays() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // At base building the base flag is set and no overlay is showing. Opening the
            // leaderboard flips both flags, while base building stays visible beneath it.
            Assert.True(ProjectScreenBase._pIsBaseBuildingLocation);
            Assert.False(ProjectScreenBase._pIsOverlayShowing);
            program.Run("press BaseBuilding.OnLeaderboardPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding.Leaderboard", Play.Location);
            Assert.True(ProjectScreenBase._pIsOverlayShowing);
            Assert.False(ProjectScreenBase._pIsBaseBuildingLocation);
            Assert.True(program.Screen<BaseBuilding>()._pIsVisible);
            program.Run("press Leaderboard.OnBackPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);

            // The Battle transition takes its target from the BattleStartScreen flow variable and
            // is reached from a child location. Setting the variable therefore sends the flow to
            // StorySegmentScroll.
            FlowFacade.SetFlowVariable("BattleStartScreen", new JsonData("StorySegmentScroll"));
            Facades<FlowFacade>.Instance.Navigate("Battle");
            Assert.Equal("FrontEndFlow.StorySegmentScroll", Play.Location);
            // An unknown transition name leaves the location as it was, and base building, left
            // behind by the earlier navigation, is no longer visible.
            Facades<FlowFacade>.Instance.Navigate("NoSuchTransition");
            Assert.Equal("FrontEndFlow.StorySegmentScroll", Play.Location);
            Assert.False(program.Screen<BaseBuilding>()._pIsVisible);
        });
    }
}
