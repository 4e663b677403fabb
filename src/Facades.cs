/// <summary>
/// Holds the one instance of each facade type; a facade puts itself here when it wakes.
/// </summary>
public static class Facades<T> where T : class {
    public static T Instance;
}
