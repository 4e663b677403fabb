// Stand-ins for the device side: network state (online unless the host says not) and audio (what
// would play is recorded and printed).
using System.Collections.Generic;
using UnityEngine;

public class ExternalMessageHandler : MonoBehaviour {
    private static ExternalMessageHandler _instance;

    public static ExternalMessageHandler Instance { get { return _instance; } }

    public bool _pIsOnline { get; set; } = true;

    void Awake() {
        _instance = this;
    }
}

public static class SoundManager {
    public static readonly List<string> _played = new List<string>();

    public static void PlayConnection(string connection, bool isLooping, int layer) {
        _played.Add(connection);
        Debug.Log("Sound: " + connection);
    }
}

public class SFXTriggerManager : MonoBehaviour {
    private static SFXTriggerManager _instance;

    public static SFXTriggerManager Instance { get { return _instance; } }

    public List<string> _fired = new List<string>();

    void Awake() {
        _instance = this;
    }

    public void Fire(string trigger) {
        _fired.Add(trigger);
        Debug.Log("SFX: " + trigger);
    }
}
