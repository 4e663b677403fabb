/*
 * Tests of level select, the pre-battle flow and the victory and defeat results; each runs inside
 * Play.Fresh and starts at the base. They mark challenges complete through
 * ChallengeManager._pInstance and play a whole battle with playBattle's battle script command.
 * Then they read the results screen, currency totals, saved best scores, reported achievements and
 * Play.Location. Gems start at 20, as in the base tests, and the gem numbers below build on that.
 */
using System;
using System.Collections.Generic;
using GameDefines;
using UnityEngine;
using Xunit;

// Level select and the battle results.
public class BattleTests {
    [Fact]
    public void LevelPressSelectsItAndGoesToTheTutorialOrStoryOrSkirmish() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            // With the tutorial challenge done, a story level goes to StoryOrSkirmish and is
            // stored as the selected level, with challenge set 1.
            ChallengeManager._pInstance.GetBattleInfo("Level_FO00OF").challengeInfo[0]._pHasCompleted = true;
            program.Run("press BaseBuilding.OnBattlePressed", "press LevelSelect.OnLevelPressed Level_FO01DE");
            Assert.Equal("FrontEndFlow.LevelSelect.StoryOrSkirmish", Play.Location);
            Assert.Equal("Level_FO01DE", GlobalDefines.LEVEL_SELECTED);
            Assert.Equal(1, ChallengeManager._pInstance._pCurrentChallengeSet);

            // The tutorial level skips that choice, goes straight to Loading and turns skirmish
            // mode off.
            SkirmishManager.Instance._pIsSkirmishMode = true;
            program.Run("goto FrontEndFlow.LevelSelect", "press LevelSelect.OnLevelPressed Level_FO00OF");
            Assert.Equal("FrontEndFlow.BattleFlow.Loading", Play.Location);
            Assert.False(SkirmishManager.Instance._pIsSkirmishMode);
            program.Run("press LoadingWQuote.onContinuePressed");
            Assert.Equal("FrontEndFlow.BattleFlow.Level_FO00OF", Play.Location);

