using System.Collections.Generic;
using UnityEngine;

namespace GameDefines {
    /// <summary>
    /// The game's global state: the five currencies, shared colours and flags, the level chosen in
    /// level select and the lists the battle leaves for the results screen.
    /// </summary>
    public static class GlobalDefines {
        public static Currency Gems = new Currency(20);
        public static Currency Denarii = new Currency(400);
        public static Currency Wood = new Currency(200);
        public static Currency Food = new Currency(200);
        public static Currency Score = new Currency(0);

        public static bool DO_ENABLE_FACEBOOK = true;

        public static string LEVEL_SELECTED = string.Empty;

        public static Color COLOR_NORMAL = Color.white;
        public static Color COLOR_DISABLED = Color.grey;
        public static Color COLOR_ERROR = Color.red;

        // Troop ids the player lost, and enemies killed, in the last battle.
        public static List<string> TROOPS_LOST = new List<string>();
        public static List<string> ENEMIES_KILLED = new List<string>();

        /// <summary>
        /// 500 for a win, plus 50 for each enemy killed, less 20 for each troop lost (may be below 0).
        /// </summary>
        public static int calculateScore(bool hasPlayerWon) {
            return (hasPlayerWon ? 500 : 0) + ENEMIES_KILLED.Count * 50 - TROOPS_LOST.Count * 20;
        }
    }
}
