using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's screens (by GameObject name). On each location change it hides the screens
/// no longer wanted, shows the new ones (one that stays shown is not shown again), then raises
/// _onLocationChangeComplete. Shown screens are polled every POLL_INTERVAL seconds.
/// </summary>
public class ScreenFacade : MonoBehaviour {
    private const float POLL_INTERVAL = 0.5f;

    public static event Action _onLocationChangeComplete;

    private static ScreenFacade _instance;

    public static ScreenFacade Instance { get { return _instance; } }

    public ProjectScreenBase[] _screens;

    private float _nextPollTime;

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    void Update() {
        if (RealTime.time < _nextPollTime) {
            return;
        }
        _nextPollTime = RealTime.time + POLL_INTERVAL;
        foreach (ProjectScreenBase screen in _screens) {
            if (screen._pIsVisible) {
                screen.PollUpdate();
            }
        }
    }

    public ProjectScreenBase getScreen(string screenName) {
        return Array.Find(_screens, screen => screen.name == screenName);
    }

    public void showScreens(List<string> screenNames) {
        foreach (ProjectScreenBase screen in _screens) {
            if (screen._pIsVisible && !screenNames.Contains(screen.name)) {
                screen.hideScreen();
            }
        }
        foreach (string screenName in screenNames) {
            ProjectScreenBase screen = getScreen(screenName);
            if (!screen._pIsVisible) {
                screen.showScreen();
            }
        }
        if (_onLocationChangeComplete != null) {
            _onLocationChangeComplete();
        }
    }
}