            program.Run("goto FrontEndFlow.LevelSelect", "press LevelSelect.OnBackPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void EachLevelOpensOnceTheOneBeforeHasACompletedChallengeAndTheHighestOpenOneFlashes() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            LevelButton[] buttons = program.Screen<LevelSelect>()._levelButtons;
            program.Run("press BaseBuilding.OnBattlePressed");
            // At the start only the first of the first four levels is open.
            Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(buttons[..4], button => button._button.isEnabled));
            // Completing any challenge of Level_FO01DE, here its third, opens the button at index
            // 2, while index 1 stays shut.
            ChallengeManager._pInstance.GetBattleInfo("Level_FO01DE").challengeInfo[2]._pHasCompleted = true;
            program.Run("goto FrontEndFlow.BaseBuilding", "press BaseBuilding.OnBattlePressed");
            Assert.Equal(new[] { true, false, true, false }, Array.ConvertAll(buttons[..4], button => button._button.isEnabled));
            // The highest open button changes sprite between two reads half a second apart, while
            // the closed one keeps buttonLevel.
            program.Run("wait 0.5");
            string sprite = buttons[2]._button.normalSprite;
            program.Run("wait 0.5");
            Assert.NotEqual(sprite, buttons[2]._button.normalSprite);
            Assert.Equal("buttonLevel", buttons[1]._button.normalSprite);
        });
    }

    /// <summary>
    /// Plays one battle on the tutorial level from the base: through level select and the loading
    /// quote, then the battle command with the given result. The two LEGIONARY names come back as
    /// two lost legionaries, shown as x2 and restored by a retry.
    /// </summary>
    private static Victory_Defeat playBattle(Program program, string result) {
        program.Run("press BaseBuilding.OnBattlePressed", "press LevelSelect.OnLevelPressed Level_FO00OF", "press LoadingWQuote.onContinuePressed",
            "battle " + result + " 6 1 LEGIONARY LEGIONARY");
        return program.Screen<Victory_Defeat>();
    }

    [Fact]
    public void VictoryScoresWithChallengeBonusesPaysGemsAndSavesTheScore() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            Victory_Defeat results = playBattle(program, "Victory");
            // 500 for the win + 6 kills x 50 - 2 losses x 20 + 1 completed challenge x 100.
            Assert.Equal("Victory!", results._titleLable.text);
            Assert.Equal("titleVictory", results._resultImage.spriteName);
            // A victory pays 4 gems: 20 + 4 = 24.
            Assert.Equal("x4", results._gemsLabel.text);
            Assert.Equal(24, GlobalDefines.Gems._displayValue);
            Assert.Equal(860, GlobalDefines.Score._displayValue);
            Assert.Equal("3/5", TroopStockOverlayFort.Instance._standardLabel.text);
            // The 860 is saved as the level's best score, and the level's achievement is reported
            // with 1f.
            Assert.Equal(860, ChallengeManager._pInstance.GetBattleInfo("Level_FO00OF")._pBestScore);
            Assert.Equal(1f, GameServicesFacade.Instance._achievements["Level_FO00OF"]);
            Assert.True(results.shareButton.activeSelf);
            // Only the first objective, the completed challenge, is green.
            Assert.Equal(new[] { Color.green, Color.grey, Color.grey }, Array.ConvertAll(results._objectives, objective => objective.color));
            Assert.Equal("Lose no more than 1 units", results.labelObjectives[1].text);
            // The score counter needs the 1.5 seconds to count up to 860.
            program.Run("wait 1.5");
            Assert.Equal("860", results._scoreCounter._scoreLabel.text);
            ResultsScreenUnitInfo legionary = Array.Find(results.playerUnitInfo, unit => unit.name == "LEGIONARY");
            // The legionary row is parented under the player grid with its head shown. Its count
            // x2 matches the two lost, and the six kills show as GAUL_WARRIOR x6 on the enemy
            // side.
            Assert.Equal(results.playerUIGridArea.transform, legionary.transform.parent);
            Assert.True(legionary._head.gameObject.activeSelf);
            Assert.Equal("x2", legionary._countLabel.text);
            Assert.Equal("x6", Array.Find(results.enemyUnitInfo, unit => unit.name == "GAUL_WARRIOR")._countLabel.text);
            // Only one unit type was lost, so the player grid holds a single row.
            Assert.Equal(1, results.playerUIGridArea.transform.childCount);

            List<FormDataEntry[]> page = null;
            // The callback has already run when the next line reads page, and that first page of
            // 20 high scores holds the saved 860.
            DatabaseManager.Instance.makeHighScoresRequest(0, 20, rows => page = rows, null);
            Assert.Contains(page, row => row[1]._value == "Marcus" && row[2]._value == "860");

            // Leaving for the scroll marks it as seen and clears the unit rows from the grid.
            program.Run("press Victory_Defeat.OnSharePressed", "press Victory_Defeat.OnScrollPressed");
            Assert.Equal("FrontEndFlow.StorySegmentScroll", Play.Location);
            Assert.False(ScrollManager.Instance._pIsSomethingNew);
            Assert.Equal(0, results.playerUIGridArea.transform.childCount);
        });
    }

    [Fact]
    public void DefeatKeepsTheBestScoreAndReportsNoAchievement() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            ChallengeManager._pInstance.GetBattleInfo("Level_FO00OF")._pBestScore = 1000;
            Victory_Defeat results = playBattle(program, "Defeat");
            Assert.Equal("Defeat", results._titleLable.text);
            Assert.Equal("titleDefeat", results._resultImage.spriteName);
            // Without the 500 for the win, the same battle scores 860 − 500 = 360, which is below
            // the stored 1000, so the best score is left as it is.
            Assert.Equal(360, GlobalDefines.Score._displayValue);
            Assert.Equal("x1", results._gemsLabel.text);
            Assert.Equal(1000, ChallengeManager._pInstance.GetBattleInfo("Level_FO00OF")._pBestScore);
            Assert.Empty(GameServicesFacade.Instance._achievements);
            Assert.False(results.shareButton.activeSelf);
            program.Run("press Victory_Defeat.OnReturnPressed");
            Assert.Equal("FrontEndFlow.BaseBuilding", Play.Location);
        });
    }

    [Fact]
    public void RetryCostsTenGemsOrGoesToNotEnoughGemsAndTheVideoRetryIsFreeOnce() {
        Play.Fresh(() => {
            Program program = Play.AtBase();
            Victory_Defeat results = playBattle(program, "Defeat");
            // The legionary count is taken before the retry so that the two lost ones can be seen
            // coming back.
            int legionaries = TroopManager.Instance.getTroop("LEGIONARY")._count;
            program.Run("press Victory_Defeat.OnRetryPressed");
            Assert.Equal("FrontEndFlow.BattleFlow.Level_FO00OF", Play.Location);
            // 20 + 1 gem for the defeat = 21, minus 10 for the retry = 11.
            Assert.Equal(11, GlobalDefines.Gems._displayValue);
            Assert.Equal(legionaries + 2, TroopManager.Instance.getTroop("LEGIONARY")._count);
            Assert.True(BattleObjectives.DO_SKIP_DIALOG);

            GlobalDefines.Gems.SubtractFromCurrency(5);
            // The total is now 7 gems, under the 10 a retry costs, so the retry goes to
            // NotEnoughGems and the continue button is disabled while that overlay is up.
            program.Run("goto FrontEndFlow.BattleFlow.Defeat", "press Victory_Defeat.OnRetryPressed");
            Assert.Equal("FrontEndFlow.BattleFlow.Defeat.NotEnoughGems", Play.Location);
            Assert.Equal(7, GlobalDefines.Gems._displayValue);
            Assert.False(results._continueButton.isEnabled);

            program.Run("goto FrontEndFlow.BattleFlow.Defeat");
            // Back on Defeat, the continue button works again and the retry label is in the error
            // colour because gems are short.
            Assert.True(results._continueButton.isEnabled);
            Assert.Equal(GlobalDefines.COLOR_ERROR, results._retryButtonLabel.color);
            // The video retry goes into the battle without the gem check, and once used its button
            // is hidden.
            program.Run("press Victory_Defeat.OnMovieRetryPressed");
            Assert.Equal("FrontEndFlow.BattleFlow.Level_FO00OF", Play.Location);
            program.Run("goto FrontEndFlow.BattleFlow.Defeat");
            Assert.False(results._retryMovieButton.gameObject.activeSelf);
        });
    }
}
