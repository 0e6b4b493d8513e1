/*
 * Runs one round of the falling-food seesaw game and the menu around it, as a single shared
 * instance that the platform and food scripts reach through GameManager.instance. In the menu,
 * SpawnCookie drops decorative cookies in a self-rescheduling Invoke chain; StartGame switches
 * that chain to play, repeats SpawnEnemies and spawns the slime. Score and the powerup handlers
 * feed counters that unlock enemies, ice cream, fries and powerups. Reset ends a run and saves the
 * best score; Restart, Revive or ShowMenu then rebuild state, and every object spawned in play
 * goes into gameObjectsList so they can destroy it.
 */
using GooglePlayGames;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to run Start; other scripts reach the manager only through it.
    /// </summary>
    public static GameManager instance;
    public GooglePlayGamesScript googlePlayGames;
    public PlatformScript platformScript;
    public GameObject character;
    public GameObject seesaw;
    public GameObject gameName;
    public GameObject achievements;
    public GameObject leaderboard;
    public GameObject sound;
    public GameObject restart;
    public Button rewardVideo;
    public Text rewardVideoText;
    public GameObject menuButton;
    public GameObject pauseButton;
    public Text pointsText;
    /// <summary>
    /// Score of the current run; Restart zeroes it, while Revive keeps it.
    /// </summary>
    private int points;
    public Text highscoreText;
    /// <summary>
    /// Best score, loaded from the PlayerPrefs key "highscore" in Start; Score raises it live, but
    /// it is written back only in Reset.
    /// </summary>
    private int highscore;
    public Text warningText;

    public GameObject slimePrefab;
    public GameObject moreCookiesPrefab;
    public GameObject cookiesBombPrefab;
    public GameObject collectable1Prefab;
    public GameObject collectable2Prefab;
    public GameObject collectable3Prefab;
    public GameObject upgradePrefab;

    /// <summary>
    /// Cookies scored this run; every 10 of them raise difficulty by one step in Score.
    /// </summary>
    private int totalCount;
    /// <summary>
    /// Cookies since the last powerup was used; a powerup may appear once this reaches 10. Starting
    /// at 5, here and in Restart, lets the first powerup come after only 5 cookies.
    /// </summary>
    private int collectedCount = 5;
    /// <summary>
    /// Number of difficulty steps taken so far; at 0 it is also the index of the first enemy taken
    /// from enemiesList.
    /// </summary>
    private int difficulty = 0;
    /// <summary>
    /// Seconds between enemy spawns; it is read only when InvokeRepeating is set up, so a later
    /// change does not alter a cycle that is already running.
    /// </summary>
    private float spawnEnemyTime = 3f;

    /// <summary>
    /// Enemy prefabs in unlock order; IncreaseDifficulty reads indices 1 and 2, so at least three
    /// entries are needed to reach difficulty 3.
    /// </summary>
    public List<PizzaScript> enemiesList;
    /// <summary>
    /// Enemy prefabs that SpawnEnemies picks from at random; the list grows as difficulty unlocks
    /// more.
    /// </summary>
    private List<PizzaScript> currentEnemies = new List<PizzaScript>();
    /// <summary>
    /// Index in enemiesList of the last enemy added to currentEnemies.
    /// </summary>
    private int enemyListCounter;
    private int maxDifficulty = 2;

    public IceCreamScript iceCream;
    private bool canSpawnIceCream;

    public FrenchFriesScript frenchFriesPrefab;
    /// <summary>
    /// The single fries object of a run, kept so later calls can make it fall or shake, or change
    /// its spawnAmount.
    /// </summary>
    private FrenchFriesScript currentFrenchFries;
    public PizzaScript fries;
    /// <summary>
    /// One-shot request read by SpawnEnemies, which clears it and then calls SpawnFrenchFries.
    /// </summary>
    private bool canSpawnFrenchFries;
    /// <summary>
    /// True once the fries object exists in this run; Restart and Revive clear it so the next
    /// request creates a new one.
    /// </summary>
    private bool frenchFriesSpawned;

    /// <summary>
    /// Cookie tier from 1 to 3, choosing collectable1Prefab to collectable3Prefab.
    /// </summary>
    private int upgrade = 1;
    private float cookieSpawnRateMenu = 1f;
    /// <summary>
    /// Seconds between cookies in play; it starts at 3 and IncreaseCookieRate lowers it in steps of
    /// 0.25 to a floor of 1.
    /// </summary>
    private float cookieSpawnRate = 3f;
    /// <summary>
    /// True while a powerup is in play; it blocks another one until a collect or bomb handler
    /// clears it.
    /// </summary>
    private bool powerupSpawned;
    /// <summary>
    /// Powerups used this run; at counts 1 and 5 the next powerup is an upgrade.
    /// </summary>
    private int powerupsCollected;

    /// <summary>
    /// True while warningText is busy with a warning or the game-over text; later warnings wait in
    /// warningsList.
    /// </summary>
    private bool showingWarning;

    /// <summary>
    /// Every object spawned during play, the slime included, so that Restart and ShowMenu can
    /// destroy them.
    /// </summary>
    [HideInInspector]
    public List<GameObject> gameObjectsList = new List<GameObject>();
    /// <summary>
    /// Cookies that fall behind the menu, kept apart so StartGame can clear them.
    /// </summary>
    private List<GameObject> menuCookiesList = new List<GameObject>();
    private bool gameStarted;
    /// <summary>
    /// Set in Reset; while it is true, PlatformScript stops taking input and watches for the
    /// game-over trigger.
    /// </summary>
    [HideInInspector]
    public bool gameOver;
    public bool paused;
    public GameObject pausedText;
    public GameObject pausedOptions;
    /// <summary>
    /// True after an ad revive, which makes ShowGameOver hide the extra-life button; StartGame
    /// clears it.
    /// </summary>
    private bool revived;

    /// <summary>
    /// First-in, first-out queue of warning texts waiting for warningText to be free.
    /// </summary>
    private List<string> warningsList = new List<string>();

    #region Setup

    private void Start()
    {
        // Keeps the first instance; a later duplicate destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        Application.targetFrameRate = 60;

        // Needs SoundManager.instance to be assigned already, which happens in SoundManager.Start.
        SoundManager.instance.PlayMusic();
        highscore = PlayerPrefs.GetInt("highscore", 0);

        if (highscore > 0)
        {
            highscoreText.text = "BEST: " + highscore;
        }

        // At difficulty 0 only the first enemy is available.
        currentEnemies.Add(enemiesList[difficulty]);
        // gameStarted is still false here, so this call begins the menu cookie chain at
        // cookieSpawnRateMenu.
        SpawnCookie();
    }

    /// <summary>
    /// Begins play, either from the menu (buttonClick true) or after Restart or Revive (false),
    /// which skip the menu cleanup.
    /// </summary>
    public void StartGame(bool buttonClick)
    {
        revived = false;
        // Stops the menu cookie chain and any other pending Invoke before new timers are set, so
        // no chain runs twice.
        CancelInvoke();
        gameStarted = true;
        gameOver = false;

        restart.SetActive(false);
        rewardVideo.gameObject.SetActive(false);
        menuButton.SetActive(false);
        pauseButton.SetActive(true);

        if (buttonClick)
        {
            // Menu cookies are not in gameObjectsList, so they have to be destroyed here.
            for (int i = 0; i < menuCookiesList.Count; i++)
            {
                Destroy(menuCookiesList[i]);
            }
            menuCookiesList.Clear();

            gameName.SetActive(false);
            leaderboard.SetActive(false);
            sound.SetActive(false);
            pointsText.gameObject.SetActive(true);

            if (highscore > 0)
                highscoreText.gameObject.SetActive(true);

            ShowWarning("COLLECT\nCOOKIES");
        }

        // The first enemy comes after 1 s, then one every spawnEnemyTime seconds (3 s).
        InvokeRepeating("SpawnEnemies", 1f, spawnEnemyTime);
        // Restarts the cookie chain; gameStarted is now true, so each cookie reschedules the next
        // at cookieSpawnRate.
        Invoke("SpawnCookie", 2f);
        seesaw.SetActive(true);
        SpawnSlime();
    }

    private void SpawnSlime()
    {
        // Replaces the character reference that LollipopScript follows; the new slime is also
        // tracked for cleanup.
        character = Instantiate(slimePrefab, new Vector2(0f, -2f), Quaternion.identity);
        gameObjectsList.Add(character);
    }

    #endregion

    #region Spawn Items

    private void SpawnEnemies()
    {
        // Random.Range with int bounds excludes the upper bound, so every entry in currentEnemies
        // is equally likely.
        PizzaScript enemy = currentEnemies[Random.Range(0, currentEnemies.Count)];
        float spawnX = 0;

        // Enemies marked random start anywhere between spawnRange.x and spawnRange.y; the others
        // start at one of the two ends, e.g. a spawnRange of (-2, 2) gives -2 or 2.
        if (enemy.random)
        {
            spawnX = Random.Range(enemy.spawnRange.x, enemy.spawnRange.y);
        }
        else
        {
            spawnX = Random.Range(0, 2) == 0 ? enemy.spawnRange.x : enemy.spawnRange.y;
        }
        
        GameObject pizzaObj = Instantiate(enemy.gameObject, new Vector2(spawnX, transform.position.y), Quaternion.identity);
        gameObjectsList.Add(pizzaObj);

        if (canSpawnIceCream)
        {
            // The value is 0, 1 or 2, so about one enemy spawn in three also queues an ice cream 1
            // s later.
            int iceSpawn = Random.Range(0, 3);

            if (iceSpawn == 1)
            {
                Invoke("SpawnIceCream", 1f);
            }
        }

        if (canSpawnFrenchFries)
        {
            // Cleared first so the request is served only once; IncreaseDifficulty sets it again
            // at later steps while the fries are still missing.
            canSpawnFrenchFries = false;
            SpawnFrenchFries();
        }
    }

    private void SpawnIceCream()
    {
        // Starts at either end of its spawnRange, rotated -90 degrees about z; IceCreamScript
        // mirrors it when it spawns on the right.
        GameObject ice = Instantiate(iceCream.gameObject, new Vector2(Random.Range(0, 2) == 0 ? iceCream.spawnRange.x : iceCream.spawnRange.y, transform.position.y), Quaternion.Euler(0, 0, -90));
        gameObjectsList.Add(ice);
    }

    /// <summary>
    /// The first call in a run creates the fries at x = 0 and keeps its component; later calls,
    /// including the one from Reset, tell that object to Fall instead.
    /// </summary>
    private void SpawnFrenchFries()
    {
        if(!frenchFriesSpawned)
        {
            GameObject frenchFries = Instantiate(frenchFriesPrefab.gameObject, new Vector2(0, transform.position.y), Quaternion.identity);
            currentFrenchFries = frenchFries.GetComponent<FrenchFriesScript>();
            gameObjectsList.Add(frenchFries);
            frenchFriesSpawned = true;
        }
        else
        {
            currentFrenchFries.Fall();
        }
    }

    public void SpawnFries(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // The fries drop at a random x in fries.spawnRange, at the height of the fries
            // prefab's own position rather than that of the spawned object.
            GameObject obj = Instantiate(fries.gameObject, new Vector2(Random.Range(fries.spawnRange.x, fries.spawnRange.y), frenchFriesPrefab.transform.position.y), Quaternion.identity);
            gameObjectsList.Add(obj);
        }

        // After game over nothing is rescheduled; otherwise a new SpawnEnemies repeat begins in 2
        // s and the fries object is told to Shake in 30 s.
        if (!gameOver)
        {
            InvokeRepeating("SpawnEnemies", 2f, spawnEnemyTime);
            currentFrenchFries.Invoke("Shake", 30);
        }
    }

    /// <summary>
    /// Drops one cookie of the current tier and then reschedules itself, forming the cookie chain
    /// that CancelInvoke stops.
    /// </summary>
    public void SpawnCookie()
    {
        GameObject cookie = null;

        switch (upgrade)
        {
            case 1:
                cookie = collectable1Prefab;
                break;
            case 2:
                cookie = collectable2Prefab;
                break;
            case 3:
                cookie = collectable3Prefab;
                break;
        }

        // Random x in [-2, 2] and a random spin, at the manager's height.
        GameObject cookieObj = Instantiate(cookie, new Vector2(Random.Range(-2f, 2f), transform.position.y), Quaternion.Euler(Vector3.forward * Random.Range(0f, 360f)));

        // Menu cookies go to their own list so StartGame can clear them without touching play
        // objects.
        if (gameStarted)
        {
            gameObjectsList.Add(cookieObj);
        }
        else
        {
            menuCookiesList.Add(cookieObj);
        }

        // A powerup appears only during play, when none is active and at least 10 cookies were
        // scored since the last one.
        if (!powerupSpawned && collectedCount >= 10 && gameStarted)
        {
            // Counts 1 and 5 make the second and sixth powerup of the run an upgrade while the
            // tier is below 3; any other powerup is a 50/50 pick between more cookies and a bomb.
            if (upgrade < 3 && (powerupsCollected == 1 || powerupsCollected == 5))
            {
                SpawnUpgrade();
            }
            else
            {
                int randomNumber = Random.Range(0, 2);

                if (randomNumber == 0)
                {
                    SpawnMoreCookies();
                }
                else
                {
                    SpawnCookiesBomb();
                }
            }
        }

        if (gameStarted)
        {
            Invoke("SpawnCookie", cookieSpawnRate);
        }
        else
        {
            Invoke("SpawnCookie", cookieSpawnRateMenu);
        }
    }

    /// <summary>
    /// Called when a bomb goes off: it ends the powerup as collecting one would and scatters five
    /// cookies of the current tier at position, each with a small random push (each axis in [-1, 1]
    /// times 0.05).
    /// </summary>
    public void BombExplosion(Vector2 position)
    {
        SoundManager.instance.PlaySound("Bomb");
        powerupSpawned = false;
        powerupsCollected++;
        collectedCount = 0;

        GameObject cookie = null;

        switch (upgrade)
        {
            case 1:
                cookie = collectable1Prefab;
                break;
            case 2:
                cookie = collectable2Prefab;
                break;
            case 3:
                cookie = collectable3Prefab;
                break;
        }

        for (int i = 0; i < 5; i++)
        {
            GameObject cookieObj = Instantiate(cookie, position, Quaternion.Euler(Vector3.forward * Random.Range(0f, 360f)));
            cookieObj.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 0.05f);
            gameObjectsList.Add(cookieObj);
        }
    }

    private void SpawnMoreCookies()
    {
        SoundManager.instance.PlaySound("Powerup");
        powerupSpawned = true;

        // x lies in [-2, -1] or [1, 2], so the powerup never appears near the center, and y is
        // 2.25 above the platform; the bomb and upgrade use the same placement.
        GameObject cookieObj = Instantiate(moreCookiesPrefab, new Vector2(Random.Range(0, 2) == 0 ? Random.Range(-2f, -1f) : Random.Range(1f, 2f), platformScript.transform.localPosition.y + 2.25f), Quaternion.identity);
        gameObjectsList.Add(cookieObj);
    }

    private void SpawnCookiesBomb()
    {
        SoundManager.instance.PlaySound("Powerup");
        powerupSpawned = true;

        GameObject cookieObj = Instantiate(cookiesBombPrefab, new Vector2(Random.Range(0, 2) == 0 ? Random.Range(-2f, -1f) : Random.Range(1f, 2f), platformScript.transform.localPosition.y + 2.25f), Quaternion.identity);
        gameObjectsList.Add(cookieObj);
    }

    private void SpawnUpgrade()
    {
        SoundManager.instance.PlaySound("Powerup");
        powerupSpawned = true;

        GameObject cookieObj = Instantiate(upgradePrefab, new Vector2(Random.Range(0, 2) == 0 ? Random.Range(-2f, -1f) : Random.Range(1f, 2f), platformScript.transform.localPosition.y + 2.25f), Quaternion.identity);
        // Tagged "Upgrade" so it can be told apart from the other powerups by its tag.
        cookieObj.tag = "Upgrade";
        gameObjectsList.Add(cookieObj);
    }

    #endregion

    #region Collectables

    public void Score(int value)
    {
        // The collect sound also plays in the menu, but cookies are counted only during play.
        SoundManager.instance.PlaySound("Collect");

        if (gameStarted)
        {

            // collectedCount feeds the powerup rule in SpawnCookie, while totalCount feeds
            // difficulty.
            collectedCount++;
            totalCount = totalCount + 1;

            points = points + value;
            pointsText.text = points.ToString();

            if (points > highscore)
            {
                highscore = points;
                highscoreText.text = "BEST: " + highscore;
                highscoreText.gameObject.SetActive(true);
            }

            // Integer division: at totalCount 10, 10 / 10 = 1 > 0, so difficulty steps up once; at
            // 19 the result is still 1, which gives one step per 10 cookies.
            if ((totalCount / 10) > difficulty)
            {
                IncreaseDifficulty();
            }
        }
    }

    /// <summary>
    /// Collect handler for an upgrade: it ends the powerup, restarts the 10-cookie count and moves
    /// later cookies to the next tier.
    /// </summary>
    public void CookieUpgrade()
    {
        SoundManager.instance.PlaySound("CollectPowerup");
        powerupSpawned = false;
        powerupsCollected++;
        collectedCount = 0;
        upgrade++;
        ShowWarning("COOKIES\nUPGRADED");
    }

    public void IncreaseCookieRate()
    {
        SoundManager.instance.PlaySound("CollectPowerup");
        powerupSpawned = false;
        powerupsCollected++;
        collectedCount = 0;
        // Starting from 3 s and dropping by 0.25 per pickup, the rate reaches the 1 s floor after
        // eight pickups.
        cookieSpawnRate -= 0.25f;

        if(cookieSpawnRate < 1f)
        {
            cookieSpawnRate = 1f;
        }

        ShowWarning("COOKIES\nINCREASED");
    }

    /// <summary>
    /// Steps 1 and 3 add the next enemy from enemiesList, step 2 enables ice cream and step 4
    /// requests fries. From step 5 on, a missing fries object is requested again, or the existing
    /// one gets spawnAmount 1 (steps 4 to 6), 2 (steps 7 to 9) or 3 (step 10 and up). Only steps 1
    /// to 4 show the NEW ENEMY warning.
    /// </summary>
    private void IncreaseDifficulty()
    {
        difficulty++;
        bool showWarning = true;

        switch (difficulty)
        {
            case 1:
                enemyListCounter++;
                currentEnemies.Add(enemiesList[enemyListCounter]);
                break;
            case 2:
                canSpawnIceCream = true;
                break;
            case 3:
                enemyListCounter++;
                currentEnemies.Add(enemiesList[enemyListCounter]);
                break;
            case 4:
                canSpawnFrenchFries = true;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 1;
                }
                break;
            case 5:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 1;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            case 6:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 1;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            case 7:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 2;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            case 8:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 2;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            case 9:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 2;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            case 10:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 3;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
            default:
                showWarning = false;

                if (frenchFriesSpawned)
                {
                    currentFrenchFries.spawnAmount = 3;
                }
                else
                {
                    canSpawnFrenchFries = true;
                }
                break;
        }

        if (showWarning)
        {
            ShowWarning("NEW\nENEMY");
        }
    }

    #endregion

    #region GameOver and Restart

    /// <summary>
    /// Shows text at once if warningText is free, otherwise queues it. The fade goes to alpha 0.4
    /// over 2 s and then yoyos back, about 4 s in all, before it frees the slot and shows the next
    /// queued text.
    /// </summary>
    private void ShowWarning(string text)
    {
        if (!showingWarning)
        {
            showingWarning = true;
            warningText.text = text;

            warningText.DOFade(0.4f, 2f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(() => 
            {
                showingWarning = false;
                CheckWarningList();
            });
        }
        else
        {
            warningsList.Add(text);
        }
    }

    /// <summary>
    /// Shows the oldest queued warning; if the slot is taken, for example by the game-over text, it
    /// tries again every second until the slot is free.
    /// </summary>
    private void CheckWarningList()
    {
        if (warningsList.Count > 0)
        {
            if (!showingWarning)
            {
                showingWarning = true;
                warningText.text = warningsList[0];
                // Removes by value; the first match is the item at index 0, so later duplicates
                // stay queued.
                warningsList.Remove(warningsList[0]);

                warningText.DOFade(0.4f, 2f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    showingWarning = false;
                    CheckWarningList();
                });
            }
            else
            {
                Invoke("CheckWarningList", 1f);
            }
        }
    }

    /// <summary>
    /// Reached from PlatformScript after Reset. It retries every second while a warning is showing,
    /// then leaves showingWarning set so queued warnings stay hidden until HideGameOver fades the
    /// text out.
    /// </summary>
    public void ShowGameOver()
    {
        if (!showingWarning)
        {
            showingWarning = true;
            warningText.text = "GAME OVER";
            warningText.DOFade(0.4f, 1f).SetEase(Ease.OutQuad);
            restart.SetActive(true);
            rewardVideo.interactable = true;
            rewardVideoText.text = "EXTRA LIFE!";
            
            // The extra life is offered once per run, because Revive sets revived.
            if(!revived)
                rewardVideo.gameObject.SetActive(true);

            menuButton.SetActive(true);
        }
        else
        {
            Invoke("ShowGameOver", 1f);
        }
    }

    private void HideGameOver()
    {
        warningText.DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            showingWarning = false;
        });
    }

    /// <summary>
    /// Ends a run: gameOver stops platform input, CancelInvoke halts the spawn chains, and the best
    /// score is saved and posted.
    /// </summary>
    public void Reset()
    {
        gameOver = true;
        CancelInvoke();
        SoundManager.instance.PlaySound("Death");

        PlayerPrefs.SetInt("highscore", highscore);
        PlayerPrefs.Save();

        googlePlayGames.PostScore(points);

        // Stops any warning fade and empties the queue so the game-over text does not wait behind
        // them.
        warningText.DOKill();
        showingWarning = false;
        warningsList.Clear();

        // Creates the fries object if this run has none yet; otherwise it makes the existing one
        // fall.
        SpawnFrenchFries();
    }

    /// <summary>
    /// Puts run state back to its starting values, which match the field initializers, then either
    /// shows the menu or starts a new run directly.
    /// </summary>
    public void Restart(bool showMenu)
    {
        upgrade = 1;
        collectedCount = 5;
        totalCount = 0;
        powerupsCollected = 0;
        difficulty = 0;
        enemyListCounter = 0;
        cookieSpawnRate = 3f;
        canSpawnIceCream = false;
        canSpawnFrenchFries = false;
        powerupSpawned = false;

        currentEnemies.Clear();
        // difficulty is 0 at this point, so only the first enemy remains.
        currentEnemies.Add(enemiesList[difficulty]);

        HideGameOver();

        // Iterating backwards keeps the indices still to be visited valid while items are removed.
        // The object currently in character survives; ShowMenu destroys it if the menu follows.
        for (int i = gameObjectsList.Count - 1; i >= 0; i--)
        {
            GameObject gameObj = gameObjectsList[i];

            if(gameObj != character)
            {
                gameObjectsList.Remove(gameObj);
                Destroy(gameObj);
            }
        }

        points = 0;
        pointsText.text = points.ToString();
        // Levels the seesaw and stops its body so the next run starts flat.
        seesaw.transform.rotation = Quaternion.Euler(Vector3.zero);

        platformScript.rgbd.angularVelocity = 0f;
        platformScript.rgbd.rotation = 0f;

        // The fries object was destroyed above, so the next request must create a new one.
        frenchFriesSpawned = false;

        if(showMenu)
        {
            ShowMenu();
        }
        else
        {
            StartGame(false);
        }
    }

    /// <summary>
    /// Continues the run after a finished ad: score, difficulty and tier are kept, a new slime
    /// spawns and the timers restart.
    /// </summary>
    private void Revive()
    {
        HideGameOver();
        powerupSpawned = false;
        frenchFriesSpawned = false;
        StartGame(false);
        // Set after StartGame, which clears it, so the next game over hides the extra-life button.
        revived = true;
    }

    private void ShowMenu()
    {
        CancelInvoke();

        // Destroys every tracked play object, the slime included.
        for (int i = 0; i < gameObjectsList.Count; i++)
        {
            Destroy(gameObjectsList[i]);
        }
        gameObjectsList.Clear();

        // Must be false before the SpawnCookie call below, so that cookies go to the menu list at
        // the menu rate.
        gameStarted = false;

        if (paused)
        {
            // PauseGame toggles, so calling it here unpauses the game and restores Time.timeScale.
            PauseGame();
        }

        gameName.SetActive(true);
        leaderboard.SetActive(true);
        sound.SetActive(true);
        pauseButton.SetActive(false);
        restart.SetActive(false);
        rewardVideo.gameObject.SetActive(false);
        menuButton.SetActive(false);
        pointsText.gameObject.SetActive(false);
        highscoreText.gameObject.SetActive(false);
        seesaw.SetActive(false);
        SpawnCookie();
    }

    public void PauseGame()
    {
        paused = !paused;

        if(paused)
        {
            warningText.gameObject.SetActive(false);
            pausedText.SetActive(true);
            pausedOptions.SetActive(true);
            // A time scale of 0 freezes physics and the Invoke timers that drive the spawn chains.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            warningText.gameObject.SetActive(true);
            pausedText.SetActive(false);
            pausedOptions.SetActive(false);
        }
    }

    public void ShowRewardedAd()
    {
        // Does nothing if the "rewardedVideo" placement is not ready; the outcome arrives in
        // HandleShowResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad revives the player, and the button is disabled so it cannot be
            // used twice; skipped or failed ads leave the game-over screen as it is.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                rewardVideo.interactable = false;
                rewardVideoText.text = "BOOST\nRECEIVED!";
                Revive();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    #endregion
}
