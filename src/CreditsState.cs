/// <summary>
/// The stage of the logo currently on screen.
/// </summary>
public enum CreditsState {
    FADING_IN,
    IN,
    FADING_OUT,
    OUT,
}
