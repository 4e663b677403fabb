using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The levels and their three challenges each, read from Resources/Levels in level order, with the
/// player's progress; the level chosen in level select is the current challenge set.
/// </summary>
public class ChallengeManager : MonoBehaviour {
    private const string LEVELS_FILE = "Levels";

    public class ChallengeInfo {
        public string challengeLocalisationString;
        public int param1;
        public int param2;

        public bool _pHasCompleted { get; set; }
    }

    public class BattleInfo {
        public string levelID;
        public ChallengeInfo[] challengeInfo;

        public int _pBestScore { get; set; }

        /// <summary>Bonus challenges earned by actions in the battle just fought.</summary>
        public int _pNumChallengesCompleteTransient { get; set; }

        public int _pNumChallengesComplete {
            get { return Array.FindAll(challengeInfo, challenge => challenge._pHasCompleted).Length; }
        }
    }

    private static ChallengeManager _instance;

    public static ChallengeManager _pInstance { get { return _instance; } }

    public BattleInfo[] _battles;

    public int _pCurrentChallengeSet { get; private set; }

    void Awake() {
        _instance = this;
        _battles = JsonMapper.ToObject<BattleInfo[]>(Resources.Load<TextAsset>(LEVELS_FILE).text);
    }

    void OnDestroy() {
        _instance = null;
    }

    public void SelectChallenge(string levelId) {
        _pCurrentChallengeSet = Array.FindIndex(_battles, battle => battle.levelID == levelId);
    }

    /// <summary>The level's battle info, or null if there is no such level.</summary>
    public BattleInfo GetBattleInfo(string levelId) {
        return Array.Find(_battles, battle => battle.levelID == levelId);
    }

    public BattleInfo GetCurrentBattleInfo() {
        return _battles[_pCurrentChallengeSet];
    }
}
