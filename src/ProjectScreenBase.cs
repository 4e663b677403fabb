using UnityEngine;

/// <summary>
/// Base of every front-end screen: ScreenFacade shows and hides it as the flow changes location and
/// polls it while shown; the screen moves the flow on with navigate.
/// </summary>
public class ProjectScreenBase : MonoBehaviour {
    private const string BASE_BUILDING_LOCATION = "FrontEndFlow.BaseBuilding";

    protected bool _isVisible;

    public bool _pIsVisible { get { return _isVisible; } }

    /// <summary>True while the flow is on a child location of a screen's location.</summary>
    public static bool _pIsOverlayShowing {
        get { return Facades<FlowFacade>.Instance != null && Facades<FlowFacade>.Instance._pIsOverlayShowing; }
    }

    public static bool _pIsBaseBuildingLocation {
        get { return Facades<FlowFacade>.Instance != null && Facades<FlowFacade>.Instance.CurrentLocation == BASE_BUILDING_LOCATION; }
    }

    public static void SoundGUIPress() {
        SFXTriggerManager.Instance.Fire("GUIPress");
    }

    public static void SoundGUIBack() {
        SFXTriggerManager.Instance.Fire("GUIBack");
    }

    public void showScreen() {
        _isVisible = true;
        gameObject.SetActive(true);
        OnShowScreen();
    }

    public void hideScreen() {
        _isVisible = false;
        gameObject.SetActive(false);
        OnScreenExitComplete();
    }

    protected virtual void Update() {
    }

    /// <summary>Called by ScreenFacade at a fixed interval while the screen is shown.</summary>
    public virtual void PollUpdate() {
    }

    protected virtual void OnShowScreen() {
    }

    protected virtual void OnScreenExitComplete() {
    }

    public virtual void OnBackPressed() {
        SoundGUIBack();
        navigate("Back");
    }

    protected void navigate(string transition) {
        Facades<FlowFacade>.Instance.Navigate(transition);
    }
}
