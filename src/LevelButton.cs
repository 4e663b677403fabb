using UnityEngine;

/// <summary>
/// A level on the world map: shows its id, can be locked, flashes while it is the newest open
/// level, and selects its level when pressed.
/// </summary>
public class LevelButton : MonoBehaviour {
    private const string SPRITE = "buttonLevel";
    private const string SPRITE_FLASH = "buttonLevelOver";

    public UIButton _button;
    public UILabel _label;

    private string _levelId;

    public void configureButton(string levelId) {
        _levelId = levelId;
        _label.text = levelId;
        _button.normalSprite = SPRITE;
    }

    public void enableButton(bool isEnabled) {
        _button.isEnabled = isEnabled;
    }

    public void buttonFlash() {
        _button.normalSprite = _button.normalSprite == SPRITE ? SPRITE_FLASH : SPRITE;
    }

    public void OnPressed() {
        LevelSelect.Instance.OnLevelPressed(_levelId);
    }
}
