using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/*
 * Victory Defeat Screen - for after a battle is over, displays the results
 * 
 * This contains all the code to calcualte the stats to present the result of a battle.
 */

public class Victory_Defeat : ProjectScreenBase
{
	#region public constants

	/// <summary>
	/// Used for the charge, the enable check and the button label, so all three stay consistent.
	/// </summary>
	private const int RETRY_GEM_COST = 10;

	public const string VICTORY_IMAGE = "titleVictory";
	public const string DEFEAT_IMAGE = "titleDefeat";
	public const string TITLE_VICTORY = "Victory";
	public const string TITLE_DEFEAT = "Defeat";
	#endregion

	#region public data

	public UILabel _titleLable;
	public UISprite _resultImage;
	public GameObject shareButton;
	#endregion

	#region public objectives

	// labels for the challenges
	public UILabel[] labelObjectives;
	// sprites for the surrounding boxes
	public UISprite[] _objectives;

	#endregion

	#region public data

	// The retry button
	public UIButton _retryButton;
	public UILabel _retryButtonLabel;
	public UILabel _retryButtonLabelShadow;
	public UIButton _retryMovieButton;
	// The continue button
	public UIButton _continueButton;
	// Indicates whether teh new scroll has been unlocked this time.
	public UISprite _scrollUnlocked;
	// The more gems button - may be disabled.
	public UIButton _moreGemsButton;
	// The label that indicates how many gems the player has in total
	public UILabel _gemTotalLabel;
	public UILabel _gemTotalLabelShadow;
	// The scorecounter for displaying the tumbling score
	public ScoreCounter _scoreCounter;
	// The number of gems you have won plabel
	public UILabel _gemsLabel;
	public UIButton _gemsButton;

	public Color _notCompleteColour;
	public Color _completeColour;
	
	// Unit info lsits
	public UnityEngine.Transform playerUnitPoolTransform;
	public ResultsScreenUnitInfo[] playerUnitInfo;
	public UIGrid playerUIGridArea;
	public UnityEngine.Transform enemyUnitPoolTransform;
	public ResultsScreenUnitInfo[] enemyUnitInfo;
	public UIGrid enemyUIGridArea;
	#endregion

	#region private data
	private int _cumulativeScore = 0;
	private Dictionary<string, string> _logParameters = new Dictionary<string, string>();
	// The singleton instance of this class
	private static Victory_Defeat _instance = null;
	#endregion
	
	#region public interface

