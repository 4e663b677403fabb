using UnityEngine;

/// <summary>
/// The tutorial is the first level: it is done once that level has a completed challenge.
/// </summary>
public class TutorialManager : MonoBehaviour {
    private static TutorialManager _instance;

    public static TutorialManager Instance { get { return _instance; } }

    public bool _pIsTutorialCompleted {
        get { return ChallengeManager._pInstance._battles[0]._pNumChallengesComplete > 0; }
    }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }
}
