/*
 * Enumerates leaderboard views, time spans and Google permission scopes, and bundles a view type,
 * a Unity social TimeScope and a row count into one configuration.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public enum LLLeaderboardType
{
    CurrentPlayer,
    Centered,
    Top
}

public enum LLLeaderboardTimeSpan
{
    Daily,
    Weekly,
    AllTime
}

public enum LLGooglePermission
{
    Profile,
    DriveAppFolder,
    GamesLite
}

public struct LeaderboardConfiguration
{
    public LLLeaderboardType leaderboardType;
    public TimeScope timeScope;
    public int rowCount;
}
