// Stand-in for the CloudOnce leaderboard service (no platform leaderboard here): a submitted score
// is logged, and the best one is kept.
using System;
using UnityEngine;

namespace CloudOnce
{
    public class UnifiedLeaderboard
    {
        readonly string id;
        public long bestScore { get; private set; }

        public UnifiedLeaderboard(string internalID, string platformID) { id = platformID; }

        public void SubmitScore(long score, Action<bool> onComplete = null)
        {
            if (score > bestScore) bestScore = score;
            Engine.Log($"leaderboard {id}: {score}");
            onComplete?.Invoke(true);
        }
    }
}
