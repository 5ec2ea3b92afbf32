/*
 * Holds saved player progress in a singleton that survives scene loads. LoadPrefs reads tutorial
 * flags, high score and play count from PlayerPrefs into fields, while the coin wallet and last
 * gift time go through ObscuredPrefs. The Showed* methods set a tutorial flag in memory, write it
 * and save, then check whether all five are done. Coin changes go through myCoins, whose setter
 * writes and saves on every change, so BuySkin and AddCoins persist immediately.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class ManagerPrefs : MonoBehaviour
{
    #region Private Attributes
    
    private static ManagerPrefs _instance;
    
    private int _playedTimes;

    private int _jumpTutorial;

    private int _doubleJumpTutorial;

    private int _boxTutorial;

    private int _burpTutorial;

    private int _butcherTutorial;

    private int _finishTutorial;

    private int _highScore;
    
    /// <summary>
    /// Kept in memory only; no method here reads or writes it to prefs, so it lasts as long as this
    /// object.
    /// </summary>
    private int _startAlien;

    private bool _everyPlaySupported;

    /// <summary>
    /// Cached after the first read from ObscuredPrefs; null means it has not been read yet.
    /// </summary>
    private string _lastGiftTime;

    /// <summary>
    /// Stays 0 until LoadWallet runs.
    /// </summary>
    private int _myCoins;

    #region Public Attributes

    public string lastGiftTime {
        get {
            
            if(_lastGiftTime == null) {

                _lastGiftTime = ObscuredPrefs.GetString ("lastGiftTime");
            }
            
            return _lastGiftTime;
        }
        set {
            
            _lastGiftTime = value;

            ObscuredPrefs.SetString ("lastGiftTime", value);

            ObscuredPrefs.Save ();
        }
    }
    
    /// <summary>
    /// Finds the scene instance on first access and marks it to survive scene loads; if Awake
    /// already ran, _instance is set and no search happens.
    /// </summary>
    public static ManagerPrefs instance {
        
        get {
            
            if(_instance == null) {
                
                _instance = FindObjectOfType<ManagerPrefs>();
                
                DontDestroyOnLoad(_instance.gameObject);
                
            }
            
            return _instance;
        }
    }
    
    public bool everyPlaySupported  {
        
        get {
            
            return _everyPlaySupported;
        }
        
        set {
            
            _everyPlaySupported = value;
        }
    }
    
    public int playedTimes {
        
        get {
            
            return _playedTimes;
        }
        
        set {
            
            _playedTimes = value;
        }
    }

    public int jumpTutorial {

        get {
            
            return _jumpTutorial;
        }
        
        set {
            
            _jumpTutorial = value;
        }
    }

    public int doubleJumpTutorial {

        get {
            
            return _doubleJumpTutorial;
        }
        
        set {
            
            _doubleJumpTutorial = value;
        }
    }

    public int boxTutorial {

        get {
            
            return _boxTutorial;
        }
        
        set {
            
            _boxTutorial = value;
        }
    }

    public int burpTutorial {

        get {
            
            return _burpTutorial;
        }
        
        set {
            
            _burpTutorial = value;
        }
    }

    public int finishTutorial {

        get {
            
            return _finishTutorial;
        }
        
        set {
            
            _finishTutorial = value;
        }
    }

    public int highScore {
        
        get {
            
            return _highScore;
        }
        
        set {
            
            _highScore = value;
        }
    }
    
    public int startAlien {
        
        get {
            
            return _startAlien;
        }
        
        set {
            
            _startAlien = value;
        }
    }
    #endregion
    #endregion

    #region Public Methods

    /// <summary>
    /// Missing PlayerPrefs keys read as 0. The wallet, startAlien, everyPlaySupported and
    /// lastGiftTime are not loaded here.
    /// </summary>
    public void LoadPrefs ()
    {
        playedTimes = PlayerPrefs.GetInt ("playedTimes");

        jumpTutorial = PlayerPrefs.GetInt ("jumpTutorial");

        doubleJumpTutorial = PlayerPrefs.GetInt ("doubleJumpTutorial");

        boxTutorial = PlayerPrefs.GetInt ("boxTutorial");

        burpTutorial = PlayerPrefs.GetInt ("burpTutorial");

        finishTutorial = PlayerPrefs.GetInt ("finishTutorial");

        highScore = PlayerPrefs.GetInt ("highScore");

        ButcherTutorial = PlayerPrefs.GetInt ("butcherTutorial");
    }

    /// <summary>
    /// The in-memory flag is set before saving so that CheckFinishTutorial sees the new value.
    /// </summary>
    public void ShowedJumpTutorial ()
    {

        jumpTutorial = 1;

        PlayerPrefs.SetInt ("jumpTutorial", 1);

        PlayerPrefs.Save ();

        CheckFinishTutorial ();
    }

    public void ShowedDoubleJumpTutorial ()
    {
        
        doubleJumpTutorial = 1;
        
        PlayerPrefs.SetInt ("doubleJumpTutorial", 1);
        
        PlayerPrefs.Save ();

        CheckFinishTutorial ();
    }

    public void ShowedBoxTutorial ()
    {
        
        boxTutorial = 1;
        
        PlayerPrefs.SetInt ("boxTutorial", 1);

        PlayerPrefs.Save ();

        CheckFinishTutorial ();
    }

    public void ShowedBurpBoxTutorial ()
    {
        
        burpTutorial = 1;
        
        PlayerPrefs.SetInt ("burpTutorial", 1);

        PlayerPrefs.Save ();

        CheckFinishTutorial ();
    }

    public void ShowedButcherTutorial ()
    {
        ButcherTutorial = 1;

        PlayerPrefs.SetInt ("butcherTutorial", 1);

        PlayerPrefs.Save ();

        CheckFinishTutorial ();
    }

    /// <summary>
    /// Writes finishTutorial = 1 once all five tutorial flags are 1. The finishTutorial field
    /// itself is not updated, so the change is seen only after the next LoadPrefs.
    /// </summary>
    public void CheckFinishTutorial() 
    {
        if (jumpTutorial == 1 && doubleJumpTutorial == 1 && boxTutorial == 1 && burpTutorial == 1 && ButcherTutorial == 1 ) {
            
            PlayerPrefs.SetInt ("finishTutorial", 1);
            
            PlayerPrefs.Save ();
        }
    }

    public void SaveHighscore(int score) {
        
        PlayerPrefs.SetInt ("highScore", score);

        highScore = score;

        PlayerPrefs.Save ();
    }

    public void LoadWallet () {

        _myCoins = ObscuredPrefs.GetInt ("Wallet");
    }

    public int myCoins {
        
        get {

            return _myCoins;
        }
        
        set {

            _myCoins = value;

            ObscuredPrefs.SetInt ("Wallet", value);

            ObscuredPrefs.Save ();
        }
    }

    public int ButcherTutorial {

        set {

            _butcherTutorial = value;
        }

        get {

            return _butcherTutorial;
        }
    }

    /// <summary>
    /// Spends only if the wallet covers the price. With 50 coins, a price of 30 leaves 20 and
    /// returns true; a price of 60 returns false and changes nothing.
    /// </summary>
    public bool BuySkin(int amount) {

        if (myCoins >= amount) {

            myCoins -= amount;

            return true;
        }

        return false;
    }

    public void AddCoins(int amount) {

        myCoins += amount;
    }

    #endregion

    #region Private Methods
    
    /// <summary>
    /// Keeps the first instance and destroys the GameObject of any later one, so reloading a scene
    /// does not create a second store.
    /// </summary>
    void Awake()
    {
        if(_instance == null) {
            
            //If I am the first instance, make me the Singleton
            _instance = this;
            
            DontDestroyOnLoad(this);
            
            
        } else {
            
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if(this != _instance)
            {
                
                Destroy(gameObject);
            }
        }
    }

    #endregion
}
