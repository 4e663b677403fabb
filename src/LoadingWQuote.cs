/*
 * Runs the loading screen: it cycles shuffled localised action lines, shows either a tip or a
 * quote, and can hold loading until the player presses continue. Action strings are loaded once in
 * Awake, shuffled on each show, and rotated one per second by Update. When DO_PAUSE_LOADING is set
 * on show, a persistent object carrying a LoadingInitialisationPauser is made; onContinuePressed
 * removes it from InitialisationFacade's queue, destroys it and clears the flag. showTip falls
 * back to showQuote whenever any tip part is missing, and showQuote resets every tip-only panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingWQuote : ProjectScreenBase 
{
    public UILabel _actionLabel;
    public UILabel _quoteLabel;
    public UILabel _quoteTitleLabel;
    public UIButton _continueButton;
    public UISprite _loadingImagePanel;
    public UITexture _loadingTipTexture;
    public UITexture _fullBookPromo;

    public UITexture _tipsUnitPanel;
    public UISprite _tipsUnitPanelUnit;
    public UILabel _tipsUnitPanelAttack;
    public UILabel _tipsUnitPanelHealth;
    public UILabel _tipsUnitPanelAttackShadow;
    public UILabel _tipsUnitPanelHealthShadow;
    

    private int _counter;
    private const string ACTION_PATH = "Loading.Action_{0}";
    private const int MAX_ACTIONS = 10;
    
    private const int NUM_ACTIONS = 3;
    private int _actionIndex;
    private const float ACTION_TIME = 1.0f;
    private float _lastAction;
    
    private LoadingInitialisationPauser _pauser;
    public static bool DO_PAUSE_LOADING = false;

    private List<string> _allActions = new List<string>();

    private void Awake()
    {
        for (int i = 0; i < MAX_ACTIONS; i++)
        {
            // Keys are zero-padded to two digits, for example index 3 reads "Loading.Action_03".
            _allActions.Add(LocalisationFacade.Instance.GetString(string.Format(ACTION_PATH, i.ToString("d2"))));
        }
    }

    protected override void Update()
    {
        base.Update();
        updateActionLabel();
    }

    private void updateActionLabel()
    {
        if (RealTime.time - _lastAction < ACTION_TIME)
        {
            return;
        }
        
        _lastAction = RealTime.time;
        // Shows the current line, then advances and wraps to 0 after MAX_ACTIONS.
        _actionLabel.text = _allActions[_actionIndex];
        _actionIndex++;
        
        if (_actionIndex >= MAX_ACTIONS)
        {
            _actionIndex = 0;
        }
    }

    protected override void OnShowScreen()
    {
        _counter = 0;

		base.OnShowScreen();

        _lastAction = RealTime.time;


        for (int i = 0; i < _allActions.Count; i++)
        {
            string temp = _allActions[i];
            // Swaps each slot with a random one from i to the end (Random.Range's int maximum is
            // exclusive), giving a uniform shuffle per show.
            int ind = Random.Range(i, _allActions.Count);
            _allActions[i] = _allActions[ind];
            _allActions[ind] = temp;
        }

        _actionLabel.gameObject.SetActive(true);
        _actionLabel.text = _allActions[0];

        if (DO_PAUSE_LOADING)
        {
            GameObject pauserGO = new GameObject("InitilaisationPauser");
            // Kept across scene loads so the pause outlives the loading screen's scene change.
            DontDestroyOnLoad(pauserGO);
            _pauser = pauserGO.AddComponent<LoadingInitialisationPauser>();
        }
        
        _continueButton.gameObject.SetActive(false);

        // Even chance of a tip or a quote.
        if (Random.value > 0.5f)
        {
            showTip();
        }
        else
        {
            showQuote();
        }
    }

    protected override void OnScreenExitComplete()
    {
        _loadingTipTexture.mainTexture = null;
    }

    private void showTip()
    {
        TipsManager.TipEntry tipEntry = TipsManager.Instance.requestNextTip();

        // Without a tip or the texture manager the quote is shown instead.
        if (tipEntry == null || LoadingTextureManager.Instance == null)
        {
            showQuote();
            return;
        }


        _loadingImagePanel.gameObject.SetActive(false);
        if (string.IsNullOrEmpty(tipEntry.localisedTitleText))
        {
            _quoteTitleLabel.gameObject.SetActive(false);
        }
        else
        {
            _quoteTitleLabel.gameObject.SetActive(true);
            _quoteTitleLabel.text = "[b]" + tipEntry.localisedTitleText + "[/b]";
        }


        if (string.IsNullOrEmpty(tipEntry.imageResourceName))
        {
            _loadingTipTexture.gameObject.SetActive(false);
            _fullBookPromo.gameObject.SetActive(false);
            
        }
        else if (tipEntry.imageResourceName != "WelraliaBook")
        {
            _fullBookPromo.gameObject.SetActive(false);
            _loadingTipTexture.gameObject.SetActive(true);
            Texture2D tempTex = LoadingTextureManager.Instance.getTexture(tipEntry.imageResourceName);

            if (tempTex == null)
            {
                // A failed fallback can come after panels were already changed; showQuote resets
                // them all.
                showQuote();
                return;
            }

            _loadingTipTexture.mainTexture = tempTex;
            _loadingTipTexture.SetDimensions(tempTex.width, tempTex.height);
        }
        else
        {
            _loadingTipTexture.gameObject.SetActive(false);
            _fullBookPromo.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(tipEntry.unitIdToShow))
        {
            _tipsUnitPanel.gameObject.SetActive(false);
            
        }
        else
        {
            _tipsUnitPanel.gameObject.SetActive(true);
            TroopData troopData = TroopManager.Instance.getTroop(tipEntry.unitIdToShow);

            if (troopData == null)
            {
                showQuote();
                return;
            }

            _tipsUnitPanelUnit.spriteName = troopData._name;
            _tipsUnitPanelAttack.text = troopData._combatStats._attack.ToString();
            _tipsUnitPanelAttackShadow.text = _tipsUnitPanelAttack.text;
            _tipsUnitPanelHealth.text = troopData._combatStats._hitPoints.ToString();
            _tipsUnitPanelHealthShadow.text = _tipsUnitPanelHealth.text;
        }

        _quoteLabel.text = tipEntry.localisedText;
    }

    private void showQuote()
    {
        _loadingImagePanel.gameObject.SetActive(true);
        _loadingTipTexture.gameObject.SetActive(false);
        _fullBookPromo.gameObject.SetActive(false);
        _tipsUnitPanel.gameObject.SetActive(false);
        _quoteTitleLabel.gameObject.SetActive(false);

        _quoteLabel.text = QuoteManager.Instance.requestNextQuote();
    }

    private void OnLoadCompleted()
    {
        _continueButton.gameObject.SetActive(true);
        _actionLabel.gameObject.SetActive(false);
    }

    public void onContinuePressed()
    {
        // Does nothing when no pause was requested for this show.
        if (_pauser == null)
        {
            return;
        }

        InitialisationFacade.Instance.removeFromQueue(_pauser);
        Destroy(_pauser.gameObject);
        DO_PAUSE_LOADING = false;
    }
}