	/// The singleton instance for this object
	public static Victory_Defeat _pInstance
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
		_instance = null;
		// Unsubscribes the static event, matching the subscription in Start. Without this, a
		// destroyed screen would still receive callbacks.
		ScreenFacade._onLocationChangeComplete -= onLocationChange;
	}
	
	#endregion
	#region project screen base
	
	void Start()
	{
		ScreenFacade._onLocationChangeComplete += onLocationChange;
	}

	protected override void OnShowScreen ()
	{
		// The result comes from the flow location: a null FlowFacade or any location other than
		// VICTORY_LOCATION counts as a defeat.
		base.OnShowScreen ();
		// test result
		bool hasPlayerWon = Facades<FlowFacade>.Instance != null && Facades<FlowFacade>.Instance.CurrentLocation == VICTORY_LOCATION;
		bool isOnline = ExternalMessageHandler.Instance._pIsOnline;

		// Base score only. setObjectives adds 100 per challenge newly completed since
		// NUM_CHALLENGES_PRIOR and 100 per transient challenge, and must run before the clamp and
		// gem calculation below.
		_cumulativeScore = GameDefines.GlobalDefines.calculateScore(hasPlayerWon);
		
		// A fresh dictionary on every show, because setObjectives uses Add, which throws on keys
		// already present.
		_logParameters = new Dictionary<string, string>();
		
		Facades<TrackingFacade>.Instance.StopTimerMetric("Level " + ChallengeManager._pInstance._pCurrentChallengeSet, "Level Start");
		Facades<TrackingFacade>.Instance.LogMetric("Level " + ChallengeManager._pInstance._pCurrentChallengeSet, "Level Complete", false);
		
		if(hasPlayerWon) 
		{
			_logParameters.Add("Battle", TITLE_VICTORY);
			SoundManager.PlayConnection("WinMusic", false, 0);
		}
		else 
		{
			_logParameters.Add("Battle", TITLE_DEFEAT);
			SoundManager.PlayConnection("LoseMusic", false, 0);
		}
		
		if(_titleLable != null)
		{
			if(hasPlayerWon)
			{
				_titleLable.text = LocalisationFacade.Instance.GetString("MissionResults.Victory");
				_resultImage.spriteName = VICTORY_IMAGE;
			} else
			{
				_titleLable.text = LocalisationFacade.Instance.GetString("MissionResults.Defeat");
				_resultImage.spriteName = DEFEAT_IMAGE;
			}		
		}

		if(shareButton != null)
		{
			shareButton.SetActive(GameDefines.GlobalDefines.DO_ENABLE_FACEBOOK && hasPlayerWon && Facades<FacebookFacade>.Instance._pIsLoggedIn && isOnline);		
		}	
		
		// Set the objective statuses for this challenge
		setObjectives();	
		
		// Set the unit heads for this challenge
		setHeads();
		
		// Negative totals are clamped to 0 before gems, best score and the score currency are
		// applied.
		_cumulativeScore = Mathf.Max(0, _cumulativeScore);
		
		// One gem per full 200 points. For example, 450 gives 2 and 199 gives 0.
		int numGems = Mathf.FloorToInt(_cumulativeScore / 200.0f);
		
		ChallengeManager.BattleInfo battleInfo = ChallengeManager._pInstance.GetBattleInfo(GameDefines.GlobalDefines.LEVEL_SELECTED);

		// If this is the best score, remember it.
		if(_cumulativeScore > battleInfo._pBestScore)
		{
			// The best score is kept per battle and replaced only by a strictly higher one.
			battleInfo._pBestScore = _cumulativeScore;
		}
			
		// Add the score and assign gems
		GameDefines.GlobalDefines.Score.AddToCurrency(_cumulativeScore);
		GameDefines.GlobalDefines.Gems.AddToCurrency(numGems);

		// Set the Server achievements
		if(hasPlayerWon)
		{
			GameServicesFacade.Instance.reportAchievement(battleInfo.levelID, 1.0f);
		}
			
		// Buttons start enabled only when no overlay is showing over this screen.
		refreshButtons(!_pIsOverlayShowing);
		
		_scoreCounter.SetScore(_cumulativeScore, 0f);
		_gemsLabel.text = "x" + numGems.ToString();
		
		// Saved after the score, gems and best score have all been updated.
		DatabaseManager.Instance.saveUserData(null, null);
		
	}
	
	protected override void OnScreenExitComplete ()
	{

		// Return all heads to their holders.
		for(int i = 0; i < enemyUnitInfo.Length; ++i)
		{
			// Heads are moved back to their pools so the next showing starts from an empty grid.
			enemyUnitInfo[i].transform.parent = enemyUnitPoolTransform;
			enemyUnitInfo[i].transform.localPosition = Vector3.zero;
		}
			
		for(int i = 0; i < playerUnitInfo.Length; ++i)
		{
			playerUnitInfo[i].transform.parent = playerUnitPoolTransform;
			playerUnitInfo[i].transform.localPosition = Vector3.zero;
		}
	}

	#endregion
	#region buttons
	/// <summary>
	/// The free video retry button was pressed.  Show the video, then take the player back into the fight.
	/// </summary>

	public void OnMovieRetryPressed()
	{
		SoundGUIPress ();
		
		// Does nothing if no video is available.
		if(!TapjoyManager.Instance._pIsDirectPlayVideoAvalible)
		{
			return;
		}
		
		// Buttons are disabled during the video. onVideoComplete re-enables them on failure.
		refreshButtons(false);
		
		TapjoyManager.Instance.showDirectPlayVideoAd(onVideoComplete);
	}

	// The Resource Retry Button
	public void OnRetryPressed()
	{
		SoundGUIPress ();
		// On a failed subtraction the player is sent to buy gems and the mission is not replayed.
		if(!GameDefines.GlobalDefines.Gems.SubtractFromCurrency(RETRY_GEM_COST)) 
		{
			navigate("NotEnoughGems");
			return;
		}
		replayMission();		
	}
	
	// The gem icon was pressed - open the IAP overlay
	public void OnGemsPressed()
	{
		SoundGUIPress ();
		navigate("NotEnoughGems");
	}
	
	// They player has clicked on the Scroll Icon
	public void OnScrollPressed()
	{
		SoundGUIPress ();
		FlowFacade.SetFlowVariable("ReturnToBaseScreen","StorySegmentScroll");
		
		// Get the current story scroll index
		int storyIndex = ChallengeManager._pInstance._pCurrentChallengeSet;
		// The story scroll index is the current challenge set number.
		ScrollManager.Instance.scrollWasViewed(storyIndex);
		StorySegmentScroll.SCROLL_INDEX = storyIndex;
		
		// Return to base, showing the scroll.
		navigate("ReturnToBase");
		

	}
	
	// The player has pressed the share button
	public void OnSharePressed()
	{
		SoundGUIPress ();
		string name = LocalisationFacade.Instance.GetString("Share.Name");
		
		string caption = LocalisationFacade.Instance.GetString("Share.Caption");

		string summary = LocalisationFacade.Instance.GetString("Share.Summary");

		string url =  LocalisationFacade.Instance.GetString("Share.URL");

		string imageUrl =  LocalisationFacade.Instance.GetString("Share.ImageURL");
		TrackNextAction("Share");
		Facades<FacebookFacade>.Instance.Share(name,caption,summary,url,imageUrl);
	}
	
	public void OnReturnPressed()
	{
		SoundGUIBack ();
		FlowFacade.SetFlowVariable("ReturnToBaseScreen","BaseBuilding");
		TrackNextAction("Return To Base");
		navigate("ReturnToBase");
	}

	
	
	#endregion
	#region unit info
	
	// Searches the enemy unit infos for an object with the right name
	private ResultsScreenUnitInfo FindEnemyInfo(string name)
	{
		int enemyCount = enemyUnitInfo.Length;
		for(int i = 0; i < enemyCount; ++i)
		{
			if(enemyUnitInfo[i].name == name)
			{
				return enemyUnitInfo[i];
			}
		}
		return null;
	}
		
	private ResultsScreenUnitInfo FindUnitInfo(string name)
	{
		int unitCount = playerUnitInfo.Length;
		for(int i = 0; i < unitCount; ++i)
		{
			if(playerUnitInfo[i].name == name)
			{
				return playerUnitInfo[i];
			}
		}
		return null;
	}
	
	#endregion
	
	#region helper methods
	
	// Handler for when a video completes
	private void onVideoComplete(bool didFinishWithoutError)
	{
		if(didFinishWithoutError) 
		{
			// Static, so the free video retry stays used across screen instances for as long as
			// the flag is not reset.
			HAS_TAKEN_FREE_VIDEO_RETRY = true;
			replayMission();	
		}
		else 
		{
			refreshButtons(true);
		}

	}
	
	// Replay the mission
	private void replayMission()
	{
		
		Debug.Log("Replaying mission.");
		
		// Adds one troop per entry in TROOPS_LOST, so a type lost three times is restored three
		// times.
		int numTroops = GameDefines.GlobalDefines.TROOPS_LOST.Count;
		for(int i = 0; i < numTroops; ++i)
		{
			TroopManager.Instance.InstantlyAddTroop(GameDefines.GlobalDefines.TROOPS_LOST[i], 1);
		}
		
		// Reset static data, and dialog
		BattleObjectives.DO_SKIP_DIALOG = true;
		TrackNextAction("Retry");
		navigate("Retry");
	}
	
	// Called when the location changes
	void onLocationChange()
	{
		// The event fires for every location change, so hidden screens ignore it.
		if(!_isVisible)
		{
			return;
		}
		refreshButtons(!_pIsOverlayShowing);
	}
	
	public void RefreshButtons()
	{
		if(!_isVisible)
		{
			return;
		}
		// Keeps the continue button's current state while refreshing the gem dependent buttons and
		// labels.
		refreshButtons(_continueButton.isEnabled);		
	}
	
	// Enables buttons only if we have enough gems
	private void refreshButtons(bool doEnable)
	{	
		_continueButton.isEnabled = doEnable;
		
		// Once used, the video retry is hidden rather than shown disabled.
		if(HAS_TAKEN_FREE_VIDEO_RETRY)
		{
			_retryMovieButton.gameObject.SetActive(false);
		} else
		{
			_retryMovieButton.gameObject.SetActive(true);
			_retryMovieButton.isEnabled = doEnable && TapjoyManager.Instance._pIsDirectPlayVideoAvalible;
		}
		
		bool isOnline = Unibiller.Initialised && ExternalMessageHandler.Instance._pIsOnline;
		// Retry is allowed with at least RETRY_GEM_COST gems, or when billing is initialised and
		// online so gems can be bought. Pressing it short of gems leads to NotEnoughGems.
		_retryButton.isEnabled = doEnable && (isOnline || GameDefines.GlobalDefines.Gems._displayValue >= RETRY_GEM_COST);
		_moreGemsButton.isEnabled = isOnline && doEnable;
		_gemTotalLabel.text = GameDefines.GlobalDefines.Gems._displayValue.ToString();
		_gemTotalLabelShadow.text = _gemTotalLabel.text;
		
		// Label styling is skipped when the label is not assigned or the screen is hidden.
		if(_retryButtonLabel == null || !_isVisible) return;
		_retryButtonLabel.text = RETRY_GEM_COST.ToString();
		_retryButtonLabelShadow.text = _retryButtonLabel.text;
		// Disabled shows COLOR_DISABLED. Enabled with enough gems shows COLOR_NORMAL. Enabled only
		// through being online shows COLOR_ERROR.
		_retryButtonLabel.color = _retryButton.isEnabled ?
			GameDefines.GlobalDefines.Gems._displayValue >= RETRY_GEM_COST ?
				GameDefines.GlobalDefines.COLOR_NORMAL : GameDefines.GlobalDefines.COLOR_ERROR : GameDefines.GlobalDefines.COLOR_DISABLED;
	}

	// Set the unit heads
	private void setHeads()
	{
		Dictionary<string, int> unitsLost = BattleGameplayController._pInstance._pUnitsLost;

		// Heads appear staggered: the first at 1.3 seconds, then 1.6, 1.9 and so on.
		float delay = 1.3f;
		
		// Set the unit heads for each unit in the list of lost troops.
		foreach(KeyValuePair<string, int> pair in unitsLost)
		{
			Debug.Log("Unit lost: " + pair.Key + " = " + pair.Value);

			// CATO and MACRO entries get no head in the player grid.
			if(pair.Key == "CATO")
			    continue;

			if(pair.Key == "MACRO") 
			    continue;

			ResultsScreenUnitInfo unit = FindUnitInfo(pair.Key);
			
			if(unit == null)
				continue;

			// Reparented into the grid before Reposition lays the grid out.
			unit.transform.parent = playerUIGridArea.transform;
			unit.DisplayWithDelay(delay, pair.Value);
			
			delay += 0.3f;
		}
		playerUIGridArea.Reposition();

		
		ResultsScreenUnitInfo enemyInfo = FindEnemyInfo(BattleGameplayController._pInstance.enemyType);
		if(enemyInfo == null) 
		{
			return;
		}
		enemyInfo.transform.parent = enemyUIGridArea.transform;
		// The enemy head shows how many entries ENEMIES_KILLED holds, and appears with the same
		// delay as the first player head.
		enemyInfo.DisplayWithDelay(1.3f, GameDefines.GlobalDefines.ENEMIES_KILLED.Count);
		enemyUIGridArea.Reposition();
	}
	
	// Sets the objective boxes to the appropriate colour, according to whether or not the
	//  challenge was met
	private void setObjectives()
	{
		if(ChallengeManager._pInstance == null)
		{
			return;
		}
		
		ChallengeManager.BattleInfo battleInfo = ChallengeManager._pInstance.GetCurrentBattleInfo();
		
		if(battleInfo == null)
			return;
		
		// Hide the scroll unlock sprite if the scroll is not configured to unlock any more.
		if(ScrollManager.Instance._pIsDisabled)
		{
			// The scroll sprite shows only when more challenges are complete now than before this
			// battle. For example, prior 1 and now 1 shows nothing.
			_scrollUnlocked.gameObject.SetActive(false);
		}
		else
		{
			// The scroll unlock sprite is visible only if this was the first time the player has cleared the conditions for the previous set of challenges.
			//  Eg.  If previous challenges cleared = 0,  and this time 1/2 challenges are cleared, the scroll icon does not appear because the player has already seen the scroll.
			_scrollUnlocked.enabled = NUM_CHALLENGES_PRIOR < battleInfo._pNumChallengesComplete;
		}
		
		
		// First, work out how many challenges have been cleared this time that were not cleared
		// the previous time.
		_cumulativeScore += (battleInfo._pNumChallengesComplete - NUM_CHALLENGES_PRIOR) * 100;
		
		// Now add any extra bonuses that may have been made available through actions the player has taken in battle, eg. a power usage can earn an extra unit.
		_cumulativeScore += battleInfo._pNumChallengesCompleteTransient * 100;
		
		// Assumes exactly three challenge entries, three labels and three boxes.
		for(int i = 0; i < 3; ++i)
		{
			// Set the challenge string with the localised string, and inserting any params defined in the player file.
			string localisationString = LocalisationFacade.Instance.GetString(battleInfo.challengeInfo[i].challengeLocalisationString);
			localisationString = localisationString.Replace("[PARAM1]", battleInfo.challengeInfo[i].param1.ToString());
			localisationString = localisationString.Replace("[PARAM2]", battleInfo.challengeInfo[i].param2.ToString());
			labelObjectives[i].text = localisationString;
			
			_objectives[i].color = battleInfo.challengeInfo[i]._pHasCompleted ? _completeColour : _notCompleteColour;
			
			// Keys run "Challenge 1" to "Challenge 3".
			_logParameters.Add("Challenge " + (i + 1), battleInfo.challengeInfo[i]._pHasCompleted ? TITLE_VICTORY : TITLE_DEFEAT);
		}
		Facades<TrackingFacade>.Instance.LogParameterMetric("Level " + ChallengeManager._pInstance._pCurrentChallengeSet + " Complete", _logParameters);
	}
	
	private void TrackNextAction(string action)
	{
		var dict = new Dictionary<string, string>();
		dict.Add("Level " + ChallengeManager._pInstance._pCurrentChallengeSet, action);
		Facades<TrackingFacade>.Instance.LogParameterMetric("Level Completed: Next Action", dict);
	}
	#endregion
	#region static data
	/// <summary>
	/// Challenges completed before this battle, compared against the current count when the screen
	/// is shown.
	/// </summary>
	public static int NUM_CHALLENGES_PRIOR = 0;

	// Determines whether or not CATO lived.  This is so the breach image instead of the portal can be displayed.
	// This is only used by the HeroImage data class.
	public static bool CATO_LIVED = true;
	public static bool MACRO_LIVED = true;
		
	// The player may take one free video retry.  Capture the data in statics to persist it.
	public static bool HAS_TAKEN_FREE_VIDEO_RETRY = false;
	

	#endregion
	
	#region constants
	
	// Location reached when the player has won the battle
	private const string VICTORY_LOCATION = "FrontEndFlow.BattleFlow.Victory";
	#endregion
	
}
