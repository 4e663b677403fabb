/// <summary>
/// The finish-building overlay (its screen is outside this code): the building it finishes.
/// </summary>
public static class FinishBuildingOverlay {
    public static string BUILDING_ID;
}
