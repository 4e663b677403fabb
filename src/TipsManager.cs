using LitJson;
using UnityEngine;

/// <summary>
/// Hands out the loading tips of Resources/Tips in turn. The data holds string keys in the text
/// fields; the entry handed out holds their localised text.
/// </summary>
public class TipsManager : MonoBehaviour {
    private const string TIPS_FILE = "Tips";

    public class TipEntry {
        public string localisedTitleText;
        public string imageResourceName;
        public string unitIdToShow;
        public string localisedText;
    }

    private static TipsManager _instance;

    public static TipsManager Instance { get { return _instance; } }

    private TipEntry[] _tips;
    private int _nextTip;

    void Awake() {
        _instance = this;
        _tips = JsonMapper.ToObject<TipEntry[]>(Resources.Load<TextAsset>(TIPS_FILE).text);
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>The next tip, or null when there are none.</summary>
    public TipEntry requestNextTip() {
        if (_tips.Length == 0) {
            return null;
        }
        TipEntry tip = _tips[_nextTip];
        _nextTip = (_nextTip + 1) % _tips.Length;
        return new TipEntry {
            localisedTitleText = LocalisationFacade.Instance.GetString(tip.localisedTitleText),
            imageResourceName = tip.imageResourceName,
            unitIdToShow = tip.unitIdToShow,
            localisedText = LocalisationFacade.Instance.GetString(tip.localisedText),
        };
    }
}
