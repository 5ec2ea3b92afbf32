/*
 * Drives whole play sessions to check pausing, leaving the game, the videos after game over,
 * achievements given during play, and scenery details such as box travel, shadow fade and sorting
 * layers. Each test starts with Play, which lands in a running juego scene past the countdown. It
 * then sends commands and clicks and moves simulated time on with Wait, Until and Host.Frame.
 * Helmet keeps the hero alive where a timed check must not be cut short by game over, and
 * ClearBelt empties the pools so spawned pigs and boxes don't interfere.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeavingAndSceneryJobs : GameTest
{
	/// <summary>
	/// Read on each access, so it always gives the hero of the scene loaded for the current test.
	/// </summary>
	static Hero hero { get { return Hero.instance; } }

	[Fact]
	public void Pause_FreezesAndResumeCountsDownAgainAndTheBackgroundPausesWithTheBanner()
	{
		Play();
		Helmet();
		Click("InGameGUI", "TogglePause");
		Wait(0.5f);
		Assert.True(Active("pnlPause"));
		Assert.Equal(0, Time.timeScale);
		Click("InGameGUI", "TogglePause");
		Wait(0.1f);
		Assert.False(Active("pnlPause"));
		// Unpausing from the panel doesn't restore time at once: a countdown from 3 runs with
		// timeScale still 0, and only after about three seconds does it return to 1.
		Assert.Equal("3", Text("lblCountDown"));
		Assert.Equal(0, Time.timeScale);
		Wait(3.1f);
		Assert.Equal(1, Time.timeScale);
		// The resume and pause commands go through Program.Run instead of the button, yet pause
		// must open the same panel, set IA.pause and show the banner.
		Do("resume");
		Assert.False(IA.instance.pause);
		Do("pause");
		Assert.True(Active("pnlPause"));
		Assert.True(IA.instance.pause);
		Assert.True(GoogleMobileAds.Api.BannerView.current.shown);
		Click("InGameGUI", "TogglePause");
		Wait(0.1f);
		Assert.False(Active("pnlPause"));
		Assert.Equal("3", Text("lblCountDown"));
		Wait(3.1f);
		Do("pause");
		Click("InGameGUI", "ButtonHomeClick");
		// Home from a paused game restores timeScale to 1 at once, before the menu loads a tick
		// later.
		Assert.Equal(1, Time.timeScale);
		Wait(0.1f);
		Assert.Equal("menu", Host.loadedScene);
	}

	[Fact]
	public void Leaving_BackOpensTheExitPanelAndAfterGameOverGoesToTheMenuTryAgainStartsAnew()
	{
		Play();
		Do("key Escape");
		Wait(0.1f);
		Assert.True(Active("pnlExit"));
		Assert.Equal(0, Time.timeScale);
		Click("InGameGUI", "ButtonExitNoClick");
		Wait(0.1f);
		// No closes the exit panel and resumes with no countdown, so timeScale is back to 1
		// immediately.
		Assert.False(Active("pnlExit"));
		Assert.False(IA.instance.pause);
		Assert.Equal(1, Time.timeScale);
		// Without Helmet the hero is expected to lose within ten seconds of play.
		Until(() => IA.instance.youLoose, 10);
		Click("InGameGUI", "ButtonTryAgainClick");
		Host.Frame();
		Assert.Equal("juego", Host.loadedScene);
		Assert.False(IA.instance.youLoose);
		Wait(4);
		Until(() => IA.instance.youLoose, 10);
		// After game over, Escape goes to the menu instead of opening the exit panel.
		Do("key Escape");
		Wait(0.1f);
		Assert.Equal("menu", Host.loadedScene);
		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Do("key Escape");
		Wait(0.1f);
		Click("InGameGUI", "ButtonExitYesClick");
		Assert.True(Host.quit);
	}

	[Fact]
	public void VideosInGame_FreeBonusWinsTheAlienAndFreeCoinsAfterGameOverPayTen()
	{
		Play(beforeLaunch: () => PlayerPrefs.SetInt("Wallet", 5));
		Assert.False(Active("btnVideoHelmet"));
		IA.instance.coinsWinned = 2;
		Until(() => IA.instance.youLoose, 15);
		// The run's coins are added to the wallet on game over: 5 preset plus 2 won gives 7.
		Assert.Equal(7, ManagerPrefs.instance.myCoins);
		Host.Frame();
		Assert.True(Active("btnVideoHelmet"));
		Click("InGameGUI", "ButtonFreeBonusClick");
		Host.Frame();
		Assert.Equal(1, ManagerPrefs.instance.startAlien);
		Assert.False(Active("btnVideoHelmet"));
		Assert.Contains(InGameGUI.instance.sndPositive, Sfx.played);
		Click("InGameGUI", "ButtonFreeCoinsClick");
		// Free coins pays ten: the wallet goes 7 to 17 and the label shows the run's 2 plus 10,
		// that is 12.
		Assert.Equal(17, ManagerPrefs.instance.myCoins);
		Assert.Equal("Coins won: 12", Text("lblCoins"));
		Assert.False(Active("btnVideoCoins"));
		Assert.True(InGameGUI.instance.psVideoFreeCoins.GetComponent<ParticleSystem>().isPlaying);
		Click("InGameGUI", "ButtonTryAgainClick");
		Wait(0.1f);
		// startAlien, set by the bonus video, makes the next run start with the alien ship.
		Assert.True(Active("alienShip"));
	}

	[Fact]
	public void AchievementsInPlay_AreGivenOnceAtTheirMarksWithThePopup()
	{
		// Insomnia preset to 1 and GasLeak at 49 put those one step from their marks. Signing in
		// from the menu is needed for the achievement posts counted below.
		Play(beforeLaunch: () => { PlayerPrefs.SetInt("Insomnia", 1); PlayerPrefs.SetInt("GasLeak", 49); },
			onMenu: () => Click("MenuGUI", "ButtonConnectLeaderBoard", "buttonConnect"));
		Assert.True(FB.IsLoggedIn);
		Helmet();
		Wait(1.05f);
		Assert.Equal(1, Pref("ANewButcher"));
		Assert.Equal("A New Butcher", Find("WinAchievement").transform.Find("Sprite/Title").GetComponent<UILabel>().text);
		Wait(1);
		Assert.True(Find("WinAchievement").GetComponent<UIWidget>().alpha > 0.5f);
		// The belt is cleared so nothing hits the hero during the charged jump, whose release
		// takes GasLeak from 49 to its mark of 50.
		ClearBelt();
		Do("press");
		Do("charge 10");
		Wait(0.2f);
		Do("charge 90");
		Do("release");
		Assert.Equal(50, Pref("GasLeak"));
		Assert.Equal("Gas Leak", Find("WinAchievement").transform.Find("Sprite/Title").GetComponent<UILabel>().text);
		// Writing 99 into the private score lets one more second of play reach the Survivor mark.
		Field(IA.instance, "currentScore", 99);
		Wait(1.05f);
		Assert.Equal(1, Pref("Survivor"));
		// Three posts, one per achievement won in this run. Giving Survivor again adds none.
		Assert.Equal(3, FB.queries.Count(q => q == "POST /me/achievements"));
		FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.Survivor);
		Assert.Equal(3, FB.queries.Count(q => q == "POST /me/achievements"));
	}

	[Fact]
	public void Scenery_DeadBoxesCycleShadowsFadeWithHeightAndParticlesTakeTheirLayer()
	{
		Play();
		Helmet();
		ClearBelt();
		// A box placed at the belt's left end at y -3.49 is carried right and has risen to about
		// 2.5 past x 0. It then goes inactive within three seconds and is no longer among the
		// DeadBox clones.
		Transform box = PoolBoss.SpawnInPool(Find("Mincer").GetComponent<Mincer>().pfBox, new Vector3(-9, -3.49f, 0), Quaternion.identity);
		Until(() => box.position.x > 0, 10);
		Assert.Equal(2.5f, box.position.y, 1);
		Until(() => !box.gameObject.activeSelf, 3);
		Assert.DoesNotContain(box, PoolBoss.PoolItemInfoByName("DeadBox")._spawnedClones);

		Renderer shadow = hero.transform.Find("shadow").GetComponent<Renderer>();
		Assert.Equal(1, shadow.material.color.a, 2);
		Jump();
		Wait(0.4f);
		Assert.InRange(shadow.material.color.a, 0, 0.8f);
		// The belt is in layer delante at order 2, and the meat explosion is in the same layer at
		// order 5, so it is drawn over the belt.
		Assert.Equal(("delante", 2), (Find("belt").GetComponent<Renderer>().sortingLayerName, Find("belt").GetComponent<Renderer>().sortingOrder));
		hero.Explode();
		Host.Frame();
		Renderer meat = PoolBoss.PoolItemInfoByName("meatExplosion")._spawnedClones[0].GetComponent<Renderer>();
		Assert.Equal(("delante", 5), (meat.sortingLayerName, meat.sortingOrder));
	}
}
