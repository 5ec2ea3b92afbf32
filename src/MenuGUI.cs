/*
 * Runs the main menu: play, a rating prompt, leaderboard and achievement logins, a rewarded-video
 * bonus, and a coin gift that unlocks 30 minutes after the last one. Awake counts menu visits in
 * PlayerPrefs and offers the rating panel on every third visit. Start restores the sound toggles,
 * loads the wallet and checks the gift. The gift time is kept in ManagerPrefs.lastGiftTime as a
 * DateTime string, and each reset also schedules a local notification for when the next gift
 * unlocks.
 */
using UnityEngine;
using System;

using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

using GoogleMobileAds.Api;

using UnityEngine.Advertisements;

// CANT COINS FREE = 15

public class MenuGUI : MonoBehaviour {

	private AdScript adScript;

	/// <summary>
	/// Menu visits including this one, once Awake has incremented the stored count.
	/// </summary>
	int playedTimes;
	int rated;

	[Header("GameObjects")]
	public GameObject PanelRate;
	public GameObject panelLeaderBoard;

	public GameObject buttonConnect;
	public GameObject buttonConnectAchiev;
	public GameObject buttonConnectGlobal;
	public GameObject buttonBonus;

	[Header("Gui Items")]
	public UIPanel pnlWinBonus;
	public UIGrid grdMenuButtons;
	public UIToggle checkSfx;
	public UIToggle checkMusic;
	public UILabel lblMyCoins;

	/// <summary>
	/// Set once a bonus video finishes, so that Update stops showing the bonus button again.
	/// </summary>
	bool bonusReady;

	[Header("Time Gift Objects")]
	public UILabel lblTimeLeft;
	public UILabel lblButtonTimeGift;
	public GameObject btnTimeGift;
	public GameObject sprtGiftTime;
    [Tooltip("Sonido al apretar el boton de regalo")]
	public AudioClip sndCoins;

	[Header("Particles")]
	public ParticleSystem psCoins;
	public ParticleSystem psConfetti;

	[Header("Sounds Effects")]
	public AudioClip sndPositive;

	DateTime currentGiftTime;

	void Update() {
		if (FacebookWrapper.instance.isLoggedIn) {
			buttonConnectGlobal.SetActive (false);
			grdMenuButtons.Reposition ();
		}
		// The bonus button needs a ready video and at least two visits, and it is hidden again
		// whenever no video is ready.
		if (Advertisement.IsReady () && playedTimes > 1 && !bonusReady) {
			buttonBonus.SetActive (true);
		} else if (!Advertisement.IsReady ()) {
			buttonBonus.SetActive (false);
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Application.Quit();
		}
	}

	void Awake() {
		playedTimes = PlayerPrefs.GetInt ("playedTimes");
		PlayerPrefs.SetInt ("playedTimes", playedTimes+1);
		playedTimes++;
		rated = PlayerPrefs.GetInt ("rated");

		// For example, visits 3, 6 and 9 show the rating panel while rated is still 0.
		if (playedTimes % 3 == 0 && rated == 0) {
			PanelRate.SetActive (true);
		}

	}

	void Start() {
		ShowTimeGift ();
		FacebookWrapper.instance.ResetVars ();
		// Resets the time scale, which the game scene may have left at 0 while paused.
		Time.timeScale = 1;

		if (FacebookWrapper.instance.isLoggedIn) {
			buttonConnect.SetActive (false);
			buttonConnectAchiev.SetActive (false);
		}
		if (AudioManager.instance.musicMuted) {
			checkMusic.startsActive = true;
		} else {
			checkMusic.startsActive = false;
		}
		if (AudioManager.instance.sfxMuted) {
			checkSfx.startsActive = true;
		} else {
			checkSfx.startsActive = false;
		}
			

		ManagerPrefs.instance.LoadWallet ();
		lblMyCoins.text = ManagerPrefs.instance.myCoins.ToString ();
	}

	public void ButtonPlayClick() {
		Application.LoadLevel ("loading");
	}

	public void ButtonRateYesClick() {
		PlayerPrefs.SetInt ("rated", 1);
		Application.OpenURL ("market://details?id=com.vellevio.bondiola");
	}
	/// <summary>
	/// Declining also sets rated, which stops the prompt; the later option leaves it unset, so the
	/// prompt comes back on a later third visit.
	/// </summary>
	public void ButtonRateNoClick() {
        PlayerPrefs.SetInt ("rated", 1);
	}
	public void ButtonRateLaterClick() {
	}

