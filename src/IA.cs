/*
 * Runs a single play session. Awake freezes time and reads saved progress. Start arms the
 * countdown, a once-per-second score tick and the first enemy group. Update releases time after
 * the countdown, then holds it at zero while paused or while a tutorial is open. armarGrupo picks
 * each enemy group by weighted chance, spawns it from PoolBoss at the current pig speed, then
 * raises that speed and re-weights the chances; checkCantidades starts the next group once the
 * tracked pools are empty. Setting youLoose to true ends the run: it banks score and coins, shows
 * the game-over screen and plays an ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class IA : MonoBehaviour
{
    #region Public Attributes

    [Header ("Cameras")]
    public Camera screenshotCamera;

    [Header ("Sounds")]
    public AudioClip bgMusic;

    [Header ("Transforms")]
    public Transform pPinkPig;
    public Transform pYellowPig;
    public Transform pRedPig;
    public Transform pHelmetBox;
    public Transform pBurpBox;

    [Header ("GameObjects")]
    public GameObject goButcherBoss;
    public GameObject goAlienBonus;
    public GameObject goBubbleCoin;

    [Header ("Warnings")]
    public GameObject sprtYellowWarning;
    public GameObject sprtRedWarning;

    [Header ("Conveyor")]
    public SkeletonAnimation conveyorFront;
    public SkeletonAnimation conveyorBack;
    public SurfaceEffector2D effectorConveyor;

    #endregion
    #region Private Attributes

    /// <summary>
    /// Position of the most recently spawned pink pig; the next spawns in a group are placed at
    /// offsets from its x.
    /// </summary>
    private Vector2 posicionUltimoChancho;

    private PinkPig scriptPinkPig;

    private YellowPig scriptYellowPig;

    private RedPig scriptRedPig;

    private static IA _instance;

    private int currentScore;

    /// <summary>
    /// Current enemy speed; spawned pigs and boxes receive its negative so they move left. It
    /// starts at 5, rises after every group and is capped at 12.5 in setVelocidadNivel.
    /// </summary>
    private float velocidadChancho = 5f;

    private int finishedTutorials;

    private int highScore;

    /// <summary>
    /// Counts down from 4. Update decrements it once per real second and unfreezes time when it
    /// reaches 0.
    /// </summary>
    public int timeCountDown = 4;

    /// <summary>
    /// Coins earned during this run; they are added to the saved wallet only when youLoose is set
    /// to true.
    /// </summary>
    public int coinsWinned;

    /// <summary>
    /// Holds the real speed while a yellow-pig group is spawned at a lowered speed of 7. armarGrupo
    /// grows the speed from this value while it is above the current one.
    /// </summary>
    private float velocidadTemp;

    private float lastUpdateVelocidad;

    /// <summary>
    /// Real time of the last countdown tick, compared against realtimeSinceStartup.
    /// </summary>
    public float lastCountDown;

    /// <summary>
    /// Weights for the five group types in armarGrupo, in switch order. The starting weights make
    /// the first group always type 0; modificarProbabilidades replaces them as speed rises.
    /// </summary>
    private float[] probs = new float[]{100,0,0,0,0};

    /// <summary>
    /// Gap between pigs in a group: 12 plus a tenth of the speed, or -4 for a red-pig group.
    /// </summary>
    private float distanciaBase;

    private AdScript adScript;

    private bool _youLoose;

    private bool _pause;

    public bool countDown;

    private bool showJumpTutorial;

    private bool isDoubleJumpTutorial;

    private bool isBoxTutorial;

    private bool isBurpTutorial;

    private bool isShowingTutorial;

    private bool isButcherTutorial;

    /// <summary>
    /// While true, groups keep spawning. SumarPuntos clears it when the butcher boss appears, which
    /// makes armarGrupo return without spawning.
    /// </summary>
    private bool _sendBoss = true;

    private Texture2D textureScreenshot;

    /// <summary>
    /// While true, checkCantidades starts no new groups.
    /// </summary>
    private bool _butcherBoss = false;

    #endregion
    #region Public Properties

    /// <summary>
    /// Finds the IA in the scene on first access and caches it; FindObjectOfType yields null if
    /// there is none.
    /// </summary>
    public static IA instance {
        
        get {
            
            if(_instance == null) {
                
                _instance = FindObjectOfType<IA>();
            }
            
            return _instance;
        }
    }

    public bool butcherBoss {

        set {

            _butcherBoss = value;
        }

        get {

            return _butcherBoss;
        }
    }

    public bool sendBoss {

        set {

            _sendBoss = value;
        }

        get {

            return _sendBoss;
        }
    }
    
    public bool pause {
        
        set {

            _pause = value;
        }
        
        get {
            
            return _pause;
        }
    }
    
    /// <summary>
    /// Setting true ends the run: it sends the gameOver analytics event, publishes the score, hides
    /// the timer, banks coinsWinned into the wallet, picks the game-over panel and shows an ad.
    /// Setting false only stores the flag.
    /// </summary>
    public bool youLoose {
        
        set {

            _youLoose = value;

            if (_youLoose) {

                InGameGUI.instance.LoadThumb ();

                int score = GetScore ();

                Analytics.CustomEvent ("gameOver", new Dictionary<string, object>
                { 
                    { "score", score } 
                });

                FacebookWrapper.instance.PublishScore (score);

                InGameGUI.instance.ShowPlayingTime (false);

                ManagerPrefs.instance.AddCoins (coinsWinned);

                // A new record is saved and passed with an empty score text and the new best.
                // Otherwise both the score and the old best are passed, with different flags; for
                // example a best of 120 and a score of 90 shows 90 and 120.
                if (score > highScore) {
                    
                    highScore = score;

                    ManagerPrefs.instance.SaveHighscore (score);

                    InGameGUI.instance.ShowGameOver (
                        false, 
                        string.Empty, 
                        true, 
                        highScore.ToString (), 
                        true, 
                        coinsWinned
                    );
                } else {

                    InGameGUI.instance.ShowGameOver (
                        true, 
                        score.ToString (), 
                        true, 
                        highScore.ToString (),
                        false,
                        coinsWinned
                    );
                }

                // Clears the alien bonus so it lasts one run; Start activates goAlienBonus only
                // when this value is 1.
                ManagerPrefs.instance.startAlien = 0;

                adScript.Show ();
            }
        }
        
        get {
            
            return _youLoose;
        }
    }
    #endregion
    #region Private Methods

    private void Awake ()
    {
        
        // Time starts frozen so nothing moves during the countdown; Update restores it.
        Time.timeScale = 0;

        ManagerPrefs.instance.LoadPrefs ();

        highScore = ManagerPrefs.instance.highScore;

        finishedTutorials = ManagerPrefs.instance.finishTutorial;

        adScript = FindObjectOfType<AdScript> ();
    }

    private void Start ()
    {

        if (ManagerPrefs.instance.startAlien == 1) {

            goAlienBonus.SetActive (true);
        }

        InGameGUI.instance.ShowPlayingTime (true);

        countDown = true;

        // With 0 here, the first countdown tick fires on the first frame that is at least one real
        // second after startup.
        lastCountDown = 0;

        _youLoose = false;

        currentScore = 0;

        // InvokeRepeating runs on scaled time, so no points accrue while timeScale is 0 during the
        // countdown, a pause or a tutorial.
        InvokeRepeating ("SumarPuntos", 1, 1);

        // With the starting weights this first group is always type 0.
        armarGrupo ();

        FacebookWrapper.instance.GetMyHighScore ();

        // Hours 1 through 5 qualify, so starting a run between 01:00 and 05:59 local time grants
        // Insomnia, once per device because of the saved flag.
        int hs = System.DateTime.Now.Hour;

        if (hs > 0 && hs < 6 && PlayerPrefs.GetInt ("Insomnia") != 1 && FacebookWrapper.instance.isLoggedIn) {

            Invoke ("GiveInsomniaAchievement", 1.5f);
        }
    }

    void GiveInsomniaAchievement() {

        PlayerPrefs.SetInt ("Insomnia", 1);

        PlayerPrefs.Save ();

        FacebookWrapper.instance.GiveAchievement (FacebookWrapper.achievementName.Insomnia);
    }

    /// <summary>
    /// Uses realtimeSinceStartup because scaled time is stopped during the countdown. The ticks
    /// display 3, 2 and 1, then 0 starts time and music and hides the counter.
    /// </summary>
    private void Update ()
    {
        if (countDown) {
            
            if (Time.realtimeSinceStartup - lastCountDown >= 1) {
                
                lastCountDown = Time.realtimeSinceStartup;
                
                timeCountDown--;
                
                InGameGUI.instance.CountDown (timeCountDown.ToString ());

                if (timeCountDown == 0) {

                    Time.timeScale = 1;

                    countDown = false;

                    AudioManager.instance.PlayMusic (bgMusic);

                    InGameGUI.instance.DisableCountDown ();
                } else {

                    Time.timeScale = 0;
                }
            }
        } else {

            // After the countdown, timeScale is set again on every frame. Setting pause or opening
            // a tutorial freezes the game on the next frame, and clearing both resumes it.
            if (pause || isShowingTutorial || countDown) {

                Time.timeScale = 0;
            } else if(!pause && !isShowingTutorial && !countDown) {

                Time.timeScale = 1;
            }
        }
    }

    //increment points over time.
    private void SumarPuntos()
    {
        // Counting stops once the run is lost.
        if (!youLoose) {

            currentScore++;

            // The boss can appear at scores 55, 140, 230 or 300, only while sendBoss is true.
            // Clearing sendBoss here also stops armarGrupo from spawning groups.
            if (currentScore == 55 || currentScore == 140 || currentScore == 230 || currentScore == 300) {

                if (sendBoss) {

                    goButcherBoss.SetActive(true);

                    NeedButcherTutorial ();

                    goButcherBoss.GetComponent<Butcher>().Begin();

                    sendBoss = false;
                }
            }

            InGameGUI.instance.UpdatePlayingTime (GetScore ().ToString ("000"));

            // One coin per ten points: scores 10, 20 and 30 each add a coin.
            if (GetScore () % 10 == 0) {

                coinsWinned++;
            }

            InGameGUI.instance.UpdateInGameCoins (coinsWinned);

            if (currentScore == 100) {

                goBubbleCoin.SetActive (true);
            }

            // ANewButcher is granted on the first point and Survivor at 100. Each is granted once
            // per device through its PlayerPrefs flag, and only when logged in.
            if (currentScore == 1 && PlayerPrefs.GetInt ("ANewButcher") != 1 && FacebookWrapper.instance.isLoggedIn) {

                PlayerPrefs.SetInt ("ANewButcher", 1);

                PlayerPrefs.Save ();

                FacebookWrapper.instance.GiveAchievement (FacebookWrapper.achievementName.ANewButcher);
            }

            if (currentScore == 100 && PlayerPrefs.GetInt ("Survivor") != 1 && FacebookWrapper.instance.isLoggedIn) {

                FacebookWrapper.instance.GiveAchievement (FacebookWrapper.achievementName.Survivor);

                PlayerPrefs.SetInt ("Survivor", 1);

                PlayerPrefs.Save ();
            }
        }
    }

    /// <summary>
    /// Coins picked up during play count toward this run and reach the wallet at game over.
    /// </summary>
    public void AddCoins(int amount) {

        coinsWinned += amount;

        InGameGUI.instance.UpdateInGameCoins (coinsWinned);
    }

    public int GetScore()
    {
        return currentScore;
    }

    /// <summary>
    /// Weighted pick: sums the weights, draws a point in [0, total) and walks the array,
    /// subtracting each weight until the point falls inside one. With {45,20,10,25,0}, total 100
    /// and a draw of 60: 60 ≥ 45 leaves 15, and 15 &lt; 20 returns 1. If the point passes every
    /// weight, the last index is returned.
    /// </summary>
    public int Choose(float[] probs) {
        
        int total = 0;
        foreach(int elem in probs) {
            
            total += elem;
        }
        
        float randomPoint = Random.value * total;
        
        for (int i = 0; i < probs.Length; i++) {
            
            if (randomPoint < probs[i]) {
                
                return i;
            }
            else {
                
                randomPoint -= probs[i];
            }
        }
        
        return probs.Length - 1;
    }

    /// <summary>
    /// Spawns one group, then raises the speed; it does nothing while sendBoss is false. Every
    /// group starts with two pink pigs, and one extra enemy is placed after the last pig.
    /// </summary>
    public void armarGrupo() 
    {

        if (!sendBoss) {

            return;
        }

        int indice = Choose(probs);
        // Cases follow probs order: 0 adds a pink pig, 1 a yellow pig with a warning, 2 a red pig
        // with a warning, 3 a helmet box and 4 a burp box.
        switch (indice) {
            
        case 0:
            // At speed 5 the gap is 12.5: the pigs spawn at x 19 and 31.5, and the extra pink pig
            // at 44.
            distanciaBase = 12 + (0.1f * velocidadChancho);
            SendPigs();
            SendSinglePig();
            break;
        case 1:
            distanciaBase = 12 + (0.1f * velocidadChancho);
            ShowYellowWarning(true);
            // Above speed 8 this group is spawned at speed 7. The real speed is kept in
            // velocidadTemp so the next increase starts from it.
            if (velocidadChancho > 8f)
            {
                velocidadTemp = velocidadChancho;
                velocidadChancho = 7f;
            }
            SendPigs();
            SendJumpingPig();
            break;
        case 2:
            // The negative gap puts the second pig at x 15, behind the first, so the red pig
            // starts at 30.
            distanciaBase = -4f;
            ShowRedWarning(true);
            SendPigs();
            SendCrazyPig();
            break;
        case 3:
            distanciaBase = 12 + (0.1f*velocidadChancho);
            SendPigs();
            SendMelee();
            break;
        case 4:
            distanciaBase = 12 + (0.1f*velocidadChancho);
            SendPigs();
            SendRange();
            break;
        }

        // Speed grows by 0.5 below 10 and by 0.1 from 10 on. For example, after a slowed group
        // with 9 saved, speed becomes 9.5 rather than 7.5. velocidadTemp keeps its value, so once
        // speed passes it this reads velocidadChancho instead.
        if (velocidadTemp > velocidadChancho)
        {
            if (velocidadTemp >= 10f)
            {
                setVelocidadNivel(velocidadTemp, 0.1f);
            }
            else
            {
                setVelocidadNivel(velocidadTemp, 0.5f);
            }
        }
        else
        {
            if (velocidadChancho >= 10f)
            {
                setVelocidadNivel(velocidadChancho, 0.1f);
            }
            else
            {
                setVelocidadNivel(velocidadChancho, 0.5f);
            }
        }


        // While the alien bonus is active, the alien gun targets every group except the red-pig
        // one.
        if (indice != 2 && ManagerPrefs.instance.startAlien == 1) {

            AlienGun.instance.GetEnemy ();
        }
    }

    /// <summary>
    /// Starts the next group only when PoolBoss has no live pink-pig, yellow-pig, helmet-box or
    /// burp-box clones, and never while butcherBoss is set.
    /// </summary>
    public void checkCantidades() 
    {
        if (!butcherBoss)
        {
            if (PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 
                && PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0
                && PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0
                && PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0)
            {
                armarGrupo();
            }
        }
    }

    /// <summary>
    /// The red pig spawns 15 units past the last pink pig and moves 2.4 times as fast. Each spawn
    /// enables its circle collider and makes its box collider a solid, non-trigger collider.
    /// </summary>
    public void SendCrazyPig()
    {
        Transform crazyPig = PoolBoss.SpawnInPool(
                            pRedPig, 
                            new Vector3(posicionUltimoChancho.x + 15f, -4.5f, 0f), 
                            Quaternion.identity);

        GameObject crazyPigTemp = crazyPig.gameObject;

        scriptRedPig = crazyPigTemp.GetComponent<RedPig>();

        crazyPigTemp.GetComponent<CircleCollider2D>().enabled = true;

        crazyPigTemp.GetComponent<BoxCollider2D>().isTrigger = false;

        scriptRedPig.speed = velocidadChancho * -2.4f;

    }

    /// <summary>
    /// The helmet box spawns 10 units past the last pig, at y -3.49 instead of the pigs' -4.5, and
    /// moves at the pig speed.
    /// </summary>
    public void SendMelee() 
    {
        Transform myMeleeBox = PoolBoss.SpawnInPool(
                                pHelmetBox, 
                                new Vector3(posicionUltimoChancho.x + 10f, -3.49f, 0f), 
                                Quaternion.identity);

        MeleeBox scriptBox = myMeleeBox.GetComponent<MeleeBox>();

        scriptBox.SetBoxSprite();

        scriptBox.setVelocidad(-velocidadChancho);
    }

    public void SendRange() 
    {
        Transform myRangeBox = PoolBoss.SpawnInPool(
                                pBurpBox, 
                                new Vector3(posicionUltimoChancho.x + 10f, -3.49f, 0f), 
                                Quaternion.identity);

        RangeBox scriptBox = myRangeBox.GetComponent<RangeBox>();

        scriptBox.setVelocidad(-velocidadChancho);
        scriptBox.SetBoxSprite();
    }

    /// <summary>
    /// Places the pigs at x 19 and 19 + distanciaBase; posicionUltimoChancho ends on the second,
    /// which later spawns offset from.
    /// </summary>
    public void SendPigs()
    {
        for (int cantidad = 0; cantidad < 2; cantidad++)
        {
            Transform tp = PoolBoss.SpawnInPool(pPinkPig, new Vector3(19 + cantidad * distanciaBase, -4.5f, 0f), Quaternion.identity);

            GameObject chancho = tp.gameObject;

            scriptPinkPig = chancho.GetComponent<PinkPig>();

            scriptPinkPig.speed = -velocidadChancho;

            posicionUltimoChancho = chancho.transform.position;
        }
    }

    public void SendSinglePig()
    {
        Transform tp = PoolBoss.SpawnInPool(pPinkPig, new Vector3(posicionUltimoChancho.x + this.distanciaBase, -4.5f, 0f), Quaternion.identity);

        GameObject Chancho = tp.gameObject;

        scriptPinkPig = Chancho.GetComponent<PinkPig>();

        scriptPinkPig.speed = -velocidadChancho;

        posicionUltimoChancho = Chancho.transform.position;
    }

    /// <summary>
    /// Places a helmet box 10 units past the last pig, then a pink pig distanciaBase past that box;
    /// the pig becomes the new reference position.
    /// </summary>
    public void SendMeleeAndPig()
    {
        //cajita
        Transform tp = PoolBoss.SpawnInPool(pHelmetBox, new Vector3(posicionUltimoChancho.x + 10, -3.49f, 0f), Quaternion.identity);

        MeleeBox scriptBox = tp.GetComponent<MeleeBox>();

        scriptBox.SetBoxSprite();

        scriptBox.setVelocidad(-velocidadChancho);

        //chancho
        Transform tp1 = PoolBoss.SpawnInPool(pPinkPig, new Vector3(tp.transform.position.x + distanciaBase, -4.5f, 0f), Quaternion.identity);

        GameObject Chancho = tp1.gameObject;

        scriptPinkPig = Chancho.GetComponent<PinkPig>();

        scriptPinkPig.speed = -velocidadChancho;

        posicionUltimoChancho = Chancho.transform.position;
    }

    /// <summary>
    /// Spawns distanciaBase past the last pig at 1.41 times the speed; posicionUltimoChancho is
    /// left unchanged.
    /// </summary>
    public void SendJumpingPig()
    {

        Transform tp = PoolBoss.SpawnInPool(pYellowPig, new Vector3(posicionUltimoChancho.x + distanciaBase, -4.5f, 0f), Quaternion.identity);

        GameObject Chancho = tp.gameObject;

        scriptYellowPig = Chancho.GetComponent<YellowPig>();

        scriptYellowPig.speed = velocidadChancho * -1.41f;

    }

    /// <summary>
    /// Speed becomes velocidad plus incremento, and the probabilities are re-weighted before the
    /// 12.5 cap is applied. The conveyor animation is scaled so that speed 5 gives 0.49: 5.5 gives
    /// 0.539 and the cap gives 1.225.
    /// </summary>
    private void setVelocidadNivel(float velocidad, float incremento)
    {
        velocidadChancho = velocidad + incremento;

        modificarProbabilidades();

        if (velocidadChancho > 12.5f)
        {
            velocidadChancho = 12.5f;
        }

        conveyorFront.timeScale = velocidadChancho * 0.49f / 5f;
    }

    /// <summary>
    /// Weight tiers: above 3 and below 6 mostly pink groups with no burp box; above 6 and below 8
    /// all types even; above 8 red pigs favoured. A speed of exactly 6 or 8 matches no tier and
    /// keeps the previous weights, so the step from 5.5 to 6.0 stays in tier one until 6.5.
    /// </summary>
    private void modificarProbabilidades() 
    {
        if (velocidadChancho > 3f && velocidadChancho < 6f)
        {
            probs = new float[] { 45f, 20f, 10f, 25f, 0f };    
        } 

        if (velocidadChancho > 6f && velocidadChancho < 8f)
        {
            probs = new float[] { 20f, 20f, 20f, 20f, 20f };
        }

        if (velocidadChancho > 8f)
        {
            probs = new float[] { 20f, 20f, 30f, 15f, 15f };
        }

        
    }
    /***********************
    * FACEBOOK
    */

    private void LoginCallback(FBResult result) {

        // The score is published only if the login succeeded.
        if (FB.IsLoggedIn) {
            publishFBScore();            
        }
    }    

    /// <summary>
    /// Posts the run score to the player's feed, placed between localized caption texts, with an
    /// image and store links.
    /// </summary>
    public void publishFBScore() {
        
        FacebookWrapper.instance.PostFeed(Localization.Get("FacebookLinkCaption") + " " + GetScore().ToString() + " " + Localization.Get("FacebookLinkSec"),
            "http://www.vellevio.example/bondiola/bondiolaLogo.png",
            Localization.Get("FacebookLinkName"),
            Localization.Get("FacebookLinkDesc"),
            "https://play.google.com/store/apps/details?id=com.vellevio.bondiola",
            "https://play.google.com/store/apps/details?id=com.vellevio.bondiola",
            Localization.Get("FacebookDownload"));
    }

    /// <summary>
    /// Same post as publishFBScore with pause texts, no score and no first link.
    /// </summary>
    public void publishFBPause() {

        FacebookWrapper.instance.PostFeed(Localization.Get("FacebookPauseCaption"),
            "http://www.vellevio.example/bondiola/bondiolaLogo.png",
            Localization.Get("FacebookPauseName"),
            Localization.Get("FacebookPauseDesc"),
            string.Empty,
            "https://play.google.com/store/apps/details?id=com.vellevio.bondiola",
            Localization.Get("FacebookDownload"));
    }


    /// <summary>
    /// All tutorial toggles work the same way. The first call opens the panel, sets
    /// isShowingTutorial (which freezes time through Update) and records the tutorial as seen; the
    /// next call closes it and lets time resume.
    /// </summary>
    public void ToggleJumpTutorial ()
    {

        if (showJumpTutorial) {

            showJumpTutorial = false;

            isShowingTutorial = false;

            InGameGUI.instance.ShowJumpTutorial (false);

        } else {

            showJumpTutorial = true;

            isShowingTutorial = true;

            InGameGUI.instance.ShowJumpTutorial (true);

            ManagerPrefs.instance.ShowedJumpTutorial ();
        }
    }

    public void ToggleDoubleJumpTutorial()
    {

        if (isDoubleJumpTutorial) {

            isShowingTutorial = false;

            isDoubleJumpTutorial = false;

            InGameGUI.instance.ShowDoubleJumpTutorial (false);

        } else {

            // The double-jump panel opens only if it is not yet recorded as seen.
            if (ManagerPrefs.instance.doubleJumpTutorial == 0) {

                isDoubleJumpTutorial = true;

                isShowingTutorial = true;

                InGameGUI.instance.ShowDoubleJumpTutorial (true);

                ManagerPrefs.instance.ShowedDoubleJumpTutorial ();
            }
        }
    }

    public void ToggleRangeTutorial() 
    {
        if (isBurpTutorial) {

            isBurpTutorial = false;

            isShowingTutorial = false;

            InGameGUI.instance.ShowRangeTutorial (false);

        } else {

            isBurpTutorial = true;

            isShowingTutorial = true;

            InGameGUI.instance.ShowRangeTutorial (true);

            ManagerPrefs.instance.ShowedBurpBoxTutorial ();
        }
    }

    public void ToggleMeleeTutorial() {

        if (isBoxTutorial) {

            isBoxTutorial = false;

            isShowingTutorial = false;

            InGameGUI.instance.ShowMeleeTutorial (false);

        } else {

            isBoxTutorial = true;

            isShowingTutorial = true;

            InGameGUI.instance.ShowMeleeTutorial (true);

            ManagerPrefs.instance.ShowedBoxTutorial ();
        }
    }

    public void ToggleButcherTutorial() {

        if (isButcherTutorial) {

            isButcherTutorial = false;

            isShowingTutorial = false;

            InGameGUI.instance.ShowButcherTutorial (false);

        } else {

            isButcherTutorial = true;

            isShowingTutorial = true;

            InGameGUI.instance.ShowButcherTutorial (true);

            ManagerPrefs.instance.ShowedButcherTutorial ();
        }
    }

    /// <summary>
    /// Play is blocked during a pause, the countdown and after a loss; an open tutorial is not
    /// checked here.
    /// </summary>
    public bool CanPlay() {

        if (pause || countDown || youLoose) {

            return false;
        } else {

            return true;
        }
    }

    /// <summary>
    /// Tutorials are offered until all are finished, as read at Awake. Only one opens at a time,
    /// never while the hero is dead, after 0.5 s of scaled time. Jump comes first, and double jump
    /// once jump has been seen.
    /// </summary>
    public void NeedJumpTutorial() {

        if (finishedTutorials == 0) {

            if (ManagerPrefs.instance.jumpTutorial == 0) {

                if (!isShowingTutorial && !Hero.instance.heroStatus.isDead) {

                    Invoke ("ToggleJumpTutorial", 0.5f);
                }
            } else if (ManagerPrefs.instance.jumpTutorial == 1 && ManagerPrefs.instance.doubleJumpTutorial == 0) {

                if (!isShowingTutorial && !Hero.instance.heroStatus.isDead) {

                    Invoke ("ToggleDoubleJumpTutorial", 0.5f);
                }
            }
        }
    }

    public void NeedMeleeTutorial() {
        
        if (finishedTutorials == 0) {

            if (ManagerPrefs.instance.boxTutorial == 0) {

                if (!isShowingTutorial && !Hero.instance.heroStatus.isDead) {

                    Invoke ("ToggleMeleeTutorial", 0.5f);
                }
            }
        }
    }

    public void NeedRangeTutorial() {

        if (finishedTutorials == 0) {

            if (ManagerPrefs.instance.burpTutorial == 0) {

                if (!isShowingTutorial && !Hero.instance.heroStatus.isDead) {

                    Invoke ("ToggleRangeTutorial", 0.5f);
                }
            }
        }
    }

    public void NeedButcherTutorial() {

        if (finishedTutorials == 0) {

            if (ManagerPrefs.instance.ButcherTutorial == 0) {

                if (!isShowingTutorial && !Hero.instance.heroStatus.isDead) {

                    Invoke ("ToggleButcherTutorial", 0.5f);
                }
            }
        }
    }

    public float GetCurrentSpeed() {

        return velocidadChancho;
    }

    /// <summary>
    /// Set when a capture starts, so later TakeScreenshot calls on this instance capture nothing.
    /// </summary>
    public bool screenShot = false;

    public bool mustTakeScreenshot = false;

    public RenderTexture screenshotTexture;

    /// <summary>
    /// per is a percent chance: per 30 gives a threshold of 0.7, so a random value above it, about
    /// 30% of the time, captures.
    /// </summary>
    public void TakeScreenshot (float per) {
        StartCoroutine (TakeScreenshotNow (per));
    }

    public IEnumerator TakeScreenshotNow (float per) {

        per = 100f - per;
        per /= 100f;

        if (!screenShot && UnityEngine.Random.value > per) {
            
            screenShot = true;

            // Waits until the frame has finished rendering before capturing.
            yield return new WaitForEndOfFrame ();

            // Renders every camera into a 300 × 200 render texture, reads it back into a
            // Texture2D, then encodes it as PNG and writes it to a fixed file under
            // persistentDataPath.
            screenshotTexture.width = 300;
            screenshotTexture.height = 200;
            screenshotTexture.depth = 24;

            Texture2D screenShot2D = new Texture2D (screenshotTexture.width, screenshotTexture.height, TextureFormat.RGB24, false);

            foreach (Camera cam in Camera.allCameras)
            {
                cam.targetTexture = screenshotTexture;
                cam.Render ();
                cam.targetTexture = null;
            }

            RenderTexture.active = screenshotTexture;
            screenShot2D.ReadPixels (new Rect (0, 0, screenshotTexture.width, screenshotTexture.height), 0, 0);
            Camera.main.targetTexture = null;
            RenderTexture.active = null;

            Destroy (screenshotTexture);

            // PNG encoding and the file write happen one frame later.
            yield return 0;

            byte[] bytes = screenShot2D.EncodeToPNG();
            Destroy (screenShot2D);

            System.IO.File.WriteAllBytes (Application.persistentDataPath + "/bondiolaScreenshot.png", bytes);
        }
    }

    /// <summary>
    /// Warning sprites are switched on by armarGrupo before yellow-pig and red-pig groups.
    /// </summary>
    public void ShowRedWarning(bool show)
    {
        sprtRedWarning.SetActive(show);
    }

    public void ShowYellowWarning(bool show)
    {
        sprtYellowWarning.SetActive(show);
    }
    
    #endregion
}
