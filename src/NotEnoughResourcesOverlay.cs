/// <summary>
/// The not-enough-resources overlay (its screen is outside this code): the building it is about.
/// </summary>
public static class NotEnoughResourcesOverlay {
    public static string BUILDING_ID;
}
