/*
 * Runs the in-game interface: pause, exit and game-over panels, tutorials, power buttons,
 * counters, rewarded videos, sharing and a blood overlay. It reads and writes pause and countdown
 * state on IA.instance and keeps Time.timeScale in step with that state. It also holds the banner
 * from the object named "Admob", which is requested hidden at Start and shown when the app is
 * paused mid-run. Other scripts push text and visibility through the public methods, while Update
 * watches the Escape key and whether a video ad is ready.
 */
using UnityEngine;

using VoxelBusters.Utility;

using GoogleMobileAds.Api;

using UnityEngine.Advertisements;

public class InGameGUI : MonoBehaviour {

	[Header("Panels")]
	public GameObject pnlPause;
	public GameObject pnlGameOver;
	public GameObject pnlExit;
	public GameObject pnlBoxTutorial;
	public GameObject pnlBurpTutorial;
	public GameObject pnlJumpTutorial;
	public GameObject pnlDoubleJumpTutorial;
	public GameObject pnlButcherTutorial;

	[Header("Sprites")]
	public GameObject sprtFinalScore;
	public GameObject sprtHighScore;
	public GameObject lineHighScore;
	public GameObject sprtCoinsInGame;
	public GameObject sprtBlood;

	[Header("Labels")]
	public UILabel lblCountDown;
	public UILabel lblPlayingTime;
	public UILabel lblFinalScore;
	public UILabel lblHighScore;
	public UILabel lblCoins;
	public UILabel lblCoinsIngame;

	[Header("Grids")]
	public UIGrid grdScoresGameOver;

	[Header("Toggles")]
	public UIToggle toggleSfx;
	public UIToggle toggleMusic;

	[Header("Buttons")]
	public GameObject btnBurp;
	public GameObject btnHelmet;
	public GameObject btnVideoHelmet;
	public GameObject btnVideoCoins;

	[Header("AudioClips")]
	public AudioClip sndPositive;

	[Header("Others")]
	public GameObject psVideoFreeCoins;

	public UITexture screenshotThumb;

	/// <summary>
	/// Local pause flag, flipped by TogglePause and set by OnApplicationPause. It is separate from
	/// IA.instance.pause, which the exit panel also sets.
	/// </summary>
	bool isPaused = false;
	
	IA scriptIA;

	AdScript adScript;

	/// <summary>
	/// Time scale saved when Escape opens the exit panel, and restored by ButtonExitNoClick.
	/// </summary>
	float tempTimeScale;

	//Singleton al Script
	private static InGameGUI _instance;

	bool showingBlood;

	public static InGameGUI instance
	{
		get
		{
			if(!_instance)
				_instance = FindObjectOfType<InGameGUI>();

			return _instance;
		}
	}

	public void TogglePause() {
		// Ignored once the run is lost, so the game-over screen cannot be paused or resumed.
		if (!scriptIA.youLoose) {
			isPaused = !isPaused;
			if (isPaused) {
				IA.instance.pause = true;
				Time.timeScale = 0;
				pnlPause.SetActive (isPaused);	
			} else {
				adScript.Hide();
				IA.instance.pause = false;
				Time.timeScale = 1;
				pnlPause.SetActive (isPaused);
				// Resuming does not hand back control at once: the countdown label is shown and
				// the IA.instance countdown restarts from 4 with its timer reset.
				lblCountDown.gameObject.SetActive (true);
				IA.instance.lastCountDown = 0.0f;
                IA.instance.timeCountDown = 4;
				IA.instance.countDown = true;
			}
		}
	}

	void Awake() {
		if (AudioManager.instance.musicMuted) {
			toggleMusic.startsActive = true;
		} 
		if (AudioManager.instance.sfxMuted){
			toggleSfx.startsActive = true;
		}

		// Needs a scene object named "Admob" that carries an AdScript, and an IA component on the
		// main camera.
		adScript = GameObject.Find ("Admob").GetComponent<AdScript> ();

		scriptIA = Camera.main.GetComponent<IA> ();
	}
	void Start() {
		adScript.Request (AdSize.Banner, AdPosition.Bottom);
		adScript.Hide();
	}

