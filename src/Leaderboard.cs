/*
 * Runs a paged leaderboard screen that shows global or friends' scores in a fixed set of rows,
 * with a spinning loading indicator. Every request goes through DatabaseManager with a start index
 * and the row count as page size, and sends both success and failure to refreshRows. _isGlobal
 * picks the data source, _isTop picks whether the my-score or top-scores toggle button is shown,
 * and _currentDisplayIndex is the zero-based start of the current page. After each response
 * refreshRows rebases that index on the first row's position and refreshButtons derives the tab
 * and button states from these three fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leaderboard : ProjectScreenBase
{
    /// <summary>
    /// The number of rows is also the page size for every request and for the Up and Down steps.
    /// </summary>
    public LeaderboardRow[] _rows;

    private bool _isGlobal = true;
    private bool _isTop = true;

    public UIButton _friendsButton;
    public UIButton _highScoresButton;
    public UIButton _myScoreButton;
    public UIButton _topScoresButton;

    public UIButton _upButton;
    public UIButton _downButton;

    public UISprite _panelLeft;
    public UISprite _panelRight;

    public UISprite _tabLeft;
    public UISprite _tabRight;

    public UIWidget _widgetLeft;
    public UIWidget _widgetRight;

    public UISprite _spinner;

    /// <summary>
    /// Degrees the spinner turns per step and seconds between steps; for example -60 every 0.5s
    /// gives a full turn in about 3s.
    /// </summary>
    public float _deltaAngle = -60;
    public float _spinnerCycleWait = 0.5f;

    private float _lastCycleTime;
    private Transform _spinnerAnchor;

    private int _currentDisplayIndex = 0;

    private void Awake()
    {
        _lastCycleTime = Time.realtimeSinceStartup;

        _spinnerAnchor = _spinner.transform;
    }

    protected override void Update()
    {
        base.Update();

        // A step happens once real time passes _lastCycleTime plus 0.01s; _lastCycleTime is then
        // set _spinnerCycleWait ahead, so steps are spaced by about that wait.
        float clampedUpdateTime = _lastCycleTime + 0.01f;

        if (Time.realtimeSinceStartup > clampedUpdateTime)
        {
            if (Time.realtimeSinceStartup > clampedUpdateTime)
            {
                _lastCycleTime = Time.realtimeSinceStartup + _spinnerCycleWait;
            }
            else
            {
                _lastCycleTime = clampedUpdateTime;
            }

            if (_spinnerAnchor != null)
            {
                _spinnerAnchor.rotation = Quaternion.Euler(0, 0, _spinnerAnchor.rotation.eulerAngles.z + _deltaAngle);
            }
        }

        PersonalLogs.KayLog("SPINNING:" + _spinnerAnchor.rotation, null);

    }

#region OVERRIDES

    protected override void OnShowScreen()
    {
        base.OnShowScreen();

        _isGlobal = true;
        _isTop = true;

        // Starts every visit on the first page of global high scores.
        OnHighScoresPressed();

        // Called while the request is pending, so the spinner shows until refreshRows turns it
        // off.
        refreshButtons();
    }
#endregion

    public void FlipTabs(bool isTabLeft)
    {
        _panelLeft.gameObject.SetActive(isTabLeft);
        _panelRight.gameObject.SetActive(!isTabLeft);

        _tabLeft.gameObject.SetActive(isTabLeft);
        _tabRight.gameObject.SetActive(!isTabLeft);

        // The selected side is drawn above the other (depth 5 over 3) and in the normal colour;
        // the other is dimmed.
        _widgetLeft.depth = isTabLeft ? 5 : 3;
        _widgetRight.depth = isTabLeft ? 3 : 5;

        _widgetLeft.color = isTabLeft ? GameDefines.GlobalDefines.COLOR_NORMAL : GameDefines.GlobalDefines.COLOR_DISABLED;
        _widgetRight.color = !isTabLeft ? GameDefines.GlobalDefines.COLOR_NORMAL : GameDefines.GlobalDefines.COLOR_DISABLED;
    }

#region UI_EVENTS
    public void OnFriendsPressed()
    {
        ProjectScreenBase.SoundGUIPress();

        _currentDisplayIndex = 0;
        _isTop = true;
        clearRows();
        makeFriendsScoresRequest();
    }

    public void OnHighScoresPressed()
    {
        ProjectScreenBase.SoundGUIPress();

        _currentDisplayIndex = 0;
        _isTop = true;
        clearRows();
        makeHighScoresRequest();
    }

    public void OnMyScorePressed()
    {
        ProjectScreenBase.SoundGUIPress();

        clearRows();
        // No index or flag reset here: makeMyScoreRequest sets them itself.
        makeMyScoreRequest();
    }

    public void OnTopScorePressed()
    {
        ProjectScreenBase.SoundGUIPress();

        clearRows();
        makeTopScoreRequest();
    }

    public void OnUpPressed()
    {
        // Nothing before the first page; moveOnCurrent also clamps at 0.
        if (_currentDisplayIndex <= 0)
        {
            return;
        }

        // For example, with 8 rows and index 20 the next page starts at 12.
        moveOnCurrent(-_rows.Length);
    }

    public void OnDownPressed()
    {
        // Down has no upper check; it is only enabled when the last row is filled.
        moveOnCurrent(_rows.Length);
    }

    public override void OnBackPressed()
    {
        BaseBuilding.Instance.suspendRaycast();
        base.OnBackPressed();
    }
#endregion

#region PRIVATE
    private void moveOnCurrent(int indexChange)
    {
        // Clamped at 0 so paging up from a partial offset lands on the first page instead of a
        // negative start.
        _currentDisplayIndex = Mathf.Max(0, _currentDisplayIndex + indexChange);

        ProjectScreenBase.SoundGUIPress();

        clearRows();

        // Stays in the current source; these calls keep _isGlobal as it is.
        if (_isGlobal)
        {
            makeHighScoresRequest();
        }
        else
        {
            makeFriendsScoresRequest();
        }
    }

    private void makeTopScoreRequest()
    {
        _isTop = true;
        _currentDisplayIndex = 0;
        disableAll();

        if (_isGlobal)
        {
            DatabaseManager.Instance.makeHighScoresRequest(0, _rows.Length, refreshRows, refreshRows);
        }
        else
        {
            DatabaseManager.Instance.makeFriendsScoresRequest(0, _rows.Length, refreshRows, refreshRows);
        }
    }

    private void makeMyScoreRequest()
    {
        _isTop = false;
        // -1 is passed as the start index to both request methods, and refreshRows then replaces
        // it with the first returned position.
        _currentDisplayIndex = -1;
        disableAll();

        if (_isGlobal)
        {
            DatabaseManager.Instance.makeHighScoresRequest(-1, _rows.Length, refreshRows, refreshRows);
        }
        else
        {
            DatabaseManager.Instance.makeFriendsScoresRequest(-1, _rows.Length, refreshRows, refreshRows);
        }
    }

    private void makeHighScoresRequest()
    {
        _isGlobal = true;
        disableAll();
        DatabaseManager.Instance.makeHighScoresRequest(_currentDisplayIndex, _rows.Length, refreshRows, refreshRows);
    }

    private void makeFriendsScoresRequest()
    {
        _isGlobal = false;
        disableAll();
        DatabaseManager.Instance.makeFriendsScoresRequest(_currentDisplayIndex, _rows.Length, refreshRows, refreshRows);
    }

    private void refreshButtons()
    {
        ActivateLoadingSpinner(true);
        // Friends are offered only from the global view and when the friends list is valid; high
        // scores only from the friends view.
        _friendsButton.isEnabled = Facades<FacebookFacade>.Instance._pIsFriendsListValid && _isGlobal;
        _highScoresButton.isEnabled = !_isGlobal;
        
        // The left tab stands for the friends view, the right for global.
        FlipTabs(!_isGlobal);

        _myScoreButton.gameObject.SetActive(_isTop);
        _myScoreButton.isEnabled = _isTop;
        _topScoresButton.gameObject.SetActive(!_isTop);
        _topScoresButton.isEnabled = !_isTop;
        _upButton.isEnabled = _currentDisplayIndex > 0;
        // Down is enabled only if the last row is active, meaning the previous response filled a
        // whole page.
        _downButton.isEnabled = _rows[_rows.Length - 1] != null && _rows[_rows.Length - 1].gameObject.activeInHierarchy;
    }

    private void disableAll()
    {
        // Locks every control while a request is pending so no second request can start over it.
        ActivateLoadingSpinner(true);
        _friendsButton.isEnabled = false;
        _highScoresButton.isEnabled = false;

        _myScoreButton.isEnabled = false;
        _topScoresButton.isEnabled = false;

        _upButton.isEnabled = false;
        _downButton.isEnabled = false;
    }

    private void clearRows()
    {
        if (_rows == null || _rows.Length == 0)
        {
            return;
        }

        for (int x = 0; x < _rows.Length; x++)
        {
            _rows[x].gameObject.SetActive(false);
        }
    }

    private void refreshRows(List<FormDataEntry[]> allPlayerData)
    {

        // Skips late responses that arrive after the screen is closed.
        if (!gameObject.activeInHierarchy || _rows == null || _rows.Length == 0)
        {
            return;
        }

        // On empty or failed data the rows stay cleared; the spinner stops and the buttons follow the
        // index, so Up leads back from an empty page.
        if (allPlayerData == null || allPlayerData.Count == 0)
        {
            refreshButtons();
            ActivateLoadingSpinner(false);
            return;
        }

        for (int x = 0; x < _rows.Length; x++)
        {
            // Rows past the returned count, or with null or empty entries, are hidden, so a short
            // last page shows only its filled rows.
            if (x >= allPlayerData.Count || allPlayerData[x] == null || allPlayerData[x].Length == 0)
            {

                _rows[x].gameObject.SetActive(false);
            }
            else
            {
                _rows[x].gameObject.SetActive(true);
                _rows[x].populateBar(allPlayerData[x]);
            }
        }

        // For example, a first row at position 21 sets the index to 20, so the next paging and the
        // Up button follow what was actually returned.
        _currentDisplayIndex = _rows[0]._position - 1;

        refreshButtons();

        ActivateLoadingSpinner(false);
    }

    /// <summary>
    /// Activates the loading spinner.
    /// </summary>
    private void ActivateLoadingSpinner(bool isActive)
    {
        _spinner.gameObject.SetActive(isActive);
    }

#endregion
}
