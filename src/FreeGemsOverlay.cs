/*
 * Runs a screen that hands out free gems through an offer wall, a video ad and one-time social
 * follow buttons, and pops up a congratulations panel when gems arrive. TapjoyManager's
 * premium-currency event and the Twitter and Facebook handlers both lead into showCongratsPanel,
 * which locks every button until hideCongratsPanel unlocks them. The two hasDone flags come from
 * obscured prefs on each show, drive the banner texts, and keep each social button disabled once
 * used. PollUpdate re-applies button availability every poll, using the back button's enabled
 * state as the shared lock so a video or popup stays blocking.
 */
using UnityEngine;

public class FreeGemsOverlay : ProjectScreenBase
{
    // public members
    public UILabel _twitterBannerLabel;
    public UILabel _facebookBannerLabel;
    public UILabel _twitterBannerShadowLabel;
    public UILabel _facebookBannerShadowLabel;

    public UIButton _offersFourButton;
    public UIButton _videoFourButton;
    public UIButton _offersTwoButton;
    public UIButton _videoTwoButton;
    public UIButton _twitterButton;
    public UIButton _facebookButton;
    public UIButton _backButton;

    public UIWidget _congradulationsPopUp;
    public UILabel _congradualtionsBody;
    
    public UIWidget _fourBannerSetup;
    public UIWidget _twoBannerSetup;

    // private members
    private bool hasDoneTwitter;
    private bool hasDoneFacebook;
    /// <summary>
    /// Localised template for the popup body; GEMS_KEY is the token inside it that is replaced with
    /// the gem count.
    /// </summary>
    private const string YOUVE_BEEN_GIVEN_GEMS_KEY = "FreeGems.YouveBeenGivenXGems";
    private const string GEMS_KEY = "[X]";
    /// <summary>
    /// Used both as the localisation key for the not-done banner text and as the pref key whose
    /// presence marks the reward as claimed.
    /// </summary>
    private const string TWITTER_NOT_DONE_KEY = "FreeGems.TwitterBanner";
    private const string FACEBOOK_NOT_DONE_KEY = "FreeGems.FacebookBanner";
    private const string BANNER_DONE_KEY = "FreeGems.BannerDone";
    private const int TWITTER_GEMS = 10;
    private const int FACEBOOK_GEMS = 10;
    private const int VIDEO_GEMS = 10;

#region GENERAL_GAME_FUNTIONS
    private void Awake()
    {
        // Subscribed for the object's lifetime and removed in OnDestroy, so the static event holds
        // no reference to a destroyed overlay.
        TapjoyManager._onPremiumCurrencyGained += showCongratsPanel;
    }

    private void OnDestroy()
    {
        TapjoyManager._onPremiumCurrencyGained -= showCongratsPanel;
    }

    public override void PollUpdate()
    {
        // The back button is enabled exactly when the screen is unlocked, so passing its state
        // keeps any lock while refreshing offer and video availability from TapjoyManager.
        enableDisableButtons(_backButton.isEnabled);
    }

    protected override void OnShowScreen()
    {
        base.OnShowScreen();
        
        // Only the key's existence is checked, not its stored value, so a claim recorded by
        // SetBool counts as done on every later show.
        hasDoneTwitter = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(TWITTER_NOT_DONE_KEY);
        hasDoneFacebook = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(FACEBOOK_NOT_DONE_KEY);

        refreshBanners();

        hideCongratsPanel();

        // With Facebook enabled the four-button layout is shown, otherwise the two-button one;
        // both button sets are always updated, so either layout stays consistent.
        _fourBannerSetup.gameObject.SetActive(GameDefines.GlobalDefines.DO_ENABLE_FACEBOOK);
        _twoBannerSetup.gameObject.SetActive(!GameDefines.GlobalDefines.DO_ENABLE_FACEBOOK);
    }
#endregion

#region UI EVENTS
    public override void OnBackPressed()
    {
        ProjectScreenBase.SoundGUIBack();
        navigate("Back");
    }

    public void OnOffersPressed()
    {
        ProjectScreenBase.SoundGUIBack();
        TapjoyManager.Instance.showOfferwall();
    }

    public void OnVideoPressed()
    {
        ProjectScreenBase.SoundGUIBack();
        // Buttons stay locked until onVideoComplete runs, whatever the video's outcome.
        enableDisableButtons(false);
        TapjoyManager.Instance.showDirectPlayVideoAd(onVideoComplete);
    }

    public void OnTwitterPressed()
    {
        ProjectScreenBase.SoundGUIBack();
        openPrinomexWelraliaTwitter();

        // The reward is granted as soon as the link is opened, with no check that the user
        // followed; the pref and flag written below stop a second claim.
        GameDefines.GlobalDefines.Gems.AddToCurrency(TWITTER_GEMS);
        ResourcesOverlay.Instance.collectResourcesFrom(null);
        ResourcesOverlay.Instance.FlashGems();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(TWITTER_NOT_DONE_KEY, true);
        hasDoneTwitter = true;
        refreshBanners();
        showCongratsPanel("Gems", TWITTER_GEMS);
    }

