/*
 * Checks the menu-side flows: splash first-run setup, entry counting and the rate prompt, the
 * timed coin gift and its notifications, the menu video bonus, loading progress, sound toggles,
 * sign-in, the leaderboard and achievements lists, and quitting. Most tests preset prefs in the
 * Menu callback, which runs before Launch, so the values are saved and loaded as on a real start.
 * Relaunch quits and starts again, so anything meant to last across restarts must survive through
 * the prefs.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class MenuJobs : GameTest
{
	[Fact]
	public void Splash_SetsUpFirstRunAndGoesToMenuWhenItsClipEnds()
	{
		// Set before Launch so the splash loads 40 coins into ManagerPrefs.
		PlayerPrefs.SetInt("Wallet", 40);
		Launch();
		// At 1.5 seconds the splash is still up, but the first-run defaults are already saved:
		// normal skin, helmet and burp owned and equipped, English with en_US. The menu follows by
		// 2.5 seconds.
		Wait(1.5f);
		Assert.Equal("splash", Host.loadedScene);
		Assert.Equal(40, ManagerPrefs.instance.myCoins);
		Assert.Equal(("English", "en_US"), (Localization.language, LanguageManager.locale));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("Skinnormal"), Pref("PowerHelmet"), Pref("PowerRangeBurp") });
		Assert.Equal(PowerUpsManager.MeleePower.Helmet, PowerUpsManager.instance.currentMeleePower);
		Assert.Equal(PowerUpsManager.RangePower.Burp, PowerUpsManager.instance.currentRangePower);
		Wait(1);
		Assert.Equal("menu", Host.loadedScene);
	}

	[Fact]
	public void MenuEntry_CountsEntriesAsksToRateEveryThirdShowsWalletAndMutedToggles()
	{
		// sfxMuted 1 makes the sfx checkbox start active, while music, left unset, starts
		// inactive.
		Menu(() => { PlayerPrefs.SetInt("Wallet", 33); PlayerPrefs.SetInt("sfxMuted", 1); });
		Assert.False(Active("PanelRate"));
		Assert.Equal("33", Text("lblMyCoins"));
		Assert.True(Find("checkSfx").GetComponent<UIToggle>().startsActive);
		Assert.False(Find("checkMusic").GetComponent<UIToggle>().startsActive);
		// Each Relaunch counts one more menu entry. The rate panel shows at the third entry but
		// not at the fourth.
		Relaunch();
		Wait(2.5f);
		Relaunch();
		Wait(2.5f);
		Assert.Equal(3, Pref("playedTimes"));
		Assert.True(Active("PanelRate"));
		Relaunch();
		Wait(2.5f);
		Assert.False(Active("PanelRate"));
	}

	[Fact]
	public void RateAnswers_YesOpensTheStoreNoStopsAskingLaterChangesNothing()
	{
		Menu(() => PlayerPrefs.SetInt("playedTimes", 2));
		// Later changes nothing: with playedTimes preset to 5, the next launch makes it 6 and the
		// panel shows again.
		Click("MenuGUI", "ButtonRateLaterClick");
		PlayerPrefs.SetInt("playedTimes", 5);
		Relaunch();
		Wait(2.5f);
		Assert.True(Active("PanelRate"));
		Click("MenuGUI", "ButtonRateYesClick");
		Assert.Equal("market://details?id=com.vellevio.bondiola", Application.openedURL);
		// Once Yes is answered, the next multiple of three (8 becomes 9) no longer shows the
		// panel.
		PlayerPrefs.SetInt("playedTimes", 8);
		Relaunch();
		Wait(2.5f);
		Assert.False(Active("PanelRate"));
		// rated is cleared by hand to show that No alone sets it to 1 without opening any URL.
		PlayerPrefs.SetInt("rated", 0);
		Click("MenuGUI", "ButtonRateNoClick");
		Assert.Equal(1, Pref("rated"));
		Assert.Null(Application.openedURL);
	}

	[Fact]
	public void CoinGift_FirstRunStartsTheClockAndAfterHalfAnHourGivesFifteenCoins()
	{
		Menu();
		// The first menu entry stores now as lastGiftTime and schedules one notification thirty
		// minutes later. The label reads 30 minutes and the gift button stays hidden.
		DateTime started = DateTime.Parse(ManagerPrefs.instance.lastGiftTime);
		Assert.InRange((DateTime.Now - started).TotalMinutes, 0, 1);
		CrossPlatformNotification notification = NPBinding.NotificationService.scheduled.Single();
		Assert.InRange((notification.FireDate - started).TotalMinutes, 29.9, 30.1);
		Assert.Equal("Come back for your coins", notification.AlertBody);
		Assert.Equal("30\nMIN", Text("lblTimeLeft"));
		Assert.False(Active("btnTimeGift"));

		// The stored time is backdated by 31 minutes, and a pause and resume cycle makes the menu
		// show the gift as claimable.
		ManagerPrefs.instance.lastGiftTime = DateTime.Now.AddMinutes(-31).ToString();
		Do("pause");
		Do("resume");
		Assert.True(Active("btnTimeGift"));
		Assert.Equal("15 coins", Text("lblButtonTimeGift"));
		// Claiming adds 15 to an empty wallet, restarts the clock at now and schedules a second
		// notification.
		Click("MenuGUI", "ButtonTimeGiftClick");
		Assert.Equal(15, ManagerPrefs.instance.myCoins);
		Assert.Equal("15", Text("lblMyCoins"));
		Assert.False(Active("btnTimeGift"));
		Assert.InRange((DateTime.Now - DateTime.Parse(ManagerPrefs.instance.lastGiftTime)).TotalMinutes, 0, 1);
		Assert.Equal(2, NPBinding.NotificationService.scheduled.Count);
		Click("MenuGUI", "HideSprtTimeGift");
		Assert.False(Active("sprtGiftTime"));
	}

	[Fact]
	public void MenuVideoBonus_ShowsFromTheSecondEntryAndAFinishedVideoWinsTheAlien()
	{
		Menu();
		// There is no bonus button on the first entry. It shows from the second entry on.
		Assert.False(Active("buttonBonus"));
		Relaunch();
		Wait(2.6f);
		Assert.True(Active("buttonBonus"));
		MenuGUI menu = Find("MenuGUI").GetComponent<MenuGUI>();
		Click("MenuGUI", "ButtonFreeBonusClick");
		Assert.Equal(1, ManagerPrefs.instance.startAlien);
		Assert.True(Active("pnlWinBonus"));
		Assert.False(Active("buttonBonus"));
		Assert.Contains(menu.sndPositive, Sfx.played);
	}

	[Fact]
	public void Play_GoesThroughLoadingWithItsProgressIntoTheGame()
	{
		Menu();
		Click("MenuGUI", "ButtonPlayClick");
		// One frame after Play the loading scene is up, and two more frames put progress at 30
		// percent in both the label and the 0.3 fill. The game follows within a second.
		Host.Frame();
		Assert.Equal("loading", Host.loadedScene);
		Host.Frame();
		Host.Frame();
		Assert.Equal("Loading 30%", Text("lblProgress"));
		Assert.Equal(0.3f, Find("sprtLoadingColor").GetComponent<UISprite>().fillAmount, 3);
		Until(() => Host.loadedScene == "juego", 1);
	}

	[Fact]
	public void Sound_TogglesSetTheVolumeAndAreRememberedAtTheNextLaunch()
	{
		Menu();
		// Music muted here sets volume 0 and, after a relaunch, still holds as musicMuted with its
		// checkbox active.
		Click("MainCamera", "ToggleMusic");
		Assert.Equal(0, AudioManager.instance.sourceMusic.volume);
		Relaunch();
		Wait(2.5f);
		Assert.True(AudioManager.instance.musicMuted);
		Assert.Equal(0, AudioManager.instance.sourceMusic.volume);
		Assert.True(Find("checkMusic").GetComponent<UIToggle>().startsActive);
		// Toggling sfx twice returns the camera's first audio source to 0.5.
		Click("SoundControl", "ToggleSfx");
		Assert.Equal(0, Find("MainCamera").GetComponents<AudioSource>()[0].volume);
		Click("SoundControl", "ToggleSfx");
		Assert.Equal(0.5f, Find("MainCamera").GetComponents<AudioSource>()[0].volume);

		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Assert.True(Find("toggleMusic").GetComponent<UIToggle>().startsActive);
		// In game, the music toggle unmutes to volume 1 and the sfx toggle mutes to 0, saved as
		// musicMuted 0 and sfxMuted 1.
		Click("InGameGUI", "ToogleMusic");
		Click("InGameGUI", "ToogleSfx");
		Assert.Equal((1f, 0f), (AudioManager.instance.sourceMusic.volume, AudioManager.instance.sourceSfx.volume));
		Assert.Equal((0, 1), (Pref("musicMuted"), Pref("sfxMuted")));
	}

	[Fact]
	public void FacebookConnect_SignsInHidesTheButtonsLoadsScoreAndAchievementsAndComesBackNextLaunch()
	{
		Menu();
		Click("MenuGUI", "ButtonConnectClick");
		Assert.True(FB.IsLoggedIn);
		Host.Frame();
		Assert.False(Active("buttonConnectGlobal"));
		Assert.Contains("GET /me/scores?fields=user,score", FB.queries);
		Assert.Contains("GET /me/achievements?fields=data&locale=en_US", FB.queries);

		Relaunch();
		Wait(2.5f);
		// After this relaunch the player is signed out. Connecting from the achievements button
		// signs in again, and the following relaunch starts signed in with both connect buttons
		// hidden.
		Assert.False(FB.IsLoggedIn);
		Click("MenuGUI", "ButtonConnectAchievement", "buttonConnectAchiev");
		Assert.False(Active("buttonConnectAchiev"));
		Relaunch();
		Wait(2.5f);
		Assert.True(FB.IsLoggedIn);
		Assert.False(Active("buttonConnect"));
		Assert.False(Active("buttonConnectAchiev"));
	}

	[Fact]
	public void Leaderboard_ListsTheAppsScoresWithPicturesOncePerVisit()
	{
		Menu();
		// Signs in and posts 80 directly, so the player's score sits between the others. Rows come
		// sorted high to low, each row being a picture child at an even index followed by its
		// label.
		FB.Login("email");
		FB.API("/me/scores", HttpMethod.POST, null, new System.Collections.Generic.Dictionary<string, string> { { "score", "80" } });
		Click("MenuGUI", "ButtonConnectLeaderBoard", "buttonConnect");
		Host.Frame();
		Transform grid = Find("HighScoresGrid").transform;
		Assert.Equal(new[] { "Luis - 120", "Me - 80", "Marta - 45" },
			Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<UILabel>()).Where(l => l != null).Select(l => l.text));
		Assert.All(Enumerable.Range(0, 3), i => Assert.NotNull(grid.GetChild(2 * i).GetComponent<UITexture>().mainTexture));
		Assert.False(Active("buttonConnect"));
		// Opening the board again in the same visit adds no rows: still six children.
		Click("MenuGUI", "ButtonLeaderBoardClick", "buttonConnect");
		Assert.Equal(6, grid.childCount);
	}

	[Fact]
	public void AchievementsBoard_ShowsEveryAchievementWithThoseNotWonFaded()
	{
		Menu();
		FB.Login("email");
		// Only Survivor is posted as won. The board lists all nine, with Survivor at full alpha
		// and the other eight at 0.5, and reopening doesn't duplicate them.
		FB.API("/me/achievements", HttpMethod.POST, null, new System.Collections.Generic.Dictionary<string, string> { { "achievement", "https://www.studio.example/bondiola/Survivor.php" } });
		Click("MenuGUI", "ButtonAchievementsClick", "buttonConnectAchiev");
		Transform grid = Find("AchievementsGrid").transform;
		Assert.Equal(9, grid.childCount);
		Transform survivor = Enumerable.Range(0, 9).Select(grid.GetChild).Single(t => t.Find("Title").GetComponent<UILabel>().text == "Survivor");
		Assert.Equal("Reach 100 points", survivor.Find("Desc").GetComponent<UILabel>().text);
		Assert.Equal(1, survivor.GetComponent<UIWidget>().alpha);
		Assert.Equal(8, Enumerable.Range(0, 9).Count(i => grid.GetChild(i).GetComponent<UIWidget>().alpha == 0.5f));
		Click("MenuGUI", "ButtonAchievementsClick", "buttonConnectAchiev");
		Assert.Equal(9, grid.childCount);
	}

	[Fact]
	public void BackOnTheMenu_Quits()
	{
		Menu();
		// Escape on the menu quits within a frame.
		Do("key Escape");
		Host.Frame();
		Assert.True(Host.quit);
	}
}
