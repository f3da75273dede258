/// <summary>
/// Holds five leaderboard identifier constants as compile-time strings, one for each named level.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_scores_level_windows = "LEADERBOARD_ID_WINDOWS";
    public const string leaderboard_scores_level_long_jump = "LEADERBOARD_ID_LONG_JUMP";
    public const string leaderboard_scores_level_columns = "LEADERBOARD_ID_COLUMNS";
    public const string leaderboard_scores_level_holes_and_arrows = "LEADERBOARD_ID_HOLES_AND_ARROWS";
    public const string leaderboard_scores_level_pyramid = "LEADERBOARD_ID_PYRAMID";
}
