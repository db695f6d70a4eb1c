/*
 * Supplies a leaderboard ID as a fixed string from a static read-only property.
 */
using UnityEngine;

namespace CloudOnce {
    public static class CloudIDs {

        public static class LeaderboardIDs {
            public static string purpleDiverHighscores { get { return "LEADERBOARD_ID_PLACEHOLDER"; } }
        }
    }
}