    public void OnFacebookPressed()
    {
        ProjectScreenBase.SoundGUIBack();
        openPrinomexWelraliaWebpage();

        GameDefines.GlobalDefines.Gems.AddToCurrency(FACEBOOK_GEMS);
        ResourcesOverlay.Instance.collectResourcesFrom(null);
        ResourcesOverlay.Instance.FlashGems();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(FACEBOOK_NOT_DONE_KEY, true);
        hasDoneFacebook = true;
        refreshBanners();
        showCongratsPanel("Gems", FACEBOOK_GEMS);
    }

    private void onVideoComplete(bool didFinishWithoutError)
    {
        // The success flag is ignored: buttons are unlocked whether or not the video finished.
        enableDisableButtons(true);
    }

#endregion

#region UI

    private void refreshBanners()
    {
        // Claimed rewards show the shared done text; the shadow label is copied after so both
        // layers always match.
        _twitterBannerLabel.text = LocalisationFacade.Instance.GetString(hasDoneTwitter ? BANNER_DONE_KEY : TWITTER_NOT_DONE_KEY );
        _twitterBannerShadowLabel.text = _twitterBannerLabel.text;
        _facebookBannerLabel.text = LocalisationFacade.Instance.GetString(hasDoneFacebook ? BANNER_DONE_KEY : FACEBOOK_NOT_DONE_KEY);
        _facebookBannerShadowLabel.text = _facebookBannerLabel.text;
    }

    private void showCongratsPanel(string currencyName, int numGemsReceived)
    {
        // Currency events also arrive while the screen is hidden or for other currencies; those
        // are ignored, so the panel appears only for gems while visible.
        if (!_isVisible || currencyName != "Gems")
        {
            return;
        }

        enableDisableButtons(false);

        _congradulationsPopUp.gameObject.SetActive(true);


        string body = LocalisationFacade.Instance.GetString( YOUVE_BEEN_GIVEN_GEMS_KEY );
        // For example, with a reward of 10 the GEMS_KEY token in the localised body becomes "10".
        _congradualtionsBody.text = body.Replace(GEMS_KEY, numGemsReceived.ToString());
    }

    public void hideCongratsPanel()
    {
        _congradulationsPopUp.gameObject.SetActive(false);
        // Re-enabling here also unlocks the back button, which is what lets PollUpdate resume
        // normal availability.
        enableDisableButtons(true);
    }

    private void enableDisableButtons(bool doEnable)
    {
        // Each button is enabled only when doEnable is true and its own condition holds: a
        // connection for offers, a ready video for video, an unclaimed reward for each social
        // button.
        _offersFourButton.isEnabled = TapjoyManager.Instance._pIsConnected && doEnable;
        _offersTwoButton.isEnabled = TapjoyManager.Instance._pIsConnected && doEnable;
        _videoFourButton.isEnabled = TapjoyManager.Instance._pIsDirectPlayVideoAvalible && doEnable;
        _videoTwoButton.isEnabled = TapjoyManager.Instance._pIsDirectPlayVideoAvalible && doEnable;
        _twitterButton.isEnabled = !hasDoneTwitter && doEnable;
        _facebookButton.isEnabled = !hasDoneFacebook && doEnable;
        _backButton.isEnabled = doEnable;
    }
#endregion

#region SOCIAL_MEDIA
    private void openPrinomexWelraliaTwitter()
    {
        // Opens the installed app's own link scheme when it is present, otherwise the web page in
        // the browser.
        if (checkPackageAppIsPresent("com.twitter.android"))
        {
            Application.OpenURL("twitter://user?screen_name=examplestudiogames");
        }
        else
        {
            Application.OpenURL("http://twitter.com/examplestudiogames");
        }
    }

    private void openPrinomexWelraliaWebpage()
    {
        if (checkPackageAppIsPresent("com.facebook.katana"))
        {
            Application.OpenURL("fb://page/100000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/officialexampleauthor");
        }
    }

    private bool checkPackageAppIsPresent(string package)
    {
        // Walks the Android PackageManager's installed package list through JNI and compares each
        // packageName in turn, returning on the first match; CompareTo returning 0 is treated as
        // equal.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = installedPackages.Call<int>("size");

        for (int x = 0; x < size; x++)
        {
            AndroidJavaObject apackage = installedPackages.Call<AndroidJavaObject>("get", x);
            string currentPackage = apackage.Get<string>("packageName");
            if (currentPackage.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

#endregion
}
