using GameDefines;
using UnityEngine;

/// <summary>
/// A confirm button that is greyed out while disabled.
/// </summary>
public class ThumbsButton : MonoBehaviour {
    public UIButton _button;
    public UIWidget _widget;

    public bool _pIsEnabled { get { return _button.isEnabled; } }

    public void setEnabled(bool isEnabled) {
        _button.isEnabled = isEnabled;
        _widget.color = isEnabled ? GlobalDefines.COLOR_NORMAL : GlobalDefines.COLOR_DISABLED;
    }
}
