using UnityEngine;

/// <summary>
/// One effect of an upgrade: an icon and what is unlocked, or a value before and after.
/// </summary>
public class UpgradeUnlocks : MonoBehaviour {
    public UISprite _icon;
    public UILabel _label;
    public UILabel _comparisonLabel;

    public void setUpgradeIconAndText(string icon, string text) {
        gameObject.SetActive(true);
        _icon.spriteName = icon;
        _label.text = text;
        _comparisonLabel.gameObject.SetActive(false);
    }

    public void setComparisonIconAndText(int currentValue, int nextValue, string icon, string text) {
        setUpgradeIconAndText(icon, text);
        _comparisonLabel.gameObject.SetActive(true);
        _comparisonLabel.text = currentValue + " > " + nextValue;
    }
}
