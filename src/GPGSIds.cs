/// <summary>
/// Holds the leaderboard ID that GooglePlayGamesScript uses to open the board and to report scores.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_highscore = "YOUR_LEADERBOARD_ID";
}
