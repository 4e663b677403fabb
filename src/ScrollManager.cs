using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One story scroll per level, unlocked once the level has a completed challenge and new until it
/// is viewed. _disableScrolls turns scrolls off altogether.
/// </summary>
public class ScrollManager : MonoBehaviour {
    private static ScrollManager _instance;

    public static ScrollManager Instance { get { return _instance; } }

    public bool _disableScrolls = false;

    private HashSet<int> _viewedScrolls = new HashSet<int>();

    public bool _pIsDisabled { get { return _disableScrolls; } }

    public bool _pIsSomethingNew {
        get {
            ChallengeManager.BattleInfo[] battles = ChallengeManager._pInstance._battles;
            for (int i = 0; i < battles.Length; i++) {
                if (battles[i]._pNumChallengesComplete > 0 && !_viewedScrolls.Contains(i)) {
                    return true;
                }
            }
            return false;
        }
    }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    public void scrollWasViewed(int scrollIndex) {
        _viewedScrolls.Add(scrollIndex);
    }
}
