/*
 * Signs the player in to Google Play Games and wraps the highscore leaderboard. Start activates
 * PlayGamesPlatform so that the Social API goes through it, then authenticates; signedIn becomes
 * true only when authentication succeeds.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GooglePlayGamesScript : MonoBehaviour
{
    private bool signedIn;

    private void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        Authenticate();
    }

    private void Authenticate()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {   
                Debug.Log(success);
                if (success)
                {
                    signedIn = true;
                }
            });
        }
        else
        {
            signedIn = true;
        }
    }

    /// <summary>
    /// When the player is not signed in, a tap retries sign-in instead of opening the board.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (signedIn)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_highscore);
        }
        else
        {
            Authenticate();
        }
    }

    /// <summary>
    /// Called from GameManager.Reset; while the player is signed out the score is not sent, and the
    /// success flag is ignored.
    /// </summary>
    public void PostScore(int score)
    {
        if (signedIn)
        {
            Social.ReportScore(score, GPGSIds.leaderboard_highscore, (bool success) =>
            {
                if (success)
                {

                }
            });
        }
    }
}
