/// <summary>
/// Holds compile-time string constants for one achievement identifier and one leaderboard
/// identifier.
/// </summary>
public static class GPGSIds
{
    public const string achievement_first_login = "ACHIEVEMENT_ID_PLACEHOLDER";
    public const string leaderboard_pass_level = "LEADERBOARD_ID_PLACEHOLDER";
}
