/// <summary>
/// The battle's objectives dialog (outside this code): skipped when a level is replayed.
/// </summary>
public static class BattleObjectives {
    public static bool DO_SKIP_DIALOG = false;
}
