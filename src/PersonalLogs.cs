using UnityEngine;

/// <summary>
/// Each developer's own debug log, through Debug.Log. Kay's is off by default, since the
/// leaderboard writes to it every frame.
/// </summary>
public static class PersonalLogs {
    public static bool DO_KAY_LOG = false;
    public static bool DO_BOB_LOG = true;

    public static void KayLog(string message, Object context) {
        if (DO_KAY_LOG) {
            Debug.Log("[Kay] " + message);
        }
    }

    public static void BobLog(string message) {
        if (DO_BOB_LOG) {
            Debug.Log("[Bob] " + message);
        }
    }
}
