// One test a job of ../shared/JOBS.md, reached as the player reaches it.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game scene through text commands as a player would, one scenario per fact, and checks
/// what it shows, spawns, sounds and prints. Each fact starts from a fresh scene with no saved
/// settings, built by the SceneTest constructor. Run feeds commands such as play, wait, hold and
/// hit and returns the last status line, while Count and Live find spawned clones by name. Time
/// moves only through wait commands or the Until and Warnings helpers, which step frame by frame,
/// so each asserted count depends on the exact waits before it.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void MenuAtStart_PlaysMusicWithNoBestAndDropsACookieEverySecond()
    {
        // The menu music is written to the captured console as soon as the scene is built, before
        // any command runs.
        Assert.Contains("music: Music", output.ToString());
        Assert.Equal("", game.highscoreText.text);
        Run("wait 2.5");
        // Three cookies after 2.5 seconds means one dropped at the start and one each second
        // after, at 0, 1 and 2.
        Assert.Equal(3, Count("Cookie1"));
    }

    [Fact]
    public void StartAGame_ShowsTheGameAndSpawnsEnemiesAndCookiesEvery3Seconds()
    {
        Run("wait 1");
        Assert.Contains("buttons pause |", Run("play"));
        // Starting play removes the menu's cookies.
        Assert.Equal(0, Count("Cookie1"));
        Assert.Equal("COLLECT\nCOOKIES", game.warningText.text);
        Assert.True(game.pointsText.gameObject.activeSelf && game.seesaw.activeSelf);
        Assert.Equal(new Vector3(0, -2, 0), Live("Slime").transform.position);
        // Enemies come at about 0, 3 and 6 seconds, giving three pizzas by 7.1, while the first
        // game cookie comes near 2 seconds, as the "wait 2.1" of other facts relies on, so 2 and 5
        // give two.
        Run("wait 7.1");
        Assert.Equal(3, Count("Pizza"));
        Assert.Equal(2, Count("Cookie1"));
    }

    [Fact]
    public void TiltTheSeesaw_LeftUpTo20RightDownTo20AndReleaseStops()
    {
        Run("play", "hold left", "wait 0.5");
        // Half a second of holding reaches the limit; the angle is read from the platform's
        // rigidbody rotation.
        Assert.Equal(20, Seesaw);
        Run("hold right", "wait 0.5");
        Assert.Equal(-20, Seesaw);
        Run("release", "wait 0.5");
        // Releasing keeps the last angle but zeroes the angular velocity, so the platform stays at
        // -20.
        Assert.Equal(-20, Seesaw);
        Assert.Equal(0, game.platformScript.rgbd.angularVelocity);
    }

    [Fact]
    public void CollectCookies_ScoresWithTheSoundAndABest()
    {
        // The cookie due near 2 seconds is touched by the player, and points and best both read 1
        // in the same status.
        Assert.Contains("points 1 | best BEST: 1 |", Run("play", "wait 2.1", "hit Player Evolution1"));
        Assert.Contains("sound: Collect", output.ToString());
        Assert.Equal(0, Count("Cookie1"));
    }

    [Fact]
    public void Difficulty_TenCookiesBringTheNextEnemy()
    {
        Run("play");
        Collect(10);
        // Ten cookies raise the difficulty one level, and its warning must begin to fade in within
        // 5 seconds.
        Assert.Contains("NEW\nENEMY", Warnings(5));
        // Until fails only if no Hamburguer appears within 90 simulated seconds.
        Until(() => Count("Hamburguer") > 0, 90);
    }

    [Fact]
    public void Warnings_FadeInFor2SecondsOutFor2ThenTheQueuedOneFollows()
    {
        Run("play");
        Collect(10);
        Run("wait 2");
        // The COLLECT COOKIES warning from play peaks at alpha 0.4 after 2 seconds, not at 1.
        Assert.Equal(0.4f, game.warningText.color.a, 3);
        Run("wait 2");
        Assert.Equal(0f, game.warningText.color.a, 3);
        // At 4 seconds it has faded to 0 and the text has already switched to the queued warning,
        // about to fade in.
        Assert.Equal("NEW\nENEMY", game.warningText.text);
    }

    [Fact]
    public void Powerups_ComeAfterTenCookiesAndTheUpgradeRaisesTheCookieLevel()
    {
        Run("play");
        Collect(5);
        // The first power-up after play and five cookies is never the Upgrade.
        Assert.Contains(CollectPowerup(), new[] { "MoreCookies", "CookiesBomb" });
        Assert.Contains("sound: Powerup", output.ToString());
        Collect(9);
        Run("wait 6");
        // Nine cookies plus six seconds bring no Upgrade; it needs the tenth cookie.
        Assert.Null(Live("Upgrade"));
        Collect(1);
        Assert.Equal("Upgrade", CollectPowerup());
        // After the Upgrade, level-2 cookies begin to spawn.
        Until(() => Count("Cookie2") > 0);
    }

    [Fact]
    public void MoreCookies_CookiesComeAQuarterSecondSooner()
    {
        Run("play", "wait 2.1");
        Object.Instantiate(game.moreCookiesPrefab, new Vector3(1, -0.75f), Quaternion.identity);
        Run("hit Player MoreCookies", "wait 5.6");
        Assert.Equal("COOKIES\nINCREASED", game.warningText.text);
        // With the usual 3-second gap the third cookie would come near 8 seconds; arriving between
        // 7.7 and 7.8 shows the gap shrank by a quarter second.
        Assert.Equal(2, Count("Cookie1"));
        Run("wait 0.1");
        Assert.Equal(3, Count("Cookie1"));
    }

    [Fact]
    public void Bomb_GrowsForASecondThenFiveCookiesBurstOut()
    {
        Run("play");
        var bomb = Object.Instantiate(game.cookiesBombPrefab, new Vector3(1, -0.75f), Quaternion.identity);
        Run("hit Player Bomb", "wait 0.5");
        // Half a second after the touch the bomb is part way through its growth.
        Assert.InRange(bomb.transform.localScale.x, 0.21f, 0.29f);
        Assert.Equal(0, Count("Cookie1"));
        Run("wait 0.5");
        // Unity's overloaded == treats a destroyed object as null, so this proves the bomb was
        // destroyed after one second.
        Assert.True(bomb == null);
        Assert.Equal(5, Count("Cookie1"));
        Assert.Contains("sound: Bomb", output.ToString());
    }

    [Fact]
    public void Enemies_PizzaFallsHamburguerZigZagsLollipopFollows()
    {
        Run("play");
        // Spawns the enemiesList prefab at the given index at height 6; indices 0, 1 and 2 serve
        // here as pizza, hamburguer and lollipop.
        GameObject Drop(int kind, float x) => Object.Instantiate(game.enemiesList[kind].gameObject, new Vector3(x, 6), Quaternion.identity);
        GameObject pizza = Drop(0, 1), hamburguer = Drop(1, 2), lollipop = Drop(2, 2);
        Run("wait 1");
        // After one second the pizza has fallen straight from y 6 to 3; comparing through ToString
        // rounds away tiny float drift.
        Assert.Equal(new Vector3(1, 3, 0).ToString(), pizza.transform.position.ToString());
        Assert.NotEqual(2, hamburguer.transform.position.x);
        // The lollipop moved from x 2 to about 0, the player's x.
        Assert.InRange(lollipop.transform.position.x, -0.01f, 0.01f);

        var body = hamburguer.GetComponent<Rigidbody2D>();
        float before = body.velocity.x;
        Run("hit Hamburguer(Clone) Wall");
        // A wall hit exactly reverses the hamburguer's horizontal velocity.
        Assert.Equal(-before, body.velocity.x);
        Assert.Equal("Hamburguer", hamburguer.GetComponent<Animator>().state);
    }

    [Fact]
    public void IceCream_FromTheRightIsFlippedWithItsEmitterMoved()
    {
        GameObject Drop(float x) => Object.Instantiate(game.iceCream.gameObject, new Vector3(x, 6), Quaternion.Euler(0, 0, -90));
        GameObject left = Drop(-2.5f), right = Drop(2.5f);
        Run("wait 0.1");
        // An ice cream from the right flips its sprite on Y and moves its particle shape up to y
        // 0.78; one from the left changes neither.
        Assert.False(left.GetComponent<SpriteRenderer>().flipY);
        Assert.True(right.GetComponent<SpriteRenderer>().flipY);
        Assert.Equal(0.78f, right.GetComponent<ParticleSystem>().shape.position.y);
        Assert.Equal(0f, left.GetComponent<ParticleSystem>().shape.position.y);
    }

    [Fact]
    public void FrenchFries_SettleStopEnemiesShakeOutFriesThenEnemiesAgain()
    {
        Run("play");
        // Forty cookies reach level 4, where FrenchFries first appear.
        Collect(40);
        Until(() => Live("FrenchFries") != null);
        int enemies = Enemies();
        Run("wait 1");
        Assert.Equal(5, Live("FrenchFries").transform.position.y);
        Run("wait 2.9");
        // The first fry drops between 3.9 and 4.1 seconds after the FrenchFries appeared.
        Assert.Equal(0, Count("Fries"));
        Run("wait 0.2");
        Assert.Equal(1, Count("Fries"));
        Run("wait 1.8");
        // No enemy spawns while the fries shake; the count grows by one only just after 6 seconds.
        Assert.Equal(enemies, Enemies());
        Run("wait 0.2");
        Assert.Equal(enemies + 1, Enemies());
        Run("wait 33");
        // Another fry follows about 33 seconds later, for two in all.
        Assert.Equal(2, Count("Fries"));
    }

    [Fact]
    public void Death_BurstsTheDonutAndTheFallingFriesBringGameOver()
    {
        Run("play", "wait 1.1", "hit Player Enemy");
        Assert.Null(Live("Slime"));
        // Only the sum is checked, so any mix of the two donut-part kinds passes.
        Assert.Equal(2, Count("DonutPart1") + Count("DonutPart2"));
        Assert.Contains("sound: Death", output.ToString());
        Run("wait 0.2");
        // Within 0.2 seconds of the death the FrenchFries start falling below y 6.
        Assert.True(Live("FrenchFries").transform.position.y < 6);
        // The GameOver object destroys enemies it hits but leaves the walls in place.
        Run("hit GameOver Pizza(Clone)", "hit GameOver Wall");
        Assert.Equal(0, Count("Pizza"));
        Assert.NotNull(Host.objects.FirstOrDefault(o => o.name == "WallLeft"));
        // The game-over buttons appear only once GameOver reaches the seesaw.
        Assert.Contains("buttons restart menu pause extralife", Run("hit Seesaw GameOver"));
        Assert.Equal("GAME OVER", game.warningText.text);
    }

    [Fact]
    public void RestartAndMenu_ResetToAFreshGameOrBackToTheMenu()
    {
        Run("play", "wait 2.1", "hit Player Evolution1");
        Die();
        // Restart resets the points to 0 but keeps the best score.
        Assert.Contains("points 0 | best BEST: 1 |", Run("restart"));
        Assert.Equal(1, Count("Slime"));
        Assert.Equal(0, Count("Pizza") + Count("FrenchFries"));
        Die();
        Assert.Contains("buttons play mute leaderboard |", Run("menu", "wait 1.1"));
        Assert.Equal(0, Count("Slime") + Count("Pizza"));
        // Menu cookies resume at once, so 1.1 seconds gives the ones at 0 and 1.
        Assert.Equal(2, Count("Cookie1"));
    }

    [Fact]
    public void ExtraLife_AWatchedAdRevivesWithScoreKept()
    {
        Run("play", "wait 2.1", "hit Player Evolution1");
        Die();
        // An ad watched to the end revives the slime and keeps the 1 point.
        Assert.Contains("points 1 |", Run("extralife"));
        Assert.Equal("BOOST\nRECEIVED!", game.rewardVideoText.text);
        Assert.Equal(1, Count("Slime"));
        Assert.False(game.gameOver);
    }

    [Fact]
    public void Pause_StopsSpawnsTweensAndBodiesUntilPressedAgain()
    {
        Run("play", "wait 1.1");
        float y = Live("Pizza").transform.position.y, alpha = game.warningText.color.a;
        // The first cookie is due near 2 seconds, so none appearing during 5 paused seconds shows
        // that spawning stopped.
        Assert.Contains("| paused |", Run("pause", "wait 5"));
        Assert.True(game.pausedText.activeSelf && game.pausedOptions.activeSelf);
        Assert.Equal(y, Live("Pizza").transform.position.y);
        Assert.Equal(alpha, game.warningText.color.a);
        Assert.Equal(1, Count("Pizza") + Count("Cookie1"));
        Run("pause", "wait 1");
        // Unpaused, the pizza falls again and the pending cookie arrives within a second.
        Assert.True(Live("Pizza").transform.position.y < y);
        Assert.Equal(1, Count("Cookie1"));
    }

    [Fact]
    public void Sound_MuteSilencesAndIsKeptOnTheNextStart()
    {
        Run("mute");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("Muted", game.sound.GetComponent<Image>().sprite.name);
        // A new Scene made without the base constructor keeps the stored settings, so the mute
        // carries over.
        scene = new Scene();
        Assert.Equal(0, AudioListener.volume);
        Run("play", "wait 2.1", "hit Player Evolution1");
        // Sounds are still logged while muted, marked as muted.
        Assert.Contains("sound: Collect (muted)", output.ToString());
    }

    [Fact]
    public void BestScore_ShowsOnTheNextStart()
    {
        Run("play", "wait 2.1", "hit Player Evolution1");
        Die();
        // The best score is stored and shows on the next start.
        scene = new Scene();
        Assert.Contains("| best BEST: 1 |", scene.Status());
    }

    [Fact]
    public void PlayGames_PostsTheScoreAndOpensTheLeaderboard()
    {
        Run("play", "wait 2.1", "hit Player Evolution1");
        Die();
        Run("menu", "leaderboard");
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_highscore + ": 1", output.ToString());

        // Started again while still signed in, as after a scene reload.
        var reloaded = new GameObject("GooglePlayGames").AddComponent<GooglePlayGamesScript>();
        // Clearing the captured console leaves only what the reloaded component writes for the
        // next check.
        output.GetStringBuilder().Clear();
        // One frame lets the new component start before its leaderboard is opened.
        Run("wait 0.1");
        reloaded.ShowLeaderboard();
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_highscore + ": 1", output.ToString());
    }

    [Fact]
    public void Despawner_DestroysWhatEntersAndDropsItFromTheGame()
    {
        Run("play", "wait 1.1");
        var pizza = Live("Pizza");
        Run("hit Despawner Pizza(Clone)");
        Assert.Equal(0, Count("Pizza"));
        // The despawned pizza must also leave gameObjectsList, so no destroyed object stays
        // tracked.
        Assert.DoesNotContain(pizza, game.gameObjectsList);
    }

    [Fact]
    public void CookieAnimation_PlaysOnSpawn()
    {
        Run("wait 0.1");
        // The animator is already in its Cookie state 0.1 seconds after spawning.
        Assert.Equal("Cookie", Live("Cookie1").GetComponent<Animator>().state);
    }
}
