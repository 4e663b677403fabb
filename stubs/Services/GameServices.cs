// Stand-ins for Google Play games services, the ad network and analytics: sign-in always
// succeeds, the services' own screens only print, and achievements and metrics are recorded and
// printed.
using System.Collections.Generic;
using UnityEngine;

public class GameServicesFacade : MonoBehaviour {
    private static GameServicesFacade _instance;

    public static GameServicesFacade Instance { get { return _instance; } }

    public Dictionary<string, float> _achievements = new Dictionary<string, float>();

    public bool _pIsSignedIn { get; private set; }

    void Awake() {
        _instance = this;
    }

    public void signIn() {
        _pIsSignedIn = true;
        Debug.Log("Game services: signed in");
    }

    public void showAchievementUI() {
        Debug.Log("Game services: achievements shown");
    }

    public void showLeaderboardUI(string leaderboardId) {
        Debug.Log("Game services: leaderboard shown [" + leaderboardId + "]");
    }

    public void reportAchievement(string achievementId, float progress) {
        _achievements[achievementId] = progress;
        Debug.Log("Game services: achievement " + achievementId + " at " + progress);
    }
}

public class AdFacade : MonoBehaviour {
    private static AdFacade _instance;

    public static AdFacade Instance { get { return _instance; } }

    public bool _pAreAdsEnabled = true;

    void Awake() {
        _instance = this;
    }

    public void permanentlyDisableAdsOnThisDevice() {
        _pAreAdsEnabled = false;
        Debug.Log("Ads: turned off on this device");
    }
}

public class TrackingFacade : MonoBehaviour {
    public List<string> _metrics = new List<string>();

    void Awake() {
        Facades<TrackingFacade>.Instance = this;
    }

    public void setMetricData(string key, string value) {
        record("data " + key + " = " + value);
    }

    public void LogParameterMetric(string metric, Dictionary<string, string> parameters) {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> parameter in parameters) {
            pairs.Add(parameter.Key + "=" + parameter.Value);
        }
        record(metric + " {" + string.Join(", ", pairs) + "}");
    }

    public void StopTimerMetric(string metric, string timer) {
        record("stop timer " + metric + " / " + timer);
    }

    public void LogMetric(string metric, string eventName, bool isTimed) {
        record(metric + " / " + eventName + (isTimed ? " (timed)" : ""));
    }

    private void record(string line) {
        _metrics.Add(line);
        Debug.Log("Tracking: " + line);
    }
}
