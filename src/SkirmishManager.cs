using UnityEngine;

/// <summary>
/// Whether the next battle is a skirmish rather than the story.
/// </summary>
public class SkirmishManager : MonoBehaviour {
    private static SkirmishManager _instance;

    public static SkirmishManager Instance { get { return _instance; } }

    public bool _pIsSkirmishMode { get; set; }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }
}
