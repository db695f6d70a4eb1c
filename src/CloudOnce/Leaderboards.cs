namespace CloudOnce
{
    /// <summary>
    /// The game's leaderboards, on the IDs in CloudIDs.
    /// </summary>
    public static class Leaderboards
    {
        public static readonly UnifiedLeaderboard purpleDiverHighscores =
            new UnifiedLeaderboard("purpleDiverHighscores", CloudIDs.LeaderboardIDs.purpleDiverHighscores);
    }
}
