// The host's part of the game, since no engine runs here: builds in code the scene a scene file
// would hold (objects, prefabs, button wiring), runs frames and takes typed commands as the
// player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scene
{
    public const float Frame = 1f / 60;
    public readonly GameManager game;
    readonly EventSystem eventSystem;
    // Each button: the command that clicks it, the object whose showing lets it be clicked, and
    // what the scene wires it to.
    readonly List<(string command, GameObject shown, Action click)> buttons = new List<(string, GameObject, Action)>();

    /// <summary>Loads the scene, as a new start of the program, and runs its first frame.</summary>
    public Scene(bool offline = false)
    {
        Host.Reset();
        GameManager.instance = null;
        SoundManager.instance = null;
        PlayGamesPlatform.signInRefused = offline;

        var soundObject = Make("SoundManager");
        var sound = soundObject.AddComponent<SoundManager>();
        sound.sourceMusic = soundObject.AddComponent<AudioSource>();
        sound.sourceMusic.clip = new AudioClip { name = "Music" };
        sound.sourceFx = soundObject.AddComponent<AudioSource>();
        sound.deathClip = new AudioClip { name = "Death" };
        sound.bombClip = new AudioClip { name = "Bomb" };
        sound.collectClip = new AudioClip { name = "Collect" };
        sound.powerupClip = new AudioClip { name = "Powerup" };
        sound.collectPowerupClip = new AudioClip { name = "CollectPowerup" };
        sound.mutedSprite = new Sprite { name = "Muted" };
        sound.unmutedSprite = new Sprite { name = "Unmuted" };

        var playGames = Make("GooglePlayGames").AddComponent<GooglePlayGamesScript>();
        eventSystem = Make("EventSystem").AddComponent<EventSystem>();

        game = Make("GameManager", y: 6).AddComponent<GameManager>();
        game.googlePlayGames = playGames;
        game.gameName = Make("GameName");
        game.achievements = Make("Achievements");
        game.leaderboard = Make("Leaderboard");
        game.sound = Make("Sound");
        sound.soundImage = game.sound.AddComponent<Image>();
        game.restart = Make("Restart", active: false);
        game.rewardVideo = Make("ExtraLife", active: false).AddComponent<Button>();
        game.rewardVideoText = game.rewardVideo.gameObject.AddComponent<Text>();
        game.menuButton = Make("Menu", active: false);
        game.pauseButton = Make("Pause", active: false);
        game.pointsText = Make("Points", active: false).AddComponent<Text>();
        game.pointsText.text = "0";
        game.highscoreText = Make("Best").AddComponent<Text>();
        game.warningText = Make("Warning").AddComponent<Text>();
        game.warningText.color.a = 0;
        game.pausedText = Make("PausedText", active: false);
        // The sound and menu buttons shown while paused.
        game.pausedOptions = Make("PausedOptions", active: false);
        sound.soundImageInGame = game.pausedOptions.AddComponent<Image>();

        game.seesaw = Make("Seesaw", y: -3, active: false);
        game.platformScript = game.seesaw.AddComponent<PlatformScript>();
        game.platformScript.rgbd = Body(game.seesaw, 0);
        Make("WallLeft", "Wall", x: -3);
        Make("WallRight", "Wall", x: 3);
        Make("Despawner", y: -8).AddComponent<Despawner>();

        var slime = Prefab("Slime", "Player");
        slime.AddComponent<CharacterScript>().donutParts = new List<GameObject> { DonutPart("DonutPart1"), DonutPart("DonutPart2") };
        game.slimePrefab = slime;
        game.collectable1Prefab = Cookie("Cookie1", "Evolution1");
        game.collectable2Prefab = Cookie("Cookie2", "Evolution2");
        game.collectable3Prefab = Cookie("Cookie3", "Evolution3");
        game.moreCookiesPrefab = Prefab("MoreCookies", "MoreCookies");
        game.cookiesBombPrefab = Prefab("CookiesBomb", "Bomb");
        game.cookiesBombPrefab.AddComponent<CookiesBombScript>();
        game.cookiesBombPrefab.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        game.upgradePrefab = Prefab("Upgrade");

        var hamburguer = Enemy<HamburguerScript>("Hamburguer", false);
        hamburguer.animator = hamburguer.gameObject.AddComponent<Animator>();
        game.enemiesList = new List<PizzaScript> { Enemy<PizzaScript>("Pizza", true), hamburguer, Enemy<LollipopScript>("Lollipop", true) };
        game.iceCream = Enemy<IceCreamScript>("IceCream", false);
        game.iceCream.spawnRange = new Vector2(-2.5f, 2.5f);
        game.iceCream.spriteRenderer = game.iceCream.gameObject.AddComponent<SpriteRenderer>();
        game.iceCream.particle = game.iceCream.gameObject.AddComponent<ParticleSystem>();
        var frenchFries = Prefab("FrenchFries", "GameOver", y: 5);
        frenchFries.GetComponent<BoxCollider2D>().enabled = false;
        frenchFries.AddComponent<SpriteRenderer>();
        game.frenchFriesPrefab = frenchFries.AddComponent<FrenchFriesScript>();
        game.fries = Enemy<PizzaScript>("Fries", true);

        buttons.Add(("play", game.gameName, () => game.StartGame(true)));
        buttons.Add(("restart", game.restart, () => game.Restart(false)));
        buttons.Add(("menu", game.menuButton, () => game.Restart(true)));
        buttons.Add(("menu", game.pausedOptions, () => game.Restart(true)));
        buttons.Add(("pause", game.pauseButton, game.PauseGame));
        buttons.Add(("mute", game.sound, sound.ToggleMute));
        buttons.Add(("mute", game.pausedOptions, sound.ToggleMute));
        buttons.Add(("leaderboard", game.leaderboard, playGames.ShowLeaderboard));
        buttons.Add(("extralife", game.rewardVideo.gameObject, game.ShowRewardedAd));

        Host.Step(Frame);
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, bool active = true)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<BoxCollider2D>();
        obj.SetActive(active);
        return obj;
    }

    static GameObject Prefab(string name, string tag = "Untagged", float y = 0) => Host.Prefab(Make(name, tag, y: y));

    static Rigidbody2D Body(GameObject obj, float gravityScale)
    {
        var body = obj.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    static GameObject DonutPart(string name)
    {
        var part = Prefab(name);
        Body(part, 1).velocity = new Vector2(name.EndsWith("1") ? -2 : 2, 3);
        return part;
    }

    static GameObject Cookie(string name, string tag)
    {
        var cookie = Prefab(name, tag);
        Body(cookie, 1);
        cookie.AddComponent<MultiplierScript>().animator = cookie.AddComponent<Animator>();
        return cookie;
    }

    static T Enemy<T>(string name, bool random) where T : PizzaScript, new()
    {
        var obj = Prefab(name, "Enemy");
        var enemy = obj.AddComponent<T>();
        enemy.rgbd = Body(obj, 0);
        enemy.spawnRange = new Vector2(-2, 2);
        enemy.random = random;
        return enemy;
    }

    /// <summary>Carries out one typed command and gives the status line after it.</summary>
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "", argument = words.ElementAtOrDefault(1);

        if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Host.Step(Frame);
        }
        else if (command == "hold" && (argument == "left" || argument == "right" || argument == "ui"))
        {
            Input.mouseHeld = true;
            Input.mousePosition = new Vector3(Screen.width * (argument == "right" ? 0.75f : 0.25f), 100);
            eventSystem.pointerOverUI = argument == "ui";
        }
        else if (command == "release")
        {
            Input.mouseHeld = eventSystem.pointerOverUI = false;
        }
        else if (command == "hit" && words.Length == 3)
        {
            Hit(words[1], words[2]);
        }
        else if (buttons.Any(b => b.command == command))
        {
            if (command == "extralife")
                Advertisement.result = argument == "skip" ? ShowResult.Skipped : argument == "fail" ? ShowResult.Failed : ShowResult.Finished;
            var button = buttons.FirstOrDefault(b => b.command == command && Showing(b.shown));
            if (button.click == null) Console.WriteLine("the " + command + " button can't be clicked now");
            else button.click();
        }
        else if (command != "")
        {
            Console.WriteLine("unknown command: " + line + " (wait SECONDS, play, restart, menu, pause, mute, leaderboard, "
                + "extralife [skip|fail], hold left|right|ui, release, hit RECEIVER OTHER)");
        }

        return Status();
    }

    static bool Showing(GameObject button) => button.activeSelf && button.GetComponent<Button>()?.interactable != false;

    // A physics contact between the first live objects named or tagged so.
    void Hit(string receiverKey, string otherKey)
    {
        GameObject Find(string key) => Host.objects.FirstOrDefault(o => o.activeSelf && (o.name == key || o.tag == key));
        GameObject receiver = Find(receiverKey), other = Find(otherKey);

        if (receiver == null || other == null)
            Console.WriteLine("no live " + (receiver == null ? receiverKey : otherKey));
        else if (!receiver.GetComponent<Collider2D>().enabled || !other.GetComponent<Collider2D>().enabled)
            Console.WriteLine("no contact: a collider is off");
        else
            Host.Trigger(receiver, other.GetComponent<Collider2D>());
    }

    public string Status()
    {
        string Shown(Text text) => text.gameObject.activeSelf && text.text != "" ? text.text.Replace("\n", " ") : "-";
        var objects = Host.objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name.Replace("(Clone)", ""))
            .Select(group => group.Key + " x" + group.Count());

        return string.Format(CultureInfo.InvariantCulture, "points {0} | best {1} | warning \"{2}\" {3:0.00} | buttons {4} | seesaw {5:0.#} | {6} | {7}",
            Shown(game.pointsText), Shown(game.highscoreText), game.warningText.text.Replace("\n", " "), game.warningText.color.a,
            string.Join(" ", buttons.Where(b => Showing(b.shown)).Select(b => b.command).Distinct()),
            game.platformScript.rgbd.rotation, game.paused ? "paused" : "running", string.Join(", ", objects));
    }
}
