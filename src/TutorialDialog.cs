/// <summary>
/// The tutorial's dialog (its screen is outside this code): while it runs, every base button is off.
/// </summary>
public static class TutorialDialog {
    public static bool DISABLE_ALL_BUTTONS = false;
}