	public void ButtonConnectLeaderBoard(GameObject buttonClicked)
    {
		FacebookWrapper.instance.LoginAndLeaderBoard (buttonClicked, true);
	}
	public void ButtonLeaderBoardClick(GameObject buttonConnectLead) {
		if (FacebookWrapper.instance.isLoggedIn) {
			buttonConnectLead.SetActive (false);
			FacebookWrapper.instance.LoginAndLeaderBoard(null, false);
		}
	}
	public void ButtonConnectAchievement(GameObject buttonClicked)
    {
		FacebookWrapper.instance.LoginAndAchievements (buttonClicked, true);
	}
	public void ButtonAchievementsClick(GameObject button) {
		if (FacebookWrapper.instance.isLoggedIn) {
			button.SetActive (false);
			FacebookWrapper.instance.LoginAndAchievements(null, false);
		}
	}
	public void ButtonConnectClick() {
		FacebookWrapper.instance.SimpleLogin ();
	}

	public void ButtonFreeBonusClick() {
		ShowOptions options = new ShowOptions{
			resultCallback = result =>
			{
				if (result == ShowResult.Finished) {
					ManagerPrefs.instance.startAlien = 1;
					bonusReady = true;
					buttonBonus.SetActive (false);
					pnlWinBonus.gameObject.SetActive(true);
					AudioManager.instance.PlaySfx(sndPositive);
				}
			}
		};
		Advertisement.Show (null, options);
	}

	void ShowTimeGift() {
		// With no stored time, the clock starts now and a notification is scheduled.
		if (ManagerPrefs.instance.lastGiftTime == string.Empty) {
			ManagerPrefs.instance.lastGiftTime = DateTime.Now.ToString();
			NotifTimeGiftSend();
		}
		currentGiftTime = System.DateTime.Now;
		TimeSpan timeLeft = currentGiftTime.Subtract (DateTime.Parse (ManagerPrefs.instance.lastGiftTime));
		// minutes is what remains of the 30-minute wait; for example, 22 minutes since the last
		// gift leaves 8.
		double minutes = 30.0f - timeLeft.TotalMinutes;
		// The countdown badge appears only in certain windows of remaining time, showing the
		// rounded minutes; for example, 8 remaining falls outside them and 5 falls inside.
		if (minutes > 29.0f || (minutes > 23f && minutes <= 25f) || (minutes > 10f && minutes <= 16f) || (minutes > 4f && minutes < 6f) ) {
			lblTimeLeft.text = Mathf.RoundToInt ((float)minutes) + "\nMIN";
			sprtGiftTime.SetActive (true);
		} else if (minutes <= 0.0f) {
			btnTimeGift.SetActive(true);
			sprtGiftTime.SetActive (false);
			lblButtonTimeGift.text = "15 " + Localization.Get ("ButtonTimeGift");
		}
	}

	public void ButtonTimeGiftClick() {
		// Grants 15 coins, then restarts the 30-minute wait and schedules its notification.
		btnTimeGift.SetActive (false);
		ManagerPrefs.instance.AddCoins (15);
		AudioManager.instance.PlaySfx (sndCoins); 
		psConfetti.Play ();
		psCoins.Play ();
		AudioManager.instance.PlaySfx (sndPositive);
		lblMyCoins.text = ManagerPrefs.instance.myCoins.ToString ();
		ManagerPrefs.instance.lastGiftTime = DateTime.Now.ToString();
		NotifTimeGiftSend ();
	}

	void OnApplicationPause(bool pauseStatus) {
		// On resume the gift is checked again, because time has passed while the app was in the
		// background.
		if (!pauseStatus) {
			ShowTimeGift ();
		}
	}
	public void HideSprtTimeGift() {
		sprtGiftTime.SetActive (false);
	}

	void NotifTimeGiftSend() {
		CrossPlatformNotification notification = new CrossPlatformNotification();
		CrossPlatformNotification.iOSSpecificProperties iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
		
		iOSProperties.HasAction = true;
		iOSProperties.AlertAction = "alert action";
		
		CrossPlatformNotification.AndroidSpecificProperties androidProperties =  new CrossPlatformNotification.AndroidSpecificProperties();
		
		// Android gets a localized title and ticker, plus a custom sound and a large icon given by
		// file name.
		androidProperties.ContentTitle = Localization.Get ("NotifTimeGiftTitle");
		androidProperties.TickerText = Localization.Get ("NotifTimeGiftDesc");
		androidProperties.CustomSound = "Notification.mp3";
		androidProperties.LargeIcon = "notify_icon_big.png";
		
		notification.AlertBody = Localization.Get("NotifTimeGiftDesc");
		// The notification fires when the 30-minute gift unlocks.
		notification.FireDate = DateTime.Now.AddMinutes(30);
		notification.iOSProperties = iOSProperties;
		notification.AndroidProperties = androidProperties;
		
		NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}
}
