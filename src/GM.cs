/*
 * Runs one dive attempt of a level-and-sublevel diving game, from loading saved progress to saving
 * the result. Awake reads level, sublevel, attempts, score and settings through SaveGame, picks
 * one pool and one scenery set, builds the goal list, and either starts play at once or shows a
 * level card whose play button calls StartGame. During the dive, other scripts report values
 * through ShowStats, ShowAwards and TapToDiveDeeper. GameOver then checks the goals, adds up the
 * score and saves the next level, sublevel and attempts for Awake to read on the following run.
 * Goals must be built in Awake before ShowGoals, ShowStats or GameOver read them.
 */
using BayatGames.SaveGameFree;
using CloudOnce;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Diver whose counters (flipCount, ducksHit, entryScore, depth, touchdown, ducksHitPerfect)
    /// GameOver reads. Awake also turns its body to match the saved flip choice.
    /// </summary>
    public Diver diver_cs;
    /// <summary>
    /// Six stat labels, indexed 0 flips, 1 duck, 2 entry, 3 depth, 4 touchdown, 5 duck depth.
    /// ShowGoals, ShowStats and the GameOver popups all rely on this order.
    /// </summary>
    public TextMeshProUGUI[] stats;
    /// <summary>
    /// Colour for stats that are goals of this level, and for the game-over label when the goals
    /// are not met.
    /// </summary>
    public Color purple;
    public Color green;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI attemptsText;
    /// <summary>
    /// Attempts count down from this value. The display shows (attemptsMax+1)-attempts, so 10 left
    /// reads "1/10" and 1 left reads "10/10".
    /// </summary>
    int attemptsMax = 10;
    /// <summary>
    /// Up to three goal slots. A single goal uses the middle slot, index 1. Two goals use slots 0
    /// and 1.
    /// </summary>
    public TextMeshPro[] goalsText;
    /// <summary>
    /// Live value for each goal, indexed by the same slot as goalsText.
    /// </summary>
    public TextMeshPro[] currentValuesText;
    public TextMeshProUGUI wellDoneText;
    /// <summary>
    /// Award popups indexed by ShowAwards. Index 0 also grants the 200-point ring bonus, and index
    /// 4 is shown for the first-try bonus.
    /// </summary>
    public TextMeshProUGUI[] awardTexts;
    public TextMeshProUGUI lastAttemptText;
    /// <summary>
    /// Star frames that wobble after every game over and are switched on only when all goals are
    /// met.
    /// </summary>
    public Transform[] starBorders;
    public GameObject[] stars;
    public GameObject starsHalfL;
    public GameObject starsHalfR;
    public RectTransform title;
    public RectTransform bottomButtons;
    public RectTransform noadsButton;
    public RectTransform highscoresButton;
    public On_Settings settings_cs;
    public RectTransform bottomButtonsOnGO;
    public RectTransform statsContainer;
    /// <summary>
    /// Result buttons: 0 after a level up, 1 after a level down, 2 after a plain retry.
    /// </summary>
    public GameObject[] restartButtons;
    /// <summary>
    /// Candidate pools. Awake keeps only pools[poolIndex] and destroys the others.
    /// </summary>
    public Transform[] pools;
    /// <summary>
    /// Set by GameOver. A second GameOver call returns early, and TapToDiveDeeper stops polling
    /// once it is set.
    /// </summary>
    [HideInInspector] public bool gameover;
    public Renderer bgStart;
    public TextMeshProUGUI scoreText;
    public GameObject[] goalCheckMarks;
    public GameObject[] goalXMarks;
    public RectTransform canvas;
    public RectTransform tutorial;
    public RectTransform tutHand;
    public TextMeshProUGUI tutText;
    /// <summary>
    /// Current level, at least 1 after Awake. Its value modulo 6 selects the kind of goal.
    /// </summary>
    [HideInInspector] public int level;
    /// <summary>
    /// Sublevel 1 to 5, or 6 for the bonus stage that follows sublevel 5 of odd levels above 6.
    /// </summary>
    [HideInInspector] public int subLevel;
    [HideInInspector] public Pool pool_cs;
    /// <summary>
    /// Attempts left for this sublevel. A saved 0 is read as a full set of attemptsMax.
    /// </summary>
    int attempts;
    /// <summary>
    /// Goal list for this run, assigned once by PopulateJaggedArrays. Its length (1, 2 or 3)
    /// selects the slot layout in ShowGoals, ShowStats and GameOver.
    /// </summary>
    [HideInInspector] public Tasks[] goals;
    [HideInInspector] public int score;
    /// <summary>
    /// One flag per stat index, set by ShowGoals when a goal targets that stat.
    /// </summary>
    bool[] statsGoals;
    /// <summary>
    /// Set by ShowAwards(0). It adds 200 to the dive score and a line to the result text.
    /// </summary>
    bool lordOfTheRings;
    /// <summary>
    /// True only on the first run at 1-1 before the tutorial has been saved as shown. It hides
    /// goals and level numbers and stops GameOver from saving progress.
    /// </summary>
    [HideInInspector] public bool showTutorial;
    public Transform goalsArrow;
    public RectTransform levelUI;
    public Image levelUIIcon;
    public Sprite[] levelUIIcons;
    public TextMeshProUGUI levelUIText;
    public TextMeshProUGUI levelUIDescription;
    public RectTransform playButton;
    /// <summary>
    /// Pool that supplies the fixed goal lists for level 6.
    /// </summary>
    public Pool pool4_cs;
    /// <summary>
    /// Ring prefabs. Start picks from the first one, two or three of them depending on the level.
    /// </summary>
    public GameObject[] rings;
    bool isBonusLevel;
    public GameObject bonusText;
    public ParticleSystem psNewLevel;
    public ParticleSystem[] psExceedGoal;
    public ParticleSystem psWin;
    public RectTransform goUI;
    public TextMeshProUGUI goLabelText;
    public TextMeshProUGUI goScoreText;
    public GameObject[] goButtons;
    public GameObject skipLevelButton;
    public RectTransform skipLevelProgress;
    public GameObject flipSelect;
    public GameObject[] flipCheckmarks;
    public Sprite[] flipSprites;
    public Image flipImage;
    public Transform[] cars;
    public GameObject[] locations;
    public Color[] groundColors;
    public Material groundMat;
    public GameObject buttonShop;
    public Localization loc_cs;
    /// <summary>
    /// Set when the first TapToDiveDeeper run begins, so later calls leave at once.
    /// </summary>
    [HideInInspector] public bool tapDeeperIsPlaying;
    public GameObject buttonReplayTutorial;
    public GameObject tapDeeper;
    public RectTransform tapProgress;
    public RectTransform tapHand;
    /// <summary>
    /// Highest level reached. Awake raises it whenever the saved level is higher.
    /// </summary>
    [HideInInspector] public int maxLevel;
    public GameObject pauseButton;
    /// <summary>
    /// Saved flip choice. 0 becomes 1; 2 sets frontFlip, 3 sets handStand, and 5 gets the same body
    /// turn as a front flip.
    /// </summary>
    [HideInInspector] public int flipIndex = 1;
    [HideInInspector] public bool frontFlip;
    [HideInInspector] public bool handStand;
    [HideInInspector] public bool soundIsOn;
    [HideInInspector] public bool vibrateIsOn;
    /// <summary>
    /// Saved running score. score starts from this and grows by each dive's points.
    /// </summary>
    [HideInInspector] public int scoreTotal;
    /// <summary>
    /// Index into pools, chosen in Awake from the level and the test flags.
    /// </summary>
    [HideInInspector] public int poolIndex;
    public TestApp testApp_cs;
    public RectTransform ta_button;
    /// <summary>
    /// Loaded from "is_test_app". When true, the TestApp coroutine applies saved visibility and
    /// camera settings, and GameOver saves changes to them.
    /// </summary>
    [HideInInspector] public bool isTestApp;
    [HideInInspector] public GameObject ta_clouds;
    [HideInInspector] public GameObject[] ta_otherDivers;
    [HideInInspector] public GameObject[] ta_spectators;
    [HideInInspector] public bool ta_isShowingTestAppUI;
    /// <summary>
    /// Found by the "abtests" tag in Awake. Its AB_ flags switch variants of pools, rewards and
    /// buttons.
    /// </summary>
    [HideInInspector] public ABTests abtests_cs;

    /// <summary>
    /// Built in PopulateJaggedArrays for levels that are multiples of 6 above 6. goals_s holds
    /// eight candidate goal lists for sublevel s.
    /// </summary>
    Tasks[][] goals_1;
    Tasks[][] goals_2;
    Tasks[][] goals_3;
    Tasks[][] goals_4;
    Tasks[][] goals_5;
    /// <summary>
    /// Goal lists set in the Inspector. goals_s_n is candidate n for sublevel s, and a saved index
    /// picks one per level and sublevel.
    /// </summary>
    public Tasks[] goals_1_1;
    public Tasks[] goals_1_2;
    public Tasks[] goals_1_3;
    public Tasks[] goals_1_4;
    public Tasks[] goals_1_5;
    public Tasks[] goals_1_6;
    public Tasks[] goals_1_7;
    public Tasks[] goals_1_8;
    public Tasks[] goals_2_1;
    public Tasks[] goals_2_2;
    public Tasks[] goals_2_3;
    public Tasks[] goals_2_4;
    public Tasks[] goals_2_5;
    public Tasks[] goals_2_6;
    public Tasks[] goals_2_7;
    public Tasks[] goals_2_8;
    public Tasks[] goals_3_1;
    public Tasks[] goals_3_2;
    public Tasks[] goals_3_3;
    public Tasks[] goals_3_4;
    public Tasks[] goals_3_5;
    public Tasks[] goals_3_6;
    public Tasks[] goals_3_7;
    public Tasks[] goals_3_8;
    public Tasks[] goals_4_1;
    public Tasks[] goals_4_2;
    public Tasks[] goals_4_3;
    public Tasks[] goals_4_4;
    public Tasks[] goals_4_5;
    public Tasks[] goals_4_6;
    public Tasks[] goals_4_7;
    public Tasks[] goals_4_8;
    public Tasks[] goals_5_1;
    public Tasks[] goals_5_2;
    public Tasks[] goals_5_3;
    public Tasks[] goals_5_4;
    public Tasks[] goals_5_5;
    public Tasks[] goals_5_6;
    public Tasks[] goals_5_7;
    public Tasks[] goals_5_8;

    public AudioSource wind;
    public AudioSource jump;
    public AudioSource flip;
    public AudioSource death;
    public AudioSource splashSmall;
    public AudioSource splashBig;
    public AudioSource underwater;
    public AudioSource touchdown;
    public AudioSource street;
    public AudioSource levelUp;
    public AudioSource[] allAudios;

    /// <summary>
    /// Cached two-second wait, reused on each SpawnCars loop instead of allocating a new one.
    /// </summary>
    WaitForSeconds wait_2 = new WaitForSeconds(2);

    private void Awake()
    {
        // Handle to the current Android activity. GameOver calls "showInters", "hasVideoAds" and
        // "showVideo" on jo.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // Sets time back to normal speed so tweens and coroutines of this run advance normally.
        Time.timeScale = 1f;

        // Loaded values of 0 or false are treated as unset here and just below, and are turned
        // into starting values further down.
        isTestApp = SaveGame.Load<bool>("is_test_app");

        abtests_cs = GameObject.FindGameObjectWithTag("abtests").GetComponent<ABTests>();

        soundIsOn = SaveGame.Load<bool>("sound_on");
        vibrateIsOn = SaveGame.Load<bool>("vibrate_on");

        if (soundIsOn)
        {
            // Starts the street ambience at a random point in its clip so each run doesn't begin
            // at the same spot.
            street.time = UnityEngine.Random.Range(0f, street.clip.length);
            street.Play();
        }

        loc_cs.StartFromGM();
        flipIndex = SaveGame.Load<int>("flip");

        // Only 2 and 3 set a flag; any other non-zero choice is kept as loaded.
        if (flipIndex == 2) frontFlip = true; else if (flipIndex == 3) handStand = true;
        else if (flipIndex == 0) flipIndex = 1;
        // A front flip or choice 5 moves the diver's parent 0.15 back on z and turns the body 180°
        // about y.
        if (frontFlip || flipIndex == 5)
        {
            diver_cs.transform.parent.Translate(0, 0, -0.15f);
            diver_cs.diverBody.transform.Rotate(0, 180, 0);
        }
        else if (handStand)
        {
            // A handstand turns the body upside down about x and raises it to y 1.2.
            diver_cs.diverBody.transform.Rotate(180, 0, 0);
            diver_cs.diverBody.transform.localPosition = new Vector3(0, 1.2f, 0);
            diver_cs.DisableOtherAnimations("");
            // иначе получается при рестарте: сначала встает, а затем сразу же идет в idle
            diver_cs.animator.SetBool("idleHands", true);
        }

        level = SaveGame.Load<int>("level");
        subLevel = SaveGame.Load<int>("sublevel");
        maxLevel = SaveGame.Load<int>("max_level");
        scoreTotal = SaveGame.Load<int>("score");
        // Keeps max_level in step with the saved level.
        if (level > maxLevel)
        {
            SaveGame.Save<int>("max_level", level);
            maxLevel = level;
        }
        attempts = SaveGame.Load<int>("attempts");
        score = scoreTotal;

        // Fills in unset saves, so a fresh install plays level 1, sublevel 1, with all attempts.
        if (level == 0) level = 1;
        if (subLevel == 0) subLevel = 1;
        if (attempts == 0) attempts = attemptsMax;

        // Label plus level and sublevel, e.g. "3-2" for level 3, sublevel 2.
        levelText.text = loc_cs.texts[1] + "\n<size=26>"+ level + "-" + subLevel;

        // Test flags can force pool 4 or 0 for levels 1, 4 and 5. Otherwise the pool cycles with
        // the level: level 7 → 7%4 = 3, level 15 → 15%8 = 7, level 25 → 25%11 = 3.
        if (level == 1 && abtests_cs.AB_noOvershoot)
        {
            poolIndex = 4;
        }
        else if (abtests_cs.AB_firstDuckDepth && level == 4)
        {
            poolIndex = 4;
        }
        else if (abtests_cs.AB_firstDuckDepth && level == 5)
        {
            poolIndex = 0;
        }
        else if (level <= 9)
        {
            poolIndex = level % 4;
        }
        else if (level <= 20)
        {
            poolIndex = level % 8;
        }
        else
        {
            poolIndex = level % 11;
        }

        // Only the chosen pool stays in the scene; every other entry of pools is destroyed.
        pool_cs = pools[poolIndex].GetComponent<Pool>();
        pool_cs.gameObject.SetActive(true);
        foreach (Transform t in pools)
        {
            if (t != pools[poolIndex])
                Destroy(t.gameObject);
        }

        // Attempt counter, e.g. 7 attempts left shows "4/10".
        attemptsText.text = loc_cs.texts[3] + "\n<size=26>" + ((attemptsMax+1) - attempts) + "/" + attemptsMax;

        // The first-ever run is played as level 1, sublevel 3 with the pool pushed 2 units
        // forward. This runs before the pool height and goals are set, so both use sublevel 3.
        if (level == 1 && subLevel == 1 && !SaveGame.Load<bool>("tutorial_is_shown"))
        {
            showTutorial = true;
            level = 1;
            subLevel = 3;
            levelText.text = loc_cs.texts[2];
            pool_cs.transform.position += new Vector3(0, 0, 2f);
            diver_cs.showTutorial = true;
        }
        else
        {
            Destroy(tutorial.gameObject);
        }

        //---------------pool
        float yPos = -1;
        // The pool height sets the dive height. Sublevel 1 → y -1, 2 → -5, 5 → -20, and the bonus
        // sublevel 6 → -50.
        if (subLevel == 6)
        {
            yPos = -50;
        }
        else if (subLevel > 1)
        {
            yPos = -5 * (subLevel - 1);
        }
        pool_cs.transform.position = new Vector3(pool_cs.transform.position.x,
                                  yPos,
                                  pool_cs.transform.position.z);

        // Must run after level and subLevel are final, tutorial override included, because the
        // goals and their saved keys depend on them.
        PopulateJaggedArrays();

        // Level 1 shows the title. Later levels show the flip picker, or the shop button instead
        // when AB_addShop is set.
        if (level > 1)
        {
            title.gameObject.SetActive(false);
            if (!abtests_cs.AB_addShop)
            {
                flipSelect.SetActive(true);
            }
            else
            {
                flipSelect.SetActive(false);
                buttonShop.SetActive(true);
            }
        }
        else
        {
            title.gameObject.SetActive(true);
            flipSelect.SetActive(false);
        }

        // Normally play starts at once with zero tween delay. When GameOver has just finished a
        // level, the flag is cleared and the level card is shown; its play button then starts the
        // game.
        if (!SaveGame.Load<bool>("show_start_screen"))
        {
            StartGame(0);
            ShowLevelNumber();
        }
        else
        {
            scoreText.text = "" + score;
            SaveGame.Save<bool>("show_start_screen", false);
            StartCoroutine(ShowLevelUI());
        }

        // Scenery changes every six levels. Levels 1–6 → ceil 1 → locations[0]; 7–12 → 2 →
        // locations[1] with cars; 13–18 → 3%3 = 0 → locations[2]; 19–24 → 4%3 = 1, back to
        // locations[0].
        int locID = Mathf.CeilToInt(level / 6f) % 3;
        if (locID == 2)
        {
            locations[1].SetActive(true);
            // In the test app, the floor colour is left alone once a floor change has been saved.
            if (!isTestApp || (isTestApp && !SaveGame.Load<bool>("ta_floor_is_changed")))
                groundMat.color = groundColors[1];
            StartCoroutine(SpawnCars());
            Destroy(locations[0]);
            Destroy(locations[2]);
        }
        else if (locID == 0)
        {
            locations[2].SetActive(true);
            if (!isTestApp || (isTestApp && !SaveGame.Load<bool>("ta_floor_is_changed")))
                groundMat.color = groundColors[2];
            Destroy(locations[0]);
            Destroy(locations[1]);
        }
        else
        {
            locations[0].SetActive(true);
            if (!isTestApp || (isTestApp && !SaveGame.Load<bool>("ta_floor_is_changed")))
            {
                // Levels 1–6 keep the ground material's own colour; later passes through this
                // location recolour it.
                if (level > 6)
                {
                    groundMat.color = groundColors[0];
                }
            }
            Destroy(locations[1]);
            Destroy(locations[2]);
        }

        // Wind plays only on the two highest pools, sublevels 5 and 6.
        if (subLevel > 4 && soundIsOn)
        {
            wind.Play();
        }

        // Outside the test app, its panel and button are destroyed, and objects found by these
        // names are switched off when present.
        if (isTestApp)
        {
            StartCoroutine(TestApp());
        }
        else
        {
            Destroy(testApp_cs.gameObject);
            Destroy(ta_button.gameObject);
            if (GameObject.Find("ButtonNoAds") != null) GameObject.Find("ButtonNoAds").SetActive(false);
            if (GameObject.Find("ButtonHighScores") != null) GameObject.Find("ButtonHighScores").SetActive(false);
            if (GameObject.Find("Title") != null) GameObject.Find("Title").SetActive(false);
        }
    }

    /// <summary>
    /// Waits one frame, then adds one ring prefab. Levels 7–18 get ring 0, levels 19–30 get one of
    /// the first two, and level 31 and up get one of the first three; the integer Random.Range
    /// excludes its maximum. Levels below 7 get no ring.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        if (level >= 31)
        {
            Instantiate(rings[Random.Range(0, 3)]);
        }
        else if (level >= 19)
        {
            Instantiate(rings[Random.Range(0, 2)]);
        }
        else if (level >= 7)
        {
            Instantiate(rings[0]);
        }
    }

    /// <summary>
    /// Waits one frame so tagged scene objects exist, then applies the saved test settings. Each
    /// hidden item also unchecks its matching toggle. A saved camera value of exactly 0 counts as
    /// unset and leaves the camera default.
    /// </summary>
    IEnumerator TestApp()
    {
        yield return null;
        ta_button.gameObject.SetActive(true);
        ta_clouds = GameObject.FindGameObjectWithTag("clouds");
        ta_otherDivers = GameObject.FindGameObjectsWithTag("spectator");
        ta_spectators = GameObject.FindGameObjectsWithTag("spect");

        if (SaveGame.Load<bool>("ta_hide_clouds"))
        {
            ta_clouds.SetActive(false);
            testApp_cs.checkBoxes[0].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_diver"))
        {
            diver_cs.diverBody.SetActive(false);
            testApp_cs.checkBoxes[1].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_other_divers"))
        {
            foreach (var item in ta_otherDivers)
            {
                item.SetActive(false);
            }
            testApp_cs.checkBoxes[2].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_spectators"))
        {
            foreach (var item in ta_spectators)
            {
                item.SetActive(false);
            }
            testApp_cs.checkBoxes[3].isOn = false;
        }
        if (SaveGame.Load<bool>("ta_hide_ui"))
        {
            testApp_cs.checkBoxes[4].isOn = false;
        }
        if (SaveGame.Load<float>("ta_cam_x") != 0f)
        {
            diver_cs.cam_cs.deltaX = SaveGame.Load<float>("ta_cam_x");
        }
        if (SaveGame.Load<float>("ta_cam_y") != 0f)
        {
            diver_cs.cam_cs.deltaY = SaveGame.Load<float>("ta_cam_y");
        }
        if (SaveGame.Load<float>("ta_cam_z") != 0f)
        {
            diver_cs.cam_cs.deltaZ = SaveGame.Load<float>("ta_cam_z");
        }
        if (SaveGame.Load<float>("ta_cam_fov") != 0f)
        {
            diver_cs.cam_cs.GetComponent<Camera>().fieldOfView = SaveGame.Load<float>("ta_cam_fov");
        }
    }

    /// <summary>
    /// Two cars start mid-road at x 5 and leave within 5.5 s. Then, every two seconds, one car
    /// enters each lane from opposite ends, -50 → 60 on z 19–20 and 60 → -50 on z -6.5 to -5.5,
    /// taking 10–11 s. Each car is destroyed 11 s after it spawns. Cars sit at the pool's height,
    /// and the loop runs for as long as the coroutine does.
    /// </summary>
    IEnumerator SpawnCars()
    {
        Transform newCar1 = Instantiate(cars[Random.Range(0, cars.Length)]);
        newCar1.Rotate(0, 90, 0);
        newCar1.position = new Vector3(5, pool_cs.transform.position.y, Random.Range(19f, 20f));
        newCar1.DOMoveX(60, 5.5f);
        Destroy(newCar1.gameObject, 11);
        Transform newCar2 = Instantiate(cars[Random.Range(0, cars.Length)]);
        newCar2.Rotate(0, -90, 0);
        newCar2.position = new Vector3(5, pool_cs.transform.position.y, Random.Range(-6.5f, -5.5f));
        newCar2.DOMoveX(-50, 5.5f);
        Destroy(newCar2.gameObject, 11);
        while (true)
        {
            Transform newCar3 = Instantiate(cars[Random.Range(0, cars.Length)]);
            newCar3.Rotate(0, 90, 0);
            newCar3.position = new Vector3(-50, pool_cs.transform.position.y, Random.Range(19f, 20f));
            newCar3.DOMoveX(60, Random.Range(10f, 11f));
            Destroy(newCar3.gameObject, 11);
            Transform newCar4 = Instantiate(cars[Random.Range(0, cars.Length)]);
            newCar4.Rotate(0, -90, 0);
            newCar4.position = new Vector3(60, pool_cs.transform.position.y, Random.Range(-6.5f, -5.5f));
            newCar4.DOMoveX(-50, Random.Range(10f, 11f));
            Destroy(newCar4.gameObject, 11);
            yield return wait_2;
        }
    }

    /// <summary>
    /// _index is 1-based. Every checkmark except flipCheckmarks[_index-1] is hidden, and that one
    /// is left as it is; e.g. _index 2 keeps flipCheckmarks[1].
    /// </summary>
    public void SetFlipCheckmark(int _index)
    {
        for (int i = 0; i < flipCheckmarks.Length; i++)
        {
            if (i != _index - 1)
                flipCheckmarks[i].SetActive(false);
        }
    }

    /// <summary>
    /// Flashes one notice: fade in over 1 s, hold 1 s, fade out over 1 s, then deactivate. The last
    /// attempt shows lastAttemptText's existing text. A first attempt shows the level, e.g. "3-2",
    /// or the bonus text on sublevel 6. Other attempts show the count, e.g. 7 left → "4/10".
    /// </summary>
    void ShowLevelNumber()
    {
        if (showTutorial) return;

        if (attempts == 1)
        {
            lastAttemptText.gameObject.SetActive(true);
            lastAttemptText.DOFade(1, 1).OnComplete(() =>
            {
                lastAttemptText.DOFade(0, 1).OnComplete(() =>
                {
                    lastAttemptText.gameObject.SetActive(false);
                }).SetDelay(1);
            });
        }
        else if (attempts == attemptsMax)
        {
            if (subLevel == 6)
            {
                lastAttemptText.text = loc_cs.texts[6];
            }
            else
            {
                lastAttemptText.text = loc_cs.texts[1] + "   " + level + "-" + subLevel;
            }
            lastAttemptText.gameObject.SetActive(true);
            lastAttemptText.DOFade(1, 1).OnComplete(() =>
            {
                lastAttemptText.DOFade(0, 1).OnComplete(() =>
                {
                    lastAttemptText.gameObject.SetActive(false);
                }).SetDelay(1);
            });
        }
        else
        {
            lastAttemptText.text = loc_cs.texts[5] + "   " + ((attemptsMax + 1) - attempts) + "/" + attemptsMax;
            lastAttemptText.gameObject.SetActive(true);
            lastAttemptText.DOFade(1, 1).OnComplete(() =>
            {
                lastAttemptText.DOFade(0, 1).OnComplete(() =>
                {
                    lastAttemptText.gameObject.SetActive(false);
                }).SetDelay(1);
            });
        }
    }

    /// <summary>
    /// Fills in the level card. When arriving at sublevel 1 of a new level, the card first shows
    /// the previous level, shrinks it away, swaps in the new level, bounces it back in, and only
    /// then reveals the play button.
    /// </summary>
    IEnumerator ShowLevelUI()
    {
        if (!isTestApp) VoodooSauce.ShowCrossPromo();

        if (subLevel == 1 && level != 1)
        {
            // Icon index of the previous level. Level 7 → 7%6 = 1 → 0, which is what level 6 (6%6
            // = 0) uses. Level 6 → 0 → 5, which is level 5's index.
            int index = level % 6;
            if (index == 0) { index = 5; } else { index--; }
            string description = "";
            playButton.gameObject.SetActive(false);
            if (soundIsOn) levelUp.Play();
            levelUIIcon.sprite = levelUIIcons[index];
            // Text indexes 12–16 name the single-goal kinds of levels whose value modulo 6 is 1–5,
            // and 17 is used for multiples of 6.
            if (index == 1) { description = loc_cs.texts[12]; }
            else if (index == 2) { description = loc_cs.texts[13]; }
            else if (index == 3) { description = loc_cs.texts[14]; }
            else if (index == 4) { description = loc_cs.texts[15]; }
            else if (index == 5) { description = loc_cs.texts[16]; }
            else if (index == 0) { description = loc_cs.texts[17]; }
            levelUIText.text = loc_cs.texts[1] + " " + (level - 1);
            levelUIDescription.text = description;

            yield return new WaitForSeconds(1);

            levelUI.DOScale(Vector3.zero, 0.5f);

            yield return new WaitForSeconds(0.5f);

            levelUIIcon.sprite = levelUIIcons[level % 6];
            if (level % 6 == 1) { description = loc_cs.texts[12]; }
            else if (level % 6 == 2) { description = loc_cs.texts[13]; }
            else if (level % 6 == 3) { description = loc_cs.texts[14]; }
            else if (level % 6 == 4) { description = loc_cs.texts[15]; }
            else if (level % 6 == 5) { description = loc_cs.texts[16]; }
            else if (level % 6 == 0) { description = loc_cs.texts[17]; }
            levelUIText.text = loc_cs.texts[1] + " " + level;
            levelUIDescription.text = description;

            levelUI.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce).OnComplete(ShowPlayButton);

            // Odd levels above 6 have a bonus sublevel 6, the same rule GameOver uses to decide
            // progression.
            if (level > 6 && level%2 != 0)
            {
                bonusText.SetActive(true);
            }

            // The effect object is destroyed 5 s after it plays.
            psNewLevel.Play();
            Destroy(psNewLevel.gameObject, 5);
        }
        else
        {
            string description = "";
            levelUIIcon.sprite = levelUIIcons[level % 6];
            if (level % 6 == 1) { description = loc_cs.texts[12]; }
            else if (level % 6 == 2) { description = loc_cs.texts[13]; }
            else if (level % 6 == 3) { description = loc_cs.texts[14]; }
            else if (level % 6 == 4) { description = loc_cs.texts[15]; }
            else if (level % 6 == 5) { description = loc_cs.texts[16]; }
            else if (level % 6 == 0) { description = loc_cs.texts[17]; }
            levelUIText.text = loc_cs.texts[1] + " " + level;
            levelUIDescription.text = description;

            if (level > 6 && level % 2 != 0)
            {
                bonusText.SetActive(true);
            }
        }

    }

    /// <summary>
    /// _delay is the duration of the menu slide-out; Awake passes 0 to start at once. Goals, the
    /// level notice, and the removal of the start-screen objects all wait for the bottom-button
    /// tween to finish, and the diver updates only from that point.
    /// </summary>
    public void StartGame(float _delay)
    {
        if (isTestApp)
        {
            ta_button.Find("Image").GetComponent<Image>().DOFade(0, 0);
            if (SaveGame.Load<bool>("ta_hide_ui"))
            {
                testApp_cs.HideUI(false);
            }
        }
        VoodooSauce.OnGameStarted();
        VoodooSauce.HideCrossPromo();

        if (!showTutorial)
        {
            ShowStatsContainer();
            pauseButton.SetActive(true);
        }
        else
        {
            tutorial.gameObject.SetActive(true);
        }

        // On 1-1 and 1-2, an arrow points at the goals, swinging for 6 half-cycles of 0.75 s (4.5
        // s), then it is destroyed.
        if (level == 1)
        {
            if (subLevel == 1 || subLevel == 2)
            {
                goalsArrow.gameObject.SetActive(true);
                goalsArrow.DOLocalMoveX(-0.15f, 0.75f).SetEase(Ease.InOutSine).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
                {
                    Destroy(goalsArrow.gameObject);
                });
            }
        }

        // The start-screen score display is removed as soon as play begins.
        Destroy(scoreText.gameObject.transform.parent.gameObject);
        bgStart.material.DOFade(0, 0.75f);
        flipSelect.SetActive(false);
        buttonShop.SetActive(false);
        title.DOAnchorPosY(800, _delay);
        levelUI.DOAnchorPosY(800, _delay);
        bottomButtons.DOAnchorPosY(-400, _delay).OnComplete(() =>
        {
            diver_cs.dontUpdate = false;
            ShowGoals();
            ShowLevelNumber();
            Destroy(bgStart.gameObject);
            Destroy(levelUI.gameObject);
            Destroy(playButton.gameObject);
        });
        playButton.DOAnchorPosY(-400, _delay);
        noadsButton.gameObject.SetActive(false);
        highscoresButton.DOAnchorPosY(-400, _delay);
        StartCoroutine(settings_cs.Collapse());
    }

    public void CollapseSettings()
    {
        StartCoroutine(settings_cs.Collapse());
    }

    /// <summary>
    /// Writes each goal into its slot, with a unit suffix for entry ("/10"), depth and duck depth
    /// ("m"). For example, a depth goal of 12 shows the localized name in capitals over "12m". Then
    /// every stat that is a goal turns purple. It does nothing during the tutorial.
    /// </summary>
    void ShowGoals()
    {
        if (showTutorial) return;

        // A single goal goes in the middle slot, goalsText[1]. ShowStats and GameOver use the same
        // slot through slotOffset and goalsMet.Length == 1.
        if (goals.Length == 1)
        {
            string addition = "";
            if (goals[0].taskName == "entry")
            {
                addition = "/10";
            }
            else if (goals[0].taskName == "depth")
            {
                addition = "m";
            }
            else if (goals[0].taskName == "duckDepth")
            {
                addition = "m";
            }

            goalsText[1].gameObject.SetActive(true);
            goalsText[1].text = FormatGoalName(goals[0].taskName).ToUpper()
                + "\n<size=5.5>" + goals[0].taskTargetValue + addition;
        }
        else
        {
            for (int i = 0; i < goals.Length; i++)
            {
                string addition = "";
                if (goals[i].taskName == "entry")
                {
                    addition = "/10";
                }
                else if (goals[i].taskName == "depth")
                {
                    addition = "m";
                }
                else if (goals[i].taskName == "duckDepth")
                {
                    addition = "m";
                }

                goalsText[i].gameObject.SetActive(true);
                goalsText[i].text = FormatGoalName(goals[i].taskName).ToUpper()
                    + "\n<size=5.5>" + goals[i].taskTargetValue + addition;
            }
        }

        // With two goals, slots 0 and 1 are nudged right, by 0.051 and 0.06.
        if (goals.Length == 2)
        {
            goalsText[0].transform.localPosition += new Vector3(0.051f, 0, 0);
            goalsText[1].transform.localPosition += new Vector3(0.06f, 0, 0);
        }

        // Sized to stats, so the stat indexes set below must stay within its length.
        statsGoals = new bool[stats.Length];

        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i].taskName == "flips")
            {
                statsGoals[0] = true;
                stats[0].color = purple;
            }
            else if (goals[i].taskName == "duck")
            {
                statsGoals[1] = true;
                stats[1].color = purple;
            }
            else if (goals[i].taskName == "entry")
            {
                statsGoals[2] = true;
                stats[2].color = purple;
            }
            else if (goals[i].taskName == "depth")
            {
                statsGoals[3] = true;
                stats[3].color = purple;
            }
            else if (goals[i].taskName == "touchdown")
            {
                statsGoals[4] = true;
                stats[4].color = purple;
            }
            else if (goals[i].taskName == "duckDepth")
            {
                statsGoals[5] = true;
                stats[5].color = purple;
            }
        }
    }

    /// <summary>
    /// Maps a goal's internal name to its localized label. A name not listed comes back unchanged.
    /// </summary>
    string FormatGoalName(string _name)
    {
        if (_name == "depth")
        {
            _name = loc_cs.texts[12];
        }
        else if (_name == "flips")
        {
            _name = loc_cs.texts[13];
        }
        else if (_name == "duck")
        {
            _name = loc_cs.texts[14];
        }
        else if (_name == "entry")
        {
            _name = loc_cs.texts[15];
        }
        else if (_name == "duckDepth")
        {
            _name = loc_cs.texts[16];
        }
        else if (_name == "touchdown")
        {
            _name = loc_cs.texts[19];
        }

        return _name;
    }

    /// <summary>
    /// Pops an award: it starts at 3× scale, bounces down to 1× and tilts to -12° over 0.75 s, then
    /// floats up 1100 units over 2.75 s.
    /// </summary>
    public void ShowAwards(int _index)
    {
        awardTexts[_index].transform.localScale = Vector3.one * 3;
        awardTexts[_index].gameObject.SetActive(true);
        awardTexts[_index].rectTransform.DOScale(Vector3.one, 0.75f).SetEase(Ease.OutBounce);
        awardTexts[_index].rectTransform.DORotate(new Vector3(0, 0, -12), 0.75f).OnComplete(() =>
        {
            awardTexts[_index].rectTransform.DOAnchorPosY(awardTexts[_index].rectTransform.anchoredPosition.y + 1100, 2.75f);
        });

        if (_index == 0)
        {
            lordOfTheRings = true;
        }

        // When iOS haptics are supported, each listed index has its own impact strength, and
        // indexes not listed, such as 4, give no feedback. Without that support, every index
        // vibrates the device.
        if (vibrateIsOn)
        {
            if (iOSHapticFeedback.Instance.IsSupported())
            {
                if (_index == 0)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
                }
                else if (_index == 1)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
                }
                else if (_index == 2)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
                }
                else if (_index == 3)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }
                else if (_index == 5)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }
                else if (_index == 6)
                {
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                }
            }
            else
            {
                Handheld.Vibrate();
            }
        }
    }

    /// <summary>
    /// Lets the player tap to dive deeper for two seconds. The progress bar shrinks to zero and
    /// then StopTapToDiveDeeper turns tapping off. The hand bounces on an endless yoyo. After that,
    /// the loop keeps polling each frame until gameover, and then hides the prompt.
    /// </summary>
    public IEnumerator TapToDiveDeeper()
    {
        if (tapDeeperIsPlaying)
        {
            yield break;
        }
        tapDeeperIsPlaying = true;

        tapDeeper.SetActive(true);
        diver_cs.canTapToDiveDeeper = true;
        tapHand.DOAnchorPos(new Vector2(85, 10), 0.15f).SetLoops(-1, LoopType.Yoyo);
        tapProgress.DOScaleX(0, 2).OnComplete(StopTapToDiveDeeper);

        while (true)
        {
            if (gameover)
            {
                diver_cs.canTapToDiveDeeper = false;
                tapDeeper.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Slides the stats panel in from the side over 1 s.
    /// </summary>
    public void ShowStatsContainer()
    {
        statsContainer.DOAnchorPosX(-65.6f, 1).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Updates one stat label, then every goal that tracks that stat. A goal turns its stat and its
    /// live value green once the value reaches the target. With AB_rewardingAnimationScore, large
    /// overshoots also start a burst: flips by 1.5, entry by 3, depth by 10, duck depth by more
    /// than 5. For example, depth 23 against a target of 12 overshoots by 11 and triggers it. Duck
    /// and touchdown goals have no burst.
    /// </summary>
    public void ShowStats(int _index, float _value)
    {
        if (_index == 0)
        {
            stats[_index].text = "FLIPS\n<size=36>" + _value;
        }
        else if (_index == 1)
        {
            stats[_index].text = "DUCK\n<size=36>" + _value;
        }
        else if (_index == 2)
        {
            stats[_index].text = "ENTRY\n<size=36>" + _value + "/10";
        }
        else if (_index == 3)
        {
            stats[_index].text = "DEPTH\n<size=36>" + _value + "m";
        }
        else if (_index == 4)
        {
            stats[_index].text = "TOUCH\nDOWN\n<size=36>" + _value;
        }
        else if (_index == 5)
        {
            stats[_index].text = "DUCK\nDEPTH\n<size=36>" + _value + "m";
        }

        // slotOffset shifts a single goal into the middle slot 1 so its live value lines up with
        // goalsText[1].
        int slotOffset = goals.Length == 1 ? 1 : 0;
        for (int i = 0; i < goals.Length; i++)
        {
            if (goals[i].taskName == "flips" && _index == 0)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;

                    if (abtests_cs.AB_rewardingAnimationScore && (_value - goals[i].taskTargetValue >= 1.5f))
                    {
                        psExceedGoal[i + slotOffset].gameObject.SetActive(true);
                    }
                }

                currentValuesText[i + slotOffset].text = "" + _value;
            }
            else if (goals[i].taskName == "duck" && _index == 1)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;
                }
                currentValuesText[i + slotOffset].text = "" + _value;
            }
            else if (goals[i].taskName == "entry" && _index == 2)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;

                    if (abtests_cs.AB_rewardingAnimationScore && (_value - goals[i].taskTargetValue >= 3f))
                    {
                        psExceedGoal[i + slotOffset].gameObject.SetActive(true);
                    }
                }
                currentValuesText[i + slotOffset].text = "" + _value + "/10";
            }
            else if (goals[i].taskName == "depth" && _index == 3)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;
                    if (abtests_cs.AB_rewardingAnimationScore && (_value - goals[i].taskTargetValue >= 10f))
                    {
                        psExceedGoal[i + slotOffset].gameObject.SetActive(true);
                    }
                }
                currentValuesText[i + slotOffset].text = "" + _value + "m";
            }
            else if (goals[i].taskName == "touchdown" && _index == 4)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;
                }
                currentValuesText[i + slotOffset].text = "" + _value;
            }
            else if (goals[i].taskName == "duckDepth" && _index == 5)
            {
                if (_value >= goals[i].taskTargetValue)
                {
                    stats[_index].color = green;
                    currentValuesText[i + slotOffset].color = green;

                    if (abtests_cs.AB_rewardingAnimationScore && (_value - goals[i].taskTargetValue > 5))
                    {
                        psExceedGoal[i + slotOffset].gameObject.SetActive(true);
                    }

                }
                currentValuesText[i + slotOffset].text = "" + _value + "m";
            }
        }

        // On the first report, all live-value slots are switched on together.
        if (!currentValuesText[0].gameObject.activeSelf)
        {
            foreach (var item in currentValuesText)
            {
                item.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ends the dive once. It marks goals met or missed, moves the stats panel to the top, adds up
    /// the dive score, saves progress and shows the result screen.
    /// </summary>
    public IEnumerator GameOver(int _index)
    {
        jo.Call("showInters");

        if (gameover) yield break;

        foreach (var item in stats)
        {
            item.gameObject.SetActive(true);
        }

        gameover = true;
        bool[] goalsMet = new bool[goals.Length];

        // Goals are checked only when _index is 1. Any other value leaves every goal unmet, which
        // counts as a lost attempt whenever at least one goal exists.
        if (_index == 1)
        {
            for (int k = 0; k < goals.Length; k++)
            {
                if (goals[k].taskName == "flips")
                {
                    if (diver_cs.flipCount >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
                else if (goals[k].taskName == "duck")
                {
                    if (diver_cs.ducksHit >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
                else if (goals[k].taskName == "entry")
                {
                    if (diver_cs.entryScore >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
                else if (goals[k].taskName == "depth")
                {
                    // Diver depth is negative below the surface, so it is negated before
                    // comparing; a depth of -15 meets a 12 m goal.
                    if (-diver_cs.depth >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
                else if (goals[k].taskName == "touchdown")
                {
                    if (diver_cs.touchdown >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
                else if (goals[k].taskName == "duckDepth")
                {
                    // The duck is looked up by the object name "Duck" when this goal is checked.
                    if (-GameObject.Find("Duck").GetComponent<Duck>().depth >= goals[k].taskTargetValue)
                    {
                        goalsMet[k] = true;
                    }
                    else
                    {
                        goalsMet[k] = false;
                    }
                }
            }
        }

        // The marks use the same slots as ShowGoals: a single goal takes the middle slot, two
        // goals take slots 0 and 1, and three goals map one-to-one.
        if (goalsMet.Length == 1)
        {
            if (goalsMet[0])
            {
                goalsText[1].color = green;
                goalCheckMarks[1].SetActive(true);
            }
            else
            {
                goalXMarks[1].SetActive(true);
            }
        }
        else if (goalsMet.Length == 2)
        {
            if (goalsMet[0] && goalsMet[1])
            {
                goalsText[0].color = green;
                goalsText[1].color = green;
                goalCheckMarks[0].SetActive(true);
                goalCheckMarks[1].SetActive(true);
            }
            else if (goalsMet[0] && !goalsMet[1])
            {
                goalsText[0].color = green;
                goalCheckMarks[0].SetActive(true);
                goalXMarks[1].SetActive(true);
            }
            else if (!goalsMet[0] && goalsMet[1])
            {
                goalsText[1].color = green;
                goalXMarks[0].SetActive(true);
                goalCheckMarks[1].SetActive(true);
            }
            else if (!goalsMet[0] && !goalsMet[1])
            {
                goalXMarks[0].SetActive(true);
                goalXMarks[1].SetActive(true);
            }
        }
        else if (goalsMet.Length == 3)
        {
            for (int k = 0; k < goalsMet.Length; k++)
            {
                if (goalsMet[k])
                {
                    goalsText[k].color = green;
                    goalCheckMarks[k].SetActive(true);
                }
                else
                {
                    goalXMarks[k].SetActive(true);
                }
            }
        }

        foreach (var item in starBorders)
        {
            // Each star frame wobbles -20° around its local axis on an endless yoyo, with a random
            // start delay of up to 1 s.
            item.DOLocalRotate(transform.right * -20, 1, RotateMode.LocalAxisAdd).SetDelay(Random.value).SetLoops(-1, LoopType.Yoyo);
        }
        // attempts is decremented before the checks below. A win on the first try leaves attempts
        // at attemptsMax-1, which earns the 50 first-try bonus.
        attempts--;

        // All goals must be met. With no goals at all, allGoalsMet stays true.
        bool allGoalsMet = true;
        foreach (bool item in goalsMet)
        {
            allGoalsMet &= item;
        }

        int firstTryBonus = 0;
        if (allGoalsMet)
        {
            if (abtests_cs.AB_changeDiverColorOnWin)
            {
                diver_cs.body_rd.materials[0].DOColor(Color.green, 2);
            }

            if (abtests_cs.AB_particlesOnFinish)
            {
                psWin.gameObject.SetActive(true);
            }

            if (attempts == attemptsMax - 1)
            {
                firstTryBonus = 50;
                ShowAwards(4);
            }
            foreach (var item in starBorders)
            {
                item.gameObject.SetActive(true);
            }
            if (!showTutorial)
            {
                // On a win the sublevel advances, e.g. 3-2 → 3-3. Sublevel 5 of an odd level above
                // 6 goes to its bonus sublevel (7-5 → 7-6). Every other sublevel 5, and any
                // sublevel 6, moves on to the next level (8-5 → 9-1, 7-6 → 8-1).
                if (subLevel < 5 || (subLevel == 5 && level > 6 && level % 2 != 0))
                {
                    SaveGame.Save<int>("sublevel", (subLevel + 1));
                }
                else
                {
                    SaveGame.Save<int>("level", (level + 1));
                    SaveGame.Save<int>("sublevel", 1);
                }
                SaveGame.Save<int>("attempts", attemptsMax);
                SaveGame.Save<int>("show_ring", -1);
            }
            else
            {
                // A tutorial win saves only this flag. The level and sublevel keys stay as they
                // were, so the next run starts the real level 1-1.
                SaveGame.Save<bool>("tutorial_is_shown", true);
            }
        }
        else if (attempts == 0)
        {
            // Losing the last attempt steps back one sublevel (3-2 → 3-1, 7-6 → 7-5). At sublevel
            // 1 it steps back to the previous level's sublevel 5 (3-1 → 2-5). At 1-1 it stays put,
            // and attempts are refilled in every case.
            if (jo.Call<bool>("hasVideoAds"))
            {
                jo.Call("showVideo");
            }

            if (subLevel > 1)
            {
                SaveGame.Save<int>("sublevel", (subLevel - 1));
            }
            else if (level > 1)
            {
                SaveGame.Save<int>("level", (level - 1));
                SaveGame.Save<int>("sublevel", 5);
            }
            SaveGame.Save<int>("attempts", attemptsMax);
            SaveGame.Save<int>("show_ring", -1);
        }
        else
        {
            // A miss with attempts left saves just the new count, so the next run retries the same
            // sublevel.
            SaveGame.Save<int>("attempts", attempts);
        }

        // The stats panel is re-anchored to the top centre and widened to 500 to serve as the
        // score table.
        statsContainer.DOAnchorMin(new Vector2(0.5f, 1), 0.75f);
        statsContainer.DOAnchorMax(new Vector2(0.5f, 1), 0.75f);
        statsContainer.DOAnchorPosX(0, 0.75f);
        statsContainer.DOSizeDelta(new Vector2(500, statsContainer.sizeDelta.y), 0.75f);

        // Each popup shows the points one stat adds. The multipliers match diveScore below.
        if ((-diver_cs.depth) > 0)
        {
            // Each popup copies its stat label into the same parent and moves it 120 to the right.
            TextMeshProUGUI xp = Instantiate(stats[3], stats[3].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            xp.text = "\n<size=36><color=yellow>+" + ((-diver_cs.depth) * 1f);
        }
        if (diver_cs.flipCount > 0)
        {
            TextMeshProUGUI xp = Instantiate(stats[0], stats[0].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            xp.text = "\n<size=36><color=yellow>+" + ((diver_cs.flipCount) * 10f);
        }
        if (diver_cs.entryScore > 0)
        {
            TextMeshProUGUI xp = Instantiate(stats[2], stats[2].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            xp.text = "\n<size=36><color=yellow>+" + ((diver_cs.entryScore) * 10);
        }
        if (diver_cs.touchdown > 0)
        {
            TextMeshProUGUI xp = Instantiate(stats[4], stats[4].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            // The extra blank line lines up with the two-line "TOUCH DOWN" label; the duck-depth
            // popup below does the same.
            xp.text = "\n\n<size=36><color=yellow>+" + ((diver_cs.touchdown) * 100);
        }

        if (diver_cs.ducksHit > 0)
        {
            TextMeshProUGUI xp = Instantiate(stats[1], stats[1].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            xp.text = "\n<size=36><color=yellow>+" + ((diver_cs.ducksHit) * 10);
        }
        if ((-diver_cs.duck_cs.depth) > 0)
        {
            TextMeshProUGUI xp = Instantiate(stats[5], stats[5].rectTransform.parent);
            xp.rectTransform.DOAnchorPosX(120, 0);
            xp.text = "\n\n<size=36><color=yellow>+" + ((diver_cs.duck_cs.depth) * -10);
        }

        // Worked example: depth -15, 2 flips, entry 7, 1 duck hit, duck depth -3, no touchdown, no
        // ring, no perfect hits gives 15 + 20 + 70 + 10 + 30 = 145. A first-try win adds 50, for
        // 195. Only the bracketed float sum is cast to int, so its fraction is dropped; each
        // perfect duck hit adds 50 on top of its 10.
        int diveScore = (int)(((-diver_cs.depth) * 1f) + ((diver_cs.flipCount) * 10f) + ((diver_cs.entryScore) * 10f) + ((diver_cs.touchdown) * 100f) + ((diver_cs.ducksHit) * 10f) + ((diver_cs.duck_cs.depth) * -10f)
                + (lordOfTheRings ? 200 : 0)) + firstTryBonus + ((diver_cs.ducksHitPerfect) * 50);
        // The on-screen total includes every dive, but the "score" key is saved only on a win, so
        // the next run starts again from the last saved total.
        score += diveScore;

        string lord = lordOfTheRings ? "<color=#00FF00>LORD OF\nTHE RINGS\n\n+200</color>\n\n\n" : "";
        wellDoneText.gameObject.SetActive(true);

        if (allGoalsMet)
        {
            wellDoneText.text = "<color=#00FF00>LEVEL UP!</color>\n\n<size=50%>" + lord + "SCORE\n\n+" + diveScore + "\n\n\nTOTAL\n\n" + score;
            restartButtons[0].SetActive(true);
        }
        else if (attempts == 0)
        {
            wellDoneText.text = "<color=#FF0073>LEVEL DOWN</color>\n\n<size=50%>" + lord + "SCORE\n\n+" + diveScore + "\n\n\nTOTAL\n\n" + score;
            restartButtons[1].SetActive(true);
        }
        else
        {
            wellDoneText.text = "TRY AGAIN\n\n<size=50%>" + lord + "SCORE\n\n+" + diveScore + "\n\n\nTOTAL\n\n" + score;
            restartButtons[2].SetActive(true);
        }

        goUI.DOAnchorPosY(390, 0.75f).SetEase(Ease.OutBounce);
        bottomButtonsOnGO.gameObject.SetActive(true);
        if (allGoalsMet)
        {
            goScoreText.gameObject.SetActive(true);
            goScoreText.text = "+" + diveScore;
            goButtons[0].SetActive(true);
            SaveGame.Save<int>("score", score);

            Leaderboards.purpleDiverHighscores.SubmitScore(score);

            // The level card is requested for the next run only when this win finished a level,
            // using the same rule as the progression above.
            if (subLevel == 5)
            {
                if (level <= 6 || level % 2 == 0)
                {
                    SaveGame.Save<bool>("show_start_screen", true);
                }
            }
            else if (subLevel == 6)
            {
                SaveGame.Save<bool>("show_start_screen", true);
            }
        }
        else if (attempts == 0)
        {
            goLabelText.color = purple;
            goLabelText.text = loc_cs.texts[22];
            goButtons[1].SetActive(true);
        }
        else
        {
            goLabelText.color = purple;
            goLabelText.text = loc_cs.texts[23];
            goButtons[2].SetActive(true);
        }

        VoodooSauce.OnGameFinished(score);

        // On a loss above level 1, the skip-level button appears only when more than 30 s have
        // passed since the app started and a rewarded video is available. Its skip time is 2.5 s,
        // or 10 s with AB_skipDuration.
        if (!allGoalsMet && level > 1)
        {
            if (Time.time > 30f)
            {
                if (VoodooSauce.IsRewardedVideoAvailable())
                {
                    float dur = 2.5f;
                    if (abtests_cs.AB_skipDuration) dur = 10f;
                    skipLevelButton.GetComponent<On_SkipLevel>().skipDuration = dur;
                    skipLevelButton.SetActive(true);
                }
            }
        }

        if (abtests_cs.AB_replayTutorial && level == 1 && subLevel <= 2)
        {
            buttonReplayTutorial.SetActive(true);
        }

        // Waits a frame, then saves test camera and floor changes. Zero values are skipped,
        // matching TestApp's rule that 0 means unset. The floor flag is written only while it is
        // still unsaved.
        yield return null;

        if (isTestApp)
        {
            if (!SaveGame.Load<bool>("ta_floor_is_changed"))
            {
                SaveGame.Save<bool>("ta_floor_is_changed", testApp_cs.floorMatIsChanged);
            }
            if (testApp_cs.xValue != 0f)
            {
                SaveGame.Save<float>("ta_cam_x", testApp_cs.xValue);
            }
            if (testApp_cs.yValue != 0f)
            {
                SaveGame.Save<float>("ta_cam_y", testApp_cs.yValue);
            }
            if (testApp_cs.zValue != 0f)
            {
                SaveGame.Save<float>("ta_cam_z", testApp_cs.zValue);
            }
            if (testApp_cs.fovValue != 0f)
            {
                SaveGame.Save<float>("ta_cam_fov", testApp_cs.fovValue);
            }
        }
    }

    /// <summary>
    /// Sets goals for the current level and sublevel. The kind of goal follows the level modulo 6:
    /// 1 depth, 2 flips, 3 duck, 4 entry, 5 duck depth, 0 a mixed list. Random targets are saved
    /// under "level-sublevel_task_value" on first use, so retries of the same sublevel keep the
    /// same target.
    /// </summary>
    void PopulateJaggedArrays()
    {
        // The bonus sublevel has one fixed goal: depth 8 + level below level 13 (level 7 → 15 m),
        // otherwise one touchdown.
        if (subLevel == 6)
        {
            Tasks task1 = new Tasks();
            if (level < 13)
            {
                task1.taskName = "depth";
                task1.taskTargetValue = 8 + level;
            }
            else
            {
                task1.taskName = "touchdown";
                task1.taskTargetValue = 1;
            }

            goals = new[] { task1 };

            return;
        }

        Tasks[][] tasksArr = null;
        float taskTargetValue = 0;
        if (level % 6 == 1)
        {
            Tasks task1 = new Tasks();
            task1.taskName = "depth";
            if (SaveGame.Exists(level + "-" + subLevel + "_task_value"))
            {
                task1.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
            }
            else
            {
                if (level == 1)
                {
                    // Integer Random.Range excludes its maximum, so level 1, sublevel 2 gives 3 or
                    // 4 m, and sublevel 5 gives 8–12 m.
                    if (subLevel == 1) { taskTargetValue = 2; }
                    else if (subLevel == 2) { taskTargetValue = Random.Range(3, 5); }
                    else if (subLevel == 3) { taskTargetValue = Random.Range(4, 6); }
                    else if (subLevel == 4) { taskTargetValue = Random.Range(5, 9); }
                    else if (subLevel == 5) { taskTargetValue = Random.Range(8, 13); }
                }
                else
                {
                    if (subLevel == 1) { taskTargetValue = Random.Range(2, 4); }
                    else if (subLevel == 2) { taskTargetValue = Random.Range(7, 12); }
                    else if (subLevel == 3) { taskTargetValue = Random.Range(10, 16); }
                    else if (subLevel == 4) { taskTargetValue = Random.Range(12, 21); }
                    else if (subLevel == 5) { taskTargetValue = Random.Range(15, 26); }
                }
                task1.taskTargetValue = taskTargetValue;
                SaveGame.Save<float>(level + "-" + subLevel + "_task_value", taskTargetValue);
            }

            goals = new[] { task1 };
        }
        else if (level % 6 == 2)
        {
            Tasks task1 = new Tasks();
            task1.taskName = "flips";
            if (SaveGame.Exists(level + "-" + subLevel + "_task_value"))
            {
                task1.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
            }
            else
            {
                if (level == 2)
                {
                    if (subLevel == 1) { taskTargetValue = 1f; }
                    else if (subLevel == 2) { taskTargetValue = 2f; }
                    else if (subLevel == 3) { taskTargetValue = 2f; }
                    else if (subLevel == 4) { taskTargetValue = 3f; }
                    else if (subLevel == 5) { taskTargetValue = 4f; }
                }
                else
                {
                    if (subLevel == 1) { taskTargetValue = Random.Range(1, 3); }
                    else if (subLevel == 2) { taskTargetValue = Random.Range(2, 4); }
                    else if (subLevel == 3) { taskTargetValue = Random.Range(2, 4); }
                    else if (subLevel == 4) { taskTargetValue = Random.Range(3, 5); }
                    else if (subLevel == 5) { taskTargetValue = Random.Range(4, 6); }
                }
                // Flip targets are stored halved, so goals come in half-flip steps. Level 2 runs
                // 0.5, 1, 1, 1.5, 2. Level 8, sublevel 5 draws 4 or 5, giving 2 or 2.5 flips.
                task1.taskTargetValue = taskTargetValue * 0.5f;
                SaveGame.Save<float>(level + "-" + subLevel + "_task_value", taskTargetValue * 0.5f);
            }

            goals = new[] { task1 };
        }
        else if (level % 6 == 3)
        {
            Tasks task1 = new Tasks();
            task1.taskName = "duck";
            // Every duck level needs one duck hit; nothing is saved.
            task1.taskTargetValue = 1;

            goals = new[] { task1 };
        }
        else if (level % 6 == 4)
        {
            Tasks task1 = new Tasks();
            task1.taskName = "entry";
            if (SaveGame.Exists(level + "-" + subLevel + "_task_value"))
            {
                task1.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
            }
            else
            {
                if (level == 4) { taskTargetValue = Random.Range(3, 6); }
                else { taskTargetValue = Random.Range(6, 9); }
                task1.taskTargetValue = taskTargetValue;
                SaveGame.Save<float>(level + "-" + subLevel + "_task_value", taskTargetValue);
            }

            goals = new[] { task1 };
        }
        else if (level % 6 == 5)
        {
            Tasks task1 = new Tasks();
            task1.taskName = "duckDepth";
            if (SaveGame.Exists(level + "-" + subLevel + "_task_value"))
            {
                task1.taskTargetValue = SaveGame.Load<float>(level + "-" + subLevel + "_task_value");
            }
            else
            {
                if (level == 5) { taskTargetValue = Random.Range(2, 4); }
                else { taskTargetValue = Random.Range(subLevel, 3 * subLevel); }
                task1.taskTargetValue = taskTargetValue;
                SaveGame.Save<float>(level + "-" + subLevel + "_task_value", taskTargetValue);
            }
            goals = new[] { task1 };
        }
        else if (level % 6 == 0)
        {
            if (level == 6)
            {
                // Level 6 takes its five goal lists from the Inspector on pool4_cs.
                if (subLevel == 1) { goals = pool4_cs.tasks1; }
                else if (subLevel == 2) { goals = pool4_cs.tasks2; }
                else if (subLevel == 3) { goals = pool4_cs.tasks3; }
                else if (subLevel == 4) { goals = pool4_cs.tasks4; }
                else if (subLevel == 5) { goals = pool4_cs.tasks5; }
            }
            else
            {
                #region goals 1
                goals_1 = new[]
                {
                goals_1_1,
                goals_1_2,
                goals_1_3,
                goals_1_4,
                goals_1_5,
                goals_1_6,
                goals_1_7,
                goals_1_8
            };
                #endregion

                #region goals 2
                goals_2 = new[]
                {
                goals_2_1,
                goals_2_2,
                goals_2_3,
                goals_2_4,
                goals_2_5,
                goals_2_6,
                goals_2_7,
                goals_2_8
            };
                #endregion

                #region goals 3
                goals_3 = new[]
                {
                goals_3_1,
                goals_3_2,
                goals_3_3,
                goals_3_4,
                goals_3_5,
                goals_3_6,
                goals_3_7,
                goals_3_8
            };
                #endregion

                #region goals 4
                goals_4 = new[]
                {
                goals_4_1,
                goals_4_2,
                goals_4_3,
                goals_4_4,
                goals_4_5,
                goals_4_6,
                goals_4_7,
                goals_4_8
            };
                #endregion

                #region goals 5
                goals_5 = new[]
                {
                goals_5_1,
                goals_5_2,
                goals_5_3,
                goals_5_4,
                goals_5_5,
                goals_5_6,
                goals_5_7,
                goals_5_8
            };
                #endregion

                if (subLevel == 1) { tasksArr = goals_1; }
                else if (subLevel == 2) { tasksArr = goals_2; }
                else if (subLevel == 3) { tasksArr = goals_3; }
                else if (subLevel == 4) { tasksArr = goals_4; }
                else if (subLevel == 5) { tasksArr = goals_5; }

                // Level 12 picks from candidates 6 and 7 only; level 18 and above picks from all
                // eight. The chosen index is saved under "level-sublevel" and reused on later
                // runs.
                int firstIndex = 0;
                if (level < 13) { firstIndex = 6; }
                int index = UnityEngine.Random.Range(firstIndex, 8);
                if (SaveGame.Exists(level + "-" + subLevel))
                {
                    index = SaveGame.Load<int>(level + "-" + subLevel);
                }
                else
                {
                    SaveGame.Save<int>(level + "-" + subLevel, index);
                }

                goals = tasksArr[index];
            }
        }
    }

    /// <summary>
    /// Grants a level up on the result screen after a rewarded video. It switches the result
    /// buttons to the level-up one and saves the same progression and card flag as a win in
    /// GameOver. It does not change the saved score.
    /// </summary>
    public void LevelUpOnRewardVideoFinished()
    {
        goLabelText.text = loc_cs.texts[21];
        goLabelText.color = green;
        goButtons[0].SetActive(true);
        goButtons[1].SetActive(false);
        goButtons[2].SetActive(false);

        if (subLevel == 5)
        {
            if (level <= 6 || level % 2 == 0)
            {
                SaveGame.Save<bool>("show_start_screen", true);
            }
        }
        else if (subLevel == 6)
        {
            SaveGame.Save<bool>("show_start_screen", true);
        }

        // The level card destroys this effect 5 s after it plays.
        if (psNewLevel != null) psNewLevel.Play();
        if (soundIsOn) levelUp.Play();

        // Same progression rule as a win in GameOver. Here the level key is also written when it
        // doesn't change.
        if (subLevel < 5 || (subLevel == 5 && level > 6 && level % 2 != 0))
        {
            SaveGame.Save<int>("level", level);
            SaveGame.Save<int>("sublevel", (subLevel + 1));
        }
        else
        {
            SaveGame.Save<int>("level", (level + 1));
            SaveGame.Save<int>("sublevel", 1);
        }
        SaveGame.Save<int>("attempts", attemptsMax);
        SaveGame.Save<int>("show_ring", -1);
    }

    /// <summary>
    /// Logs the name of every GameObject found, with a fixed suffix, at error level. obj keeps the
    /// array from the last call.
    /// </summary>
    public void Test()
    {
        obj = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (var item in obj)
        {
            Debug.LogError(item.name + "@@@@");
        }
    }

    GameObject[] obj;

    AndroidJavaClass jc;
    AndroidJavaObject jo;

    /// <summary>
    /// Run when the level card's bounce finishes: the play button grows from zero with a bounce.
    /// </summary>
    void ShowPlayButton()
    {
        playButton.localScale = Vector3.zero;
        playButton.gameObject.SetActive(true);
        playButton.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// Run when the two-second tap bar empties. It switches off tapping and the prompt but leaves
    /// tapDeeperIsPlaying set.
    /// </summary>
    void StopTapToDiveDeeper()
    {
        diver_cs.canTapToDiveDeeper = false;
        tapDeeper.SetActive(false);
    }
}
