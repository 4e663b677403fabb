/*
 * Cycles through the loading quotes, returning each one's localised text in turn.
 */
using UnityEngine;

/// <summary>
/// Hands out the loading quotes (strings Loading.Quote_00 and on) in turn.
/// </summary>
public class QuoteManager : MonoBehaviour {
    private const string QUOTE_PATH = "Loading.Quote_{0}";

    private static QuoteManager _instance;

    public static QuoteManager Instance { get { return _instance; } }

    public int _numQuotes = 4;

    private int _nextQuote;

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    public string requestNextQuote() {
        // The index is padded to two digits, so index 3 looks up Loading.Quote_03.
        string quote = LocalisationFacade.Instance.GetString(string.Format(QUOTE_PATH, _nextQuote.ToString("d2")));
        // With _numQuotes at 4 the index runs 0, 1, 2, 3, 0; _numQuotes must be above zero.
        _nextQuote = (_nextQuote + 1) % _numQuotes;
        return quote;
    }
}
