// Stand-in for the game's score server: a score table seeded from ScoreTable.json beside this file,
// plus the player's own row (named by the Facebook user id), which saveUserData writes from the player's score.
// Requests answer at once with rows sorted by score, one page at a time.
using System;
using System.Collections.Generic;
using GameDefines;
using LitJson;
using UnityEngine;

/// <summary>One field of a score row: position, name or score.</summary>
public class FormDataEntry {
    public string _key;
    public string _value;

    public FormDataEntry(string key, string value) {
        _key = key;
        _value = value;
    }
}

public class DatabaseManager : MonoBehaviour {
    private const string SCORE_TABLE_FILE = "ScoreTable";

    public class ScoreEntry {
        public string _name;
        public int _score;
    }

    private static DatabaseManager _instance;

    public static DatabaseManager Instance { get { return _instance; } }

    private List<ScoreEntry> _table;

    public bool IsReady { get; private set; }

    // Initialise answers at once, so the server is never seen part-way through starting.
    public bool IsInitialising { get { return false; } }

    void Awake() {
        _instance = this;
    }

    public void Initialise() {
        _table = JsonMapper.ToObject<List<ScoreEntry>>(Resources.Load<TextAsset>(SCORE_TABLE_FILE).text);
        IsReady = true;
        saveUserData(null, null);
    }

    public void saveUserData(Action onSuccess, Action onFail) {
        string userId = Facades<FacebookFacade>.Instance._pUserId;
        if (!IsReady || userId == null) {
            if (onFail != null) {
                onFail();
            }
            return;
        }
        ScoreEntry mine = _table.Find(entry => entry._name == userId);
        if (mine == null) {
            mine = new ScoreEntry { _name = userId };
            _table.Add(mine);
        }
        mine._score = GlobalDefines.Score._displayValue;
        if (onSuccess != null) {
            onSuccess();
        }
    }

    public void makeHighScoresRequest(int start, int count, Action<List<FormDataEntry[]>> onSuccess, Action<List<FormDataEntry[]>> onFail) {
        request(entry => true, start, count, onSuccess, onFail);
    }

    /// <summary>The player and their friends, ranked among themselves.</summary>
    public void makeFriendsScoresRequest(int start, int count, Action<List<FormDataEntry[]>> onSuccess, Action<List<FormDataEntry[]>> onFail) {
        FacebookFacade facebook = Facades<FacebookFacade>.Instance;
        request(entry => entry._name == facebook._pUserId || facebook._friendIds.Contains(entry._name), start, count, onSuccess, onFail);
    }

    /// <summary>Rows start to start + count - 1 of the ranking (start -1: the page holding the player); none past the end.</summary>
    private void request(Predicate<ScoreEntry> isIncluded, int start, int count, Action<List<FormDataEntry[]>> onSuccess, Action<List<FormDataEntry[]>> onFail) {
        if (!IsReady) {
            onFail(null);
            return;
        }
        List<ScoreEntry> ranking = _table.FindAll(isIncluded);
        ranking.Sort((a, b) => b._score.CompareTo(a._score));
        if (start == -1) {
            string userId = Facades<FacebookFacade>.Instance._pUserId;
            start = Math.Max(0, ranking.FindIndex(entry => entry._name == userId)) / count * count;
        }
        List<FormDataEntry[]> rows = new List<FormDataEntry[]>();
        for (int i = start; i < start + count && i < ranking.Count; i++) {
            rows.Add(new[] {
                new FormDataEntry("position", (i + 1).ToString()),
                new FormDataEntry("name", ranking[i]._name),
                new FormDataEntry("score", ranking[i]._score.ToString()),
            });
        }
        onSuccess(rows);
    }
}
