// Stand-in for the CloudOnce leaderboard service (no platform leaderboard here): a submitted score
// is logged.
using UnityEngine;

namespace CloudOnce
{
    public class UnifiedLeaderboard
    {
        readonly string id;

        public UnifiedLeaderboard(string internalID, string platformID) { id = platformID; }

        public void SubmitScore(long score) => Engine.Log($"leaderboard {id}: {score}");
    }
}
