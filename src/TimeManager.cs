using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed events by id (a building's upgrade), ending on the engine's clock. An ended event stays
/// until removeEndedTimeEvents takes it.
/// </summary>
public class TimeManager : MonoBehaviour {
    private static TimeManager _instance;

    public static TimeManager Instance { get { return _instance; } }

    private Dictionary<string, float> _endTimes = new Dictionary<string, float>();

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    public bool HasTimeEvent(string id) {
        return _endTimes.ContainsKey(id);
    }

    public void AddTimeEvent(string id, float seconds) {
        _endTimes[id] = Time.realtimeSinceStartup + seconds;
    }

    public float getTimeRemaining(string id) {
        return System.Math.Max(0f, _endTimes[id] - Time.realtimeSinceStartup);
    }

    /// <summary>Removes the events whose time is up and returns their ids.</summary>
    public List<string> removeEndedTimeEvents() {
        List<string> ended = new List<string>();
        foreach (KeyValuePair<string, float> timeEvent in _endTimes) {
            if (timeEvent.Value <= Time.realtimeSinceStartup) {
                ended.Add(timeEvent.Key);
            }
        }
        foreach (string id in ended) {
            _endTimes.Remove(id);
        }
        return ended;
    }
}
