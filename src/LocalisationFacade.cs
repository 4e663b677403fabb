using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's text by key, from the one strings file in Resources; an unknown key gives an empty
/// string.
/// </summary>
public class LocalisationFacade : MonoBehaviour {
    private const string STRINGS_FILE = "Strings";

    private static LocalisationFacade _instance;

    public static LocalisationFacade Instance { get { return _instance; } }

    private Dictionary<string, string> _strings;

    void Awake() {
        _instance = this;
        _strings = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>(STRINGS_FILE).text);
    }

    void OnDestroy() {
        _instance = null;
    }

    public string GetString(string key) {
        string text;
        return key != null && _strings.TryGetValue(key, out text) ? text : string.Empty;
    }
}
