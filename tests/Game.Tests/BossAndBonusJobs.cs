/*
 * Drives whole runs of the game through the GameTest helpers and checks the butcher boss, the
 * alien and bubble-coin bonuses, the tutorial panels and sharing. All but one test start with Play
 * and Helmet. The boss and bubble tests then set the score one point below the level that brings
 * them and step time with Wait or Until. Assertions read scene objects, IA.instance, player prefs,
 * Sfx.played and the FB and NPBinding.Sharing records.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossAndBonusJobs : GameTest
{
	static Hero hero { get { return Hero.instance; } }
	/// <summary>
	/// Writes IA.instance's currentScore field through the Field helper, so a test can start just
	/// below a score threshold instead of playing up to it.
	/// </summary>
	static void Score(int points) { Field(IA.instance, "currentScore", points); }

	[Fact]
	public void Butcher_ComesAt55ThrowsAndSendsWavesSlidesForwardAndLeavesWhenSlapped()
	{
		Play();
		Helmet();
		Score(54);
		// The extra second lets the score tick from 54 to 55, where the test expects the butcher
		// active, butcherBoss set and sendBoss cleared.
		Wait(1.05f);
		Butcher butcher = Find("Butcher").GetComponent<Butcher>();
		Assert.True(butcher.gameObject.activeSelf);
		Assert.True(IA.instance.butcherBoss);
		Assert.False(IA.instance.sendBoss);
		// The phases are checked in order: knives live with pigs sent, then the butcher past x =
		// 1, then gone with lives at 0 and pigs on the belt again.
		Until(() => Live("knife") > 0 && butcher.pigsSended, 30);
		Until(() => butcher.transform.position.x < 1, 40);
		Until(() => !butcher.gameObject.activeSelf, 15);
		Assert.Equal(0, butcher.lives);
		Assert.False(IA.instance.butcherBoss);
		Assert.True(IA.instance.sendBoss);
		Assert.True(Live("victima") > 0);
	}

	[Fact]
	public void Butcher_WhoKillsTheHeroLaughsAndTheHeroExplodesEndingTheRun()
	{
		Play();
		Helmet();
		Score(54);
		Wait(1.05f);
		Butcher butcher = Find("Butcher").GetComponent<Butcher>();
		Until(() => butcher.isMoving && butcher.transform.position.x < 5, 60);
		int blasts = Live("meatExplosion");
		// Clearing the status effect leaves the hero unprotected, so the butcher, already moving
		// and under x = 5, kills him.
		hero.heroStatus.status = HeroStatus.StatusEffect.None;
		Until(() => hero.heroStatus.isDead, 5);
		Assert.Equal("Laugh", butcher.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation);
		Assert.False(hero.gameObject.activeSelf);
		Assert.Equal(blasts + 1, Live("meatExplosion"));
		// youLoose is still false at the moment of death and expected true 1.6 s later, so the
		// game over follows the explosion with a delay.
		Assert.False(IA.instance.youLoose);
		Wait(1.6f);
		Assert.True(IA.instance.youLoose);
	}

	[Fact]
	public void AlienBonus_TheGunShootsAPigOfTheGroupAndItsBeamComesBack()
	{
		Menu(() => PlayerPrefs.SetInt("finishTutorial", 1));
		Click("MenuGUI", "ButtonFreeBonusClick");
		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Host.Frame();
		Assert.True(Active("alienShip"));
		Until(() => Live("beamExplosion") > 0, 15);
		Host.Frame();
		Assert.Equal(Find("AlienGun").transform, Find("laserBeam").transform.parent);
		Assert.Contains(AlienGun.instance.sndShoot, Sfx.played);
	}

	[Fact]
	public void BubbleCoin_ComesAt100AndTouchingItGivesTenCoins()
	{
		Play();
		Helmet();
		Score(99);
		Wait(1.05f);
		BubbleCoin bubble = Find("BubbleCoin").GetComponent<BubbleCoin>();
		Assert.True(bubble.gameObject.activeSelf);
		int coins = IA.instance.coinsWinned;
		ClearBelt();
		// The jump is timed for when the bubble has reached x < 0.5; the ten coins must then show
		// in both coinsWinned and the coin label.
		Until(() => bubble.transform.position.x < 0.5f, 8);
		Jump();
		Until(() => !bubble.gameObject.activeSelf, 2);
		Assert.Equal(coins + 10, IA.instance.coinsWinned);
		Assert.Equal((coins + 10).ToString(), Text("lblCoinsIngame"));
		Assert.Contains(bubble.sndCoins, Sfx.played);
		Assert.Equal(1, Live("coinsParticles"));
	}

	[Fact]
	public void BubbleCoin_NotTouchedVanishesOffScreen()
	{
		Play();
		Helmet();
		Score(99);
		Wait(1.05f);
		Until(() => !Active("BubbleCoin"), 9);
		Assert.True(Find("BubbleCoin").transform.position.x < -8);
	}

	[Fact]
	public void Tutorials_FreezeTheGameOnTheirPanelUntilClosedAndAreSavedAsSeen()
	{
		Play(tutorials: true);
		Helmet();
		Until(() => Active("pnlJumpTutorial"), 10);
		Assert.Equal(1, Pref("jumpTutorial"));
		Wait(0.1f);
		Assert.Equal(0, Time.timeScale);
		Click("MainCamera", "ToggleJumpTutorial");
		Wait(0.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("pnlJumpTutorial"));
		Until(() => Active("pnlDoubleJumpTutorial"), 10);
		Assert.Equal(1, Pref("doubleJumpTutorial"));
		Click("MainCamera", "ToggleDoubleJumpTutorial");
		ClearBelt();
		Spawn(IA.instance.pHelmetBox, 9, -3.49f, -5);
		Until(() => Active("pnlBoxTutorial"), 3);
		Assert.Equal(1, Pref("boxTutorial"));
		Assert.Equal(0, Pref("finishTutorial"));
	}

	[Fact]
	public void Share_FacebookButtonsSignInAndPostAndTheScreenshotIsShared()
	{
		Play();
		Helmet();
		Wait(3);
		Click("InGameGUI", "ButtonFacebookClick");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("I survived " + IA.instance.GetScore() + " seconds", FB.feeds.Single()["linkCaption"]);
		Click("InGameGUI", "ButtonFacebookPauseClick");
		Assert.Equal("I am taking a break from the butcher", FB.feeds[1]["linkCaption"]);

		IA.instance.TakeScreenshot(100);
		Wait(0.05f);
		string file = Path.Combine(Application.persistentDataPath, "bondiolaScreenshot.png");
		// Both reads take fixed slices of the saved screenshot: its first four bytes, then the
		// eight bytes from offset 16.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
		Assert.Equal(new byte[] { 0, 0, 1, 44, 0, 0, 0, 200 }, File.ReadAllBytes(file).Skip(16).Take(8));
		Click("InGameGUI", "AndroidShare");
		// The entry is the message and the screenshot path joined by '|', the form in which
		// Sharing.ShareImageAtPath records each share.
		Assert.Equal("Look what happened in my run!|" + file, NPBinding.Sharing.shared.Single());
	}
}
