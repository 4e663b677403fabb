/*
 * Runs the level selection screen: it unlocks level buttons by progress, flashes the newest
 * unlocked level, and routes a chosen level into battle setup. LEVEL_IDS and _levelButtons share
 * the same index, so button i shows level i. setLevelButtonsLocked runs on every show and leaves
 * _currentLevel at the last unlocked index, which PollUpdate flashes. A choice goes through
 * onLevelPressed, which stores the level in several global places and asks LoadingWQuote to hold
 * its loading screen.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LevelSelect : ProjectScreenBase
{
    private static LevelSelect _instance;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no LevelSelect exists.
    /// </summary>
    public static LevelSelect Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// When true, every level button is enabled regardless of progress.
    /// </summary>
    public static ObscuredBool _unlockAllLevels;

    private static string[] LEVEL_IDS = new string[]
        {
        "Level_FO00OF",
        "Level_FO01DE",
        "Level_FO02OF",
        "Level_FO03AM",
        "Level_FO04AM",
        "Level_FO05TA",
        "Level_CO06OF",
        "Level_AD07OF",
        "Level_AD08DE",
        "Level_CO09TA",
        "Level_AD10OF",
        "Level_FO11OF",
        };

    public LevelButton[] _levelButtons;
	public UIButton _backButton;

    private int _currentLevel;
    private bool wasDown = false;
    
    private void Update()
    {
		UpdateBackButton ();

        // Only in the editor or web player: holding 4 and 2 together unlocks every level and adds
        // one of each of three troops; wasDown makes this fire once per hold rather than every
        // frame.
        if ((Application.isEditor || Application.isWebPlayer) && (Input.GetKey(KeyCode.Alpha4) && Input.GetKey(KeyCode.Alpha2)))
        {
            if (!wasDown)
            {
                wasDown = true;
                _unlockAllLevels = true;
                setLevelButtonsLocked();
                TroopManager.Instance.InstantlyAddTroop("VELITES", 1);
                TroopManager.Instance.InstantlyAddTroop("LEGIONARY", 1);
                TroopManager.Instance.InstantlyAddTroop("AUXILIARY", 1);
                TroopStockOverlayFort.Instance.RefreshBar();
            }
        }
        else
        {
            wasDown = false;
        }
    }

    protected override void OnShowScreen()
    {
        base.OnShowScreen();

        Victory_Defeat.HAS_TAKEN_FREE_VIDEO_RETRY = false;
        FlowFacade.SetFlowVariable("ReturnToBaseScreen", "BaseBuilding");
        setLevelButtonsLocked();
    }

    public override void PollUpdate()
    {
        _levelButtons[_currentLevel].buttonFlash();
    }

    public void OnLevelPressed(string levelId)
    {
        // Maps a level id to its index; an unknown id does nothing.
        for (int i = 0; i < LEVEL_IDS.Length; i++)
        {
            if (LEVEL_IDS[i] == levelId)
            {
                onLevelPressed(i);
                return;
            }
        }
    }

    public override void OnBackPressed()
    {
		// Back is ignored while an overlay is showing, matching the disabled back button.
		if (_pIsOverlayShowing) 
		{
			return;
		}

        BaseBuilding.Instance.suspendRaycast();
        ProjectScreenBase.SoundGUIBack();
        FlowFacade.SetFlowVariable("ReturnToBaseScreen", "BaseBuilding");
        navigate("Back");
    }

    public void onLevelPressed(int levelIdx)
    {
        Facades<TrackingFacade>.Instance.setMetricData("Level", "Level " + levelIdx);
        ProjectScreenBase.SoundGUIPress();

        BattleObjectives.DO_SKIP_DIALOG = false;
        ChallengeManager._pInstance.SelectChallenge(LEVEL_IDS[levelIdx]);
        FlowFacade.SetFlowVariable("LevelSelected", new LitJson.JsonData(LEVEL_IDS[levelIdx]));
        GameDefines.GlobalDefines.LEVEL_SELECTED = LEVEL_IDS[levelIdx];
        // Makes LoadingWQuote create its pauser so loading waits for the player to press continue.
        LoadingWQuote.DO_PAUSE_LOADING = true;

		// Level 0 always turns skirmish mode off and goes to the tutorial route; all later levels
		// go through the story-or-skirmish choice.
		if (levelIdx == 0) 
		{
			SkirmishManager.Instance._pIsSkirmishMode = false;
			navigate("StartLevelTutorial");
			
		}
		else 
		{
			navigate("StoryOrSkirmish");
		}
    }

    private void setLevelButtonsLocked()
    {
        if (_levelButtons == null || _levelButtons.Length == 0)
        {
            return;
        }

        // Level 1 is always available
        _levelButtons[0].enableButton(true);
        _levelButtons[0].configureButton(LEVEL_IDS[0]);
        if (_levelButtons.Length == 1)
        {
            return;
        }

        ChallengeManager.BattleInfo lastBattle;
        bool unlockLocked = _unlockAllLevels;

        for (int i = 1; i < _levelButtons.Length; i++)
        {
            if (_levelButtons[i] == null)
            {
                continue;
            }

            _levelButtons[i].configureButton(LEVEL_IDS[i]);
            if (unlockLocked)
            {
                _levelButtons[i].enableButton(true);
                continue;
            }

            // Level i unlocks when level i-1 has battle info with at least one completed challenge
            // entry; missing info keeps it locked.
            lastBattle = ChallengeManager._pInstance.GetBattleInfo(LEVEL_IDS[i - 1]);
            if (lastBattle == null)
            {
                _levelButtons[i].enableButton(false);
                continue;
            }

            bool hasCompletedInvasion = false;

            for (int j = 0; j < lastBattle.challengeInfo.Length; j++)
            {
                if (lastBattle.challengeInfo[j] == null || !lastBattle.challengeInfo[j]._pHasCompleted)
                {
                    continue;
                }

                hasCompletedInvasion = true;
                break;
            }

            _levelButtons[i].enableButton(hasCompletedInvasion);
            if (hasCompletedInvasion)
            {
                // Ends as the last unlocked index; when no later level is unlocked it keeps its
                // previous value.
                _currentLevel = i;
            }
        }
    }

	private void UpdateBackButton()
	{
		// Writes only when the state is out of step, leaving the back button enabled exactly when
		// no overlay is showing.
		if (_backButton.isEnabled == _pIsOverlayShowing) 
		{
			_backButton.isEnabled = !_pIsOverlayShowing;
		}
	}
}