	void Update() {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Escape goes to the menu after a loss. During play it freezes time and opens the exit
			// panel, unless the game is already paused.
			if (scriptIA.youLoose) {
				adScript.Hide();
				Application.LoadLevel ("Menu");
			} else if(!IA.instance.pause){
				tempTimeScale = Time.timeScale;
				Time.timeScale = 0;
				if(!IA.instance.pause){
					IA.instance.pause = true;
				}
				pnlExit.SetActive (true);
			}
		}
		// Checked every frame: the helmet video button shows only while a video is ready and
		// startAlien is still 0.
		if (Advertisement.IsReady () && ManagerPrefs.instance.startAlien == 0) {
			btnVideoHelmet.SetActive (true);
		} else {
			btnVideoHelmet.SetActive(false);
		}
	}

	public void CountDown(string time)
    {
		lblCountDown.text = time;
	}
	public void DisableCountDown(){
		lblCountDown.gameObject.SetActive (false);
	}

	public void UpdatePlayingTime(string time) {
		lblPlayingTime.text = time;
	}
	public void UpdateInGameCoins(int amount) {
		lblCoinsIngame.text = amount.ToString ();
	}
	public void ShowPlayingTime(bool show) {
		lblPlayingTime.gameObject.SetActive (show ? true : false);
	}

	public void ButtonTryAgainClick() {
		adScript.Hide();
		Application.LoadLevel ("Juego");
	}

	public void ButtonRateClick() {
		PlayerPrefs.SetInt ("rated", 1);
		Application.OpenURL("market://details?id=com.vellevio.bondiola");
	}

    /*
     * Activa con Facebook para compartir puntaje de la ultima partida
     */
	public void ButtonFacebookClick() {
		scriptIA.publishFBScore ();
	}

    /*
     * Salir a menu principal
     */
	public void ButtonHomeClick() {
		// If this is called while paused, TogglePause takes its resume branch and sets
		// Time.timeScale back to 1 before the menu scene loads.
		adScript.Hide();
		TogglePause();
		Application.LoadLevel ("menu");
	}

	public void ButtonFacebookPauseClick() {
		scriptIA.publishFBPause ();
	}

	public void ToogleMusic() {
		AudioManager.instance.ToggleMusic ();
	}
	public void ToogleSfx() {
		AudioManager.instance.ToggleSfx ();
	}

    /*
     * Salir del Juego
     */
	public void ButtonExitYesClick() {
		Application.Quit ();
	}
	public void ButtonExitNoClick() {
		// Restores the time scale saved by Update. It releases the pause only when the pause panel
		// is not open, so closing the exit panel over the pause panel keeps the game paused.
		Time.timeScale = tempTimeScale;
		if (IA.instance.pause && !pnlPause.activeInHierarchy) {
			IA.instance.pause = false;
		}
		pnlExit.gameObject.SetActive (false);
	}

    /*
     * Boton para lanzar burp
     */
	public void ButtonBurpClick(GameObject button) {
		button.SetActive(false);
		// The one button fires whichever range power PowerUpsManager holds; with neither Burp nor
		// Fire set, the button is only hidden.
		if (PowerUpsManager.instance.currentRangePower == PowerUpsManager.RangePower.Burp) {
			Hero.instance.Burp ();
		} else if (PowerUpsManager.instance.currentRangePower == PowerUpsManager.RangePower.Fire) {
			Hero.instance.Fire();
		}
	}

    /*
     * Boton para poner Helmet como efecto inmediato o como efecto por un rato
     */
	public void ButtonHelmetClick(GameObject button) {
		button.SetActive (false);
		// During the butcher boss the button always gives the helmet, whatever melee power is set.
		if (IA.instance.butcherBoss) {
			Hero.instance.PutHelmetOnBonus ();
		} else if (PowerUpsManager.instance.currentMeleePower == PowerUpsManager.MeleePower.Helmet) {
			Hero.instance.PutHelmetOnBonus ();
		} else if (PowerUpsManager.instance.currentMeleePower == PowerUpsManager.MeleePower.Saw) {
			Hero.instance.CallSaw ();
		}

	}

    /*
     * TUTORIALES
     */

	public void ActivateHelmetButton() {
		btnHelmet.SetActive (true);
	}
	public void ActivateBurpButton() {
		btnBurp.SetActive (true);
	}
	public void ShowJumpTutorial(bool status) {
		pnlJumpTutorial.SetActive (status ? true : false);
	}
	public void ShowDoubleJumpTutorial(bool status) {
		pnlDoubleJumpTutorial.SetActive (status ? true : false);
	}
	public void ShowRangeTutorial(bool status)
    {
		pnlBurpTutorial.SetActive (status ? true : false);
	}
	public void ShowMeleeTutorial(bool status) {
		pnlBoxTutorial.SetActive (status ? true : false);
	}
	public void ShowButcherTutorial(bool status) {
		pnlButcherTutorial.SetActive (status ? true : false);
	}

    /*
     * Mostrar Game Over
     */
	public void ShowGameOver(bool showFinalScore, string score, bool showHighScore, string highScore, bool isHighScore, int coins) {
		lblFinalScore.text = score;
		lblHighScore.text = highScore;
		sprtFinalScore.SetActive (showFinalScore);
		sprtHighScore.SetActive (showHighScore);
		lineHighScore.SetActive (isHighScore);
		// The grid is repositioned after the score sprites are toggled, so its layout follows
		// which of them are active.
		grdScoresGameOver.Reposition ();
		lblCoins.text = Localization.Get ("LabelCoinsWin") + " " + coins.ToString ();
		pnlGameOver.SetActive (true);
		lblCoinsIngame.gameObject.SetActive (false);
		sprtCoinsInGame.SetActive (false);
	}

    /*
     * Panel para salir del juego
     */
	public void ShowExit() {
		pnlExit.SetActive (true);
	}

    /*
     * Boton videos y bonus
     */
	public void ButtonFreeBonusClick() {
		ShowOptions options = new ShowOptions{
			resultCallback = result =>
			{
				// Only a fully watched video grants the bonus. Setting startAlien to 1 also stops
				// Update from showing this button again.
				if (result == ShowResult.Finished) {
					ManagerPrefs.instance.startAlien = 1;
					btnVideoHelmet.SetActive (false);
					AudioManager.instance.PlaySfx (sndPositive);
				}
			}
		};
		Advertisement.Show (null, options);
	}

	public void ButtonFreeCoinsClick() {
		ShowOptions options = new ShowOptions{
			resultCallback = result =>
			{
				if (result == ShowResult.Finished) {
					// The label adds the 10-coin reward to the coins won this run (23 won shows
					// 33), while AddCoins receives only the 10.
					int total = IA.instance.coinsWinned + 10;
					ManagerPrefs.instance.AddCoins(10);
					lblCoins.text = Localization.Get ("LabelCoinsWin") + " " + total.ToString ();
					btnVideoCoins.SetActive (false);
					psVideoFreeCoins.SetActive (true);
					psVideoFreeCoins.GetComponent<ParticleSystem> ().Play ();
					AudioManager.instance.PlaySfx (sndPositive);
				}
			}
			};
		Advertisement.Show (null, options);
	}

	public void DisablePowerButtons() {
		btnHelmet.SetActive (false);
		btnBurp.SetActive (false);
	}

	public void AndroidShare () {
		VoxelBusters.NativePlugins.eShareOptions[] _excludedOptions = new VoxelBusters.NativePlugins.eShareOptions[0];
		// set popover point in case of iPad
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();

		NPBinding.Sharing.ShareImageAtPath (Localization.Get ("txtScreenshotShare"),
		                                    Application.persistentDataPath + "/bondiolaScreenshot.png",
		                                    _excludedOptions,
		                                    null);

		}

	public void LoadThumb() {

		// When IA.instance.screenShot is set, returns early and leaves the thumbnail and the video
		// button as they are.
		if (IA.instance.screenShot) {
			return;
		}
		screenshotThumb.gameObject.SetActive (false);
		if (Advertisement.IsReady ()) {
			btnVideoCoins.SetActive (true);
		}
	}
	public void ShowBlood(float per) {
		if (!showingBlood) {
			// Turns a percentage into a chance: per 30 gives a threshold of 0.7, so Random.value
			// passes about 30% of the time, and per 0 gives 1, which it never exceeds.
			per = 1 - (per / 100);
			if (Random.value > per) {
				showingBlood = true;
				sprtBlood.SetActive (true);
				sprtBlood.GetComponent<UITweener> ().PlayForward ();
			}
		}
	}
	public void ResetBloodEffect(){
		sprtBlood.GetComponent<TweenAlpha> ().ResetToBeginning ();
		sprtBlood.SetActive (false);
		showingBlood = false;
	}
    private void OnApplicationPause(bool pauseStatus)
    {
        // Losing focus mid-run pauses the game the way TogglePause does and shows the banner.
        // isPaused is set so that the next TogglePause resumes.
        if (pauseStatus && !scriptIA.youLoose && !IA.instance.pause)
        {
            adScript.Show();
            IA.instance.pause = true;
            isPaused = true;
            Time.timeScale = 0;
            pnlPause.SetActive(true);
        }
    }
}
