// Stand-in for the Tapjoy ads and offers plug-in: always connected with a video ready; the video
// plays nothing and reports it finished, and the offer wall only says that it opened.
using System;
using UnityEngine;

public class TapjoyManager : MonoBehaviour {
    private static TapjoyManager _instance;

    public static TapjoyManager Instance { get { return _instance; } }

#pragma warning disable 0067 // Raised by Tapjoy's own server when an offer pays out; never here.
    public static event Action<string, int> _onPremiumCurrencyGained;
#pragma warning restore 0067

    public bool _pIsConnected { get { return true; } }

    public bool _pIsDirectPlayVideoAvalible { get { return true; } }

    void Awake() {
        _instance = this;
    }

    public void showOfferwall() {
        Debug.Log("Tapjoy: offer wall opened");
    }

    public void showDirectPlayVideoAd(Action<bool> onComplete) {
        Debug.Log("Tapjoy: video played");
        onComplete(true);
    }
}
