using System.Collections.Generic;
using FrontEndFlow;
using LitJson;
using UnityEngine;

/// <summary>
/// Moves the front end between the locations of the flow data. A transition is looked up on the
/// current location, then on its parents; a target may hold [Variable], filled from the flow
/// variables. Locations are dotted names, and a child of a screen's location is an overlay on it.
/// </summary>
public class FlowFacade : MonoBehaviour {
    private const string FLOW_DATA = "Flow";
    private const string LOADING_COMPLETE = "Complete";

    private static Dictionary<string, JsonData> _variables = new Dictionary<string, JsonData>();

    private FlowData _data;
    private Dictionary<string, FlowLocation> _locations = new Dictionary<string, FlowLocation>();

    public string CurrentLocation { get; private set; }

    public bool _pIsOverlayShowing {
        get {
            for (string location = parentOf(CurrentLocation); location != null; location = parentOf(location)) {
                FlowLocation parent;
                if (_locations.TryGetValue(location, out parent) && parent._screen != null) {
                    return true;
                }
            }
            return false;
        }
    }

    public static void SetFlowVariable(string name, JsonData value) {
        _variables[name] = value;
    }

    void Awake() {
        Facades<FlowFacade>.Instance = this;
        _data = JsonMapper.ToObject<FlowData>(Resources.Load<TextAsset>(FLOW_DATA).text);
        foreach (FlowLocation location in _data._locations) {
            _locations[location._name] = location;
        }
        foreach (KeyValuePair<string, string> variable in _data._variables) {
            SetFlowVariable(variable.Key, variable.Value);
        }
    }

    void Start() {
        EnterLocation(_data._startLocation);
    }

    void Update() {
        // No scene loads in this build, so a loading location is done once nothing is left
        // initialising.
        if (_locations[CurrentLocation]._isLoading && InitialisationFacade.Instance._pIsQueueEmpty) {
            Navigate(LOADING_COMPLETE);
        }
    }

    public void Navigate(string transition) {
        for (string location = CurrentLocation; location != null; location = parentOf(location)) {
            FlowLocation data;
            string target;
            if (_locations.TryGetValue(location, out data) && data._transitions != null && data._transitions.TryGetValue(transition, out target)) {
                foreach (KeyValuePair<string, JsonData> variable in _variables) {
                    target = target.Replace("[" + variable.Key + "]", (string)variable.Value);
                }
                EnterLocation(target);
                return;
            }
        }
        Debug.Log("FlowFacade: no transition [" + transition + "] from " + CurrentLocation);
    }

    /// <summary>Shows the location's screen over those of its parents; a loading screen hears at once that its level has loaded.</summary>
    public void EnterLocation(string name) {
        FlowLocation location;
        if (!_locations.TryGetValue(name, out location)) {
            Debug.Log("FlowFacade: no location " + name);
            return;
        }
        CurrentLocation = name;
        List<string> screens = new List<string>();
        for (string shown = name; shown != null; shown = parentOf(shown)) {
            if (_locations.ContainsKey(shown) && _locations[shown]._screen != null) {
                screens.Insert(0, _locations[shown]._screen);
            }
        }
        ScreenFacade.Instance.showScreens(screens);
        if (location._isLoading && CurrentLocation == name) {
            ScreenFacade.Instance.getScreen(location._screen).SendMessage("OnLoadCompleted");
        }
    }

    private static string parentOf(string location) {
        int dot = location == null ? -1 : location.LastIndexOf('.');
        return dot < 0 ? null : location.Substring(0, dot);
    }
}
