// Stand-in for the Play Games plugin (GooglePlayGames): a local sign-in and a local leaderboard,
// with no Play services behind them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        // Set by the host: sign-in refuses, as it does offline.
        public static bool signInRefused;
        internal static PlayGamesPlatform instance;
        // Each board's best posted score.
        public readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !signInRefused;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string board) =>
            Debug.Log("leaderboard " + board + ": " + (boards.TryGetValue(board, out var best) ? best.ToString() : "no scores"));
    }
}

namespace GooglePlayGames.BasicApi
{
    // Only the game's usings name this namespace.
    public enum SignInStatus { Success, Canceled }
}
