// The rules and branches the jobs rest on, grouped by part.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks the edge rules under the player-facing scenarios: which power-up comes when, the floor on
/// the cookie rate, which difficulty levels warn or add enemies, warning order, when the seesaw
/// ignores input, extra-life eligibility, the signed-out leaderboard, menu scoring and restart
/// cleanup. It uses the same SceneTest helpers, so each fact begins from a fresh scene and advances
/// time only through commands, Until and Warnings.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void Powerups_UpgradeAtTheFirstAndFifthCollectedElseMoreCookiesOrBomb()
    {
        Run("play");
        Collect(5);
        var powerups = new List<string>();
        // Seven power-ups are collected, with ten cookies between each to earn the next.
        for (int i = 0; i < 7; i++)
        {
            powerups.Add(CollectPowerup());
            Collect(10);
        }

        // The Upgrade must be exactly the second and sixth collected, at indices 1 and 5.
        Assert.Equal(new[] { 1, 5 }, Enumerable.Range(0, 7).Where(i => powerups[i] == "Upgrade"));
        Assert.All(powerups.Where(p => p != "Upgrade"), p => Assert.Contains(p, new[] { "MoreCookies", "CookiesBomb" }));
        Until(() => Live("Cookie3") != null);
        int points = int.Parse(game.pointsText.text);
        Run("hit Player Evolution3");
        // Two Upgrades bring Cookie3, which adds three points when touched.
        Assert.Equal((points + 3).ToString(), game.pointsText.text);
    }

    [Fact]
    public void MoreCookies_NeverBringCookiesFasterThanOneASecond()
    {
        Run("play");
        for (int i = 0; i < 9; i++)
        {
            Object.Instantiate(game.moreCookiesPrefab, new Vector3(1, -0.75f), Quaternion.identity);
            Run("hit Player MoreCookies");
        }

        Run("wait 5.1");
        // Nine quarter-second cuts would take the gap below one second; four cookies after 5.1
        // seconds checks that it stops at one second.
        Assert.Equal(4, Count("Cookie1"));
    }

    [Fact]
    public void Difficulty_WarnsOfNewEnemiesAtLevels1To4Only()
    {
        Run("play");
        Collect(110);
        // 110 cookies pass level 10, yet the 30 seconds, enough for several 4-second fades, show
        // only the opening warning and four NEW ENEMY warnings.
        Assert.Equal(new[] { "COLLECT\nCOOKIES" }.Concat(Enumerable.Repeat("NEW\nENEMY", 4)), Warnings(30));
    }

    [Fact]
    public void Difficulty_IceCreamAt2LollipopAt3FriesFrom4MoreFriesAt7And10()
    {
        Run("play");
        Collect(20);
        // Twenty cookies reach level 2; the ice cream may take up to 150 simulated seconds, and no
        // lollipop may come yet.
        Until(() => Count("IceCream") > 0, 150);
        Assert.Equal(0, Count("Lollipop"));
        Collect(10);
        Until(() => Count("Lollipop") > 0, 150);
        Collect(10);
        Until(() => Live("FrenchFries") != null);
        Run("wait 4.1");
        Assert.Equal(1, Count("Fries"));
        Collect(30);
        Run("wait 33.5");
        // The totals 1, 3 and 6 after levels 4, 7 and 10 show more fries coming per cycle as the
        // level rises.
        Assert.Equal(3, Count("Fries"));
        Collect(30);
        Run("wait 33.5");
        Assert.Equal(6, Count("Fries"));
    }

    [Fact]
    public void Warnings_QueuedOnesShowInTheOrderTheyCame()
    {
        Run("play");
        Collect(10);
        Object.Instantiate(game.moreCookiesPrefab, new Vector3(1, -0.75f), Quaternion.identity);
        Run("hit Player MoreCookies");
        // Each fade takes about 4 seconds, so 13 seconds shows all three warnings, in the order
        // they were queued.
        Assert.Equal(new[] { "COLLECT\nCOOKIES", "NEW\nENEMY", "COOKIES\nINCREASED" }, Warnings(13));
    }

    [Fact]
    public void Seesaw_DoesNotTiltOverButtonsWhilePausedOrAfterGameOver()
    {
        Run("play", "hold ui", "wait 0.5");
        // Holding over a UI button does not tilt the seesaw.
        Assert.Equal(0, Seesaw);
        Run("release", "pause", "hold left", "wait 0.5");
        Assert.Equal(0, Seesaw);
        Run("release", "pause");
        Die();
        Run("hold left", "wait 0.5");
        Assert.Equal(0, Seesaw);
    }

    [Fact]
    public void ExtraLife_OnceARunAndNotForASkippedOrFailedAd()
    {
        Run("play");
        Die();
        // A skipped or a failed ad leaves the extralife button and revives no slime.
        Assert.Contains("buttons restart menu pause extralife |", Run("extralife skip", "extralife fail"));
        Assert.Equal(0, Count("Slime"));
        Run("extralife");
        Die();
        // After one revive the next death offers no extra life; restart makes it available again.
        Assert.DoesNotContain("extralife", Run("wait 0.1"));
        Run("restart");
        Die();
        Assert.Contains("extralife", Run("wait 0.1"));
    }

    [Fact]
    public void PlayGames_SignedOutTheLeaderboardRetriesSignInAndNoScoreIsPosted()
    {
        // The offline scene refuses sign-in, so the score is never posted.
        scene = new Scene(offline: true);
        Run("play", "wait 2.1", "hit Player Evolution1");
        Die();
        Run("menu", "leaderboard");
        PlayGamesPlatform.signInRefused = false;
        Run("leaderboard");
        // Once sign-in is allowed, the first press only signs in and opens no leaderboard.
        Assert.DoesNotContain("leaderboard " + GPGSIds.leaderboard_highscore, output.ToString());
        Run("leaderboard");
        // The second press opens it with no scores, since this run's score was never posted.
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_highscore + ": no scores", output.ToString());
    }

    [Fact]
    public void MenuCookies_ScoreNoPoints()
    {
        // A slime placed by hand on the menu catches a cookie, which plays the sound but adds no
        // points or best.
        Object.Instantiate(game.slimePrefab, new Vector3(0, -2), Quaternion.identity);
        Run("wait 0.1", "hit Player Evolution1");
        Assert.Contains("sound: Collect", output.ToString());
        Assert.Equal("0", game.pointsText.text);
        Assert.Equal("", game.highscoreText.text);
    }

    [Fact]
    public void Restart_LeavesNoFriesToDropFromTheLastRun()
    {
        Run("play");
        Collect(40);
        Until(() => Live("FrenchFries") != null);
        Run("wait 1.5", "hit Player Enemy", "wait 0.2", "hit Seesaw GameOver", "restart", "wait 5");
        // Dying and restarting with FrenchFries present leaves no fry to drop in the first five
        // seconds of the new run.
        Assert.Equal(0, Count("Fries"));
    }
}
