/*
 * Plays runs of the game through the GameTest helpers and checks the core loop: countdown, scoring
 * and coins, waves and belt speed, the charged jump, death, game over, the mincer and each
 * power-up. All but the first test start with Play. Many then empty the belt with ClearBelt and
 * place one prefab with Spawn so that only that pig or box is in play, and advance time with Wait
 * or Until. Results are read from scene objects, IA.instance, ManagerPrefs.instance, player prefs,
 * played sounds and skins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameJobs : GameTest
{
	static Hero hero { get { return Hero.instance; } }

	[Fact]
	public void CountdownAndRun_FrozenWhileCountingThenAPointASecondAndACoinEveryTen()
	{
		Menu(() => PlayerPrefs.SetInt("finishTutorial", 1));
		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Wait(0.1f);
		Assert.Equal("3", Text("lblCountDown"));
		Assert.Equal(0, Time.timeScale);
		// The first pooled pig's position is taken while the count shows 3 and compared two
		// seconds later, at 1, so nothing may move during the countdown.
		Vector3 pig = PoolBoss.PoolItemInfoByName("victima")._spawnedClones[0].position;
		Wait(2);
		Assert.Equal("1", Text("lblCountDown"));
		Assert.Equal(pig, PoolBoss.PoolItemInfoByName("victima")._spawnedClones[0].position);
		Wait(1);
		Assert.False(Active("lblCountDown"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(AudioManager.instance.sourceMusic.isPlaying);
		Assert.Equal(IA.instance.bgMusic, AudioManager.instance.sourceMusic.clip);
		Helmet();
		Wait(10.1f);
		// After the countdown and 10.1 s of play the time label reads 010, padded to three digits,
		// and the coin label reads 1.
		Assert.Equal("010", Text("lblPlayingTime"));
		Assert.Equal("1", Text("lblCoinsIngame"));
	}

	[Fact]
	public void Waves_ComeWhenTheBeltIsClearAndRaiseTheSpeedThatTheConveyorFollows()
	{
		Play();
		Assert.Equal(5.5f, IA.instance.GetCurrentSpeed());
		Assert.Equal(3, Live("victima"));
		Helmet();
		Until(() => IA.instance.GetCurrentSpeed() > 6.5f, 60);
		// The front conveyor's timeScale must equal speed × 0.49 / 5 to four decimals; at a speed
		// of 7 that is 7 × 0.49 / 5 = 0.686.
		Assert.Equal(IA.instance.GetCurrentSpeed() * 0.49f / 5, IA.instance.conveyorFront.timeScale, 4);
		Assert.True(Live("victima") > 0);
	}

	[Fact]
	public void Jump_ChargeUnderEightyJumpsOverEightyDoubleJumpsCountingGasLeakWhenSignedIn()
	{
		Play();
		ClearBelt();
		SignIn();
		// Press then charge 10 gives a plain jump; charging to 90 while airborne must raise the
		// upward velocity, play the fart sound and, with the test signed in, set GasLeak to 1.
		Do("press");
		Do("charge 10");
		Wait(0.2f);
		Assert.True(hero.transform.position.y > -2.3f);
		Assert.False(hero.heroStatus.isGrounded);
		Assert.Equal("jump", hero.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation);
		float rising = hero.GetComponent<Rigidbody2D>().velocity.y;
		Do("charge 90");
		Wait(0.05f);
		Assert.True(hero.GetComponent<Rigidbody2D>().velocity.y > rising);
		Assert.True(hero.heroStatus.isDoubleJumping);
		Assert.Contains(hero.sndFart, Sfx.played);
		Assert.Equal(1, Pref("GasLeak"));
		// A further charge of 95 and the release must leave GasLeak at 1, so this second charge is
		// not counted again.
		Do("charge 95");
		Do("release");
		Assert.Equal(1, Pref("GasLeak"));
		Wait(2.5f);
		Assert.True(hero.heroStatus.isGrounded);
		Assert.False(hero.heroStatus.isDoubleJumping);
		Assert.Equal("run", hero.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation);
	}

	[Fact]
	public void Jump_IgnoresACaughtChargeWithoutPressAndAChargeOfExactlyEighty()
	{
		Play();
		ClearBelt();
		// The charge before press is expected to be ignored, and a charge of exactly 80 neither
		// jumps nor double-jumps: the hero stays grounded at y = -2.8 within two decimals.
		Do("charge 10");
		Do("press");
		Do("charge 80");
		Wait(0.2f);
		Assert.True(hero.heroStatus.isGrounded);
		Assert.False(hero.heroStatus.isDoubleJumping);
		Assert.Equal(-2.8f, hero.transform.position.y, 2);
	}

	[Fact]
	public void Death_APigOnTheHeadKillsTheHeroWhoseBodyRidesIntoTheMincer()
	{
		Play();
		// Showing the helmet button without pressing it leaves the hero unprotected, so the coming
		// pig kills him and the button must be hidden again.
		InGameGUI.instance.ActivateHelmetButton();
		Until(() => hero.heroStatus.isDead, 10);
		Assert.Equal("ChanchoScared", Skin(hero));
		Assert.Equal("die", hero.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation);
		Assert.False(Active("btnHelmet"));
		Assert.Contains(hero.sndDie, Sfx.played);
		Until(() => !hero.gameObject.activeSelf, 5);
		Assert.True(hero.transform.position.x < -5);
		Assert.True(IA.instance.youLoose);
	}

	[Fact]
	public void GameOver_SavesTheBeatenHighScorePaysTheCoinsPostsTheScoreAndShowsTheBanner()
	{
		// With Wallet 10 and coinsWinned 3 the wallet must become 10 + 3 = 13; the run's score
		// must replace the stored high score of 2 and, with the test signed in, be posted.
		Play(beforeLaunch: () => { PlayerPrefs.SetInt("Wallet", 10); PlayerPrefs.SetInt("highScore", 2); });
		SignIn();
		IA.instance.coinsWinned = 3;
		ManagerPrefs.instance.startAlien = 1;
		Until(() => IA.instance.youLoose, 10);
		string score = IA.instance.GetScore().ToString();
		Assert.True(IA.instance.GetScore() > 2);
		Assert.True(Active("pnlGameOver"));
		Assert.Equal(score, Text("lblHighScore"));
		Assert.True(Active("lineHighScore"));
		Assert.Equal(IA.instance.GetScore(), Pref("highScore"));
		Assert.Equal(13, ManagerPrefs.instance.myCoins);
		Assert.Equal("Coins won: 3", Text("lblCoins"));
		Assert.Contains("POST /me/scores", FB.queries);
		Assert.True(GoogleMobileAds.Api.BannerView.current.shown);
		Assert.Equal(0, ManagerPrefs.instance.startAlien);
		Assert.True(Active("btnVideoCoins"));
		Assert.False(Active("lblPlayingTime"));
	}

	[Fact]
	public void GameOver_KeepsABetterHighScoreAndShowsBoth()
	{
		Play(beforeLaunch: () => PlayerPrefs.SetInt("highScore", 100));
		Until(() => IA.instance.youLoose, 10);
		Assert.Equal(IA.instance.GetScore().ToString(), Text("lblFinalScore"));
		Assert.Equal("100", Text("lblHighScore"));
		Assert.False(Active("lineHighScore"));
		Assert.Equal(100, Pref("highScore"));
		Assert.DoesNotContain("POST /me/scores", FB.queries);
	}

	[Fact]
	public void Mincer_MincesPigsCountingEachKindRemovesBoxesAndLetsTheNextGroupCome()
	{
		Play();
		SignIn();
		ClearBelt();
		Mincer mincer = Find("Mincer").GetComponent<Mincer>();
		Spawn(IA.instance.pPinkPig, -5, -4.5f, -5);
		// Waiting for the live pig count to leave 1 waits for the single spawned pig to be minced;
		// only TooSlowForMe is counted for a pink pig, giving (1, 0).
		Until(() => Live("victima") != 1, 2);
		Assert.Equal(1, Live("DeadBox"));
		Assert.True(mincer.psBloodEmitter.isPlaying);
		Assert.Contains(mincer.pigScream, Sfx.played);
		Assert.Contains(mincer.sfxSaw, Sfx.played);
		Assert.Equal("ChanchoScared", Skin(hero));
		Assert.Equal((1, 0), (Pref("TooSlowForMe"), Pref("KangarooPig")));
		Assert.True(Live("victima") > 0);

		ClearBelt();
		Spawn(IA.instance.pYellowPig, -5, -4.5f, -5);
		Until(() => Live("ChanchoSalta") == 0, 2);
		Assert.Equal((1, 1), (Pref("TooSlowForMe"), Pref("KangarooPig")));
		ClearBelt();
		Spawn(IA.instance.pHelmetBox, -5, -3.49f, -5);
		Until(() => Live("MeleeBox") == 0, 2);
		ClearBelt();
		// A red pig started at x = -4 must one second later still be active and already left of x
		// = -10, so it is not minced.
		Transform crazy = Spawn(IA.instance.pRedPig, -4, -4.5f, -12);
		Wait(1);
		Assert.True(crazy.gameObject.activeSelf && crazy.position.x < -10);
	}

	[Fact]
	public void Helmet_BoxGivesTheButtonThatPutsItOnForTenSecondsBlinkingAndPigsExplodeOnIt()
	{
		Play();
		ClearBelt();
		Spawn(IA.instance.pHelmetBox, 1, -3.49f, -5);
		Until(() => Active("btnHelmet"), 3);
		Assert.Contains(hero.sndBoxPickUp, Sfx.played);
		Assert.True(hero.psBoxPickup.isPlaying);
		Click("InGameGUI", "ButtonHelmetClick", "btnHelmet");
		Assert.False(Active("btnHelmet"));
		Assert.Equal(HeroStatus.StatusEffect.Football, hero.heroStatus.status);
		Assert.Equal("ChanchoHelmet", Skin(hero));
		ClearBelt();
		Spawn(IA.instance.pPinkPig, 1, -4.5f, -5);
		Until(() => Live("victima") != 1, 2);
		Assert.Equal((1, 1), (Pref("ThatsGottaHurt"), Pref("HeadAche")));
		Assert.Equal(1, Live("meatExplosion"));
		ClearBelt();
		// From about five seconds after this point the skin is sampled 40 times, 0.1 s apart; that
		// 4 s window must hold both skins, which is the blinking, and 2 s later the effect is
		// over.
		Wait(5.5f - 0.5f);
		var skins = Enumerable.Range(0, 40).Select(i => { Wait(0.1f); return Skin(hero); }).ToList();
		Assert.Contains("ChanchoNormal", skins);
		Assert.Contains("ChanchoHelmet", skins);
		Wait(2);
		Assert.Equal(HeroStatus.StatusEffect.None, hero.heroStatus.status);
		Assert.Equal("ChanchoNormal", Skin(hero));
	}

	[Fact]
	public void Saw_CutsWhatItHitsForTwelveSecondsAndACallWhileItRunsRestartsThem()
	{
		Play(beforeLaunch: () => { PlayerPrefs.SetInt("PowerSaw", 1); PlayerPrefs.SetInt("currentMelee", (int)PowerUpsManager.MeleePower.Saw); });
		ClearBelt();
		Click("InGameGUI", "ButtonHelmetClick", "btnHelmet");
		SawBehaviour saw = Object.FindObjectsOfType<SawBehaviour>().Single();
		Assert.True(saw.isRunning);
		Spawn(IA.instance.pPinkPig, 5, -4.5f, -5);
		Until(() => Live("victima") != 1, 2);
		Assert.Equal(1, Live("meatExplosion"));
		// The second click comes about 6 s after the first. 8 s later, past the first 12 s, the
		// saw must still run because the call restarted it. 4.5 s after that, 12.5 s from the
		// second click, it must have stopped.
		Wait(6);
		Click("InGameGUI", "ButtonHelmetClick", "btnHelmet");
		Assert.Single(Object.FindObjectsOfType<SawBehaviour>());
		Wait(8);
		Assert.True(saw.isRunning);
		Wait(4.5f);
		Assert.False(saw.isRunning);
	}

	[Fact]
	public void Burp_BoxGivesThePreBurpAndTheButtonWhoseWallKnocksPigsOut()
	{
		Play();
		SignIn();
		ClearBelt();
		Spawn(IA.instance.pBurpBox, 1, -3.49f, -5);
		Until(() => Active("btnBurp"), 3);
		Assert.Equal("ChanchoPreBurp", Skin(hero));
		Transform pig = Spawn(IA.instance.pPinkPig, 3, -4.5f, -5);
		Click("InGameGUI", "ButtonBurpClick", "btnBurp");
		Assert.True(hero.burpWall.activeSelf);
		Assert.Equal("ChanchoBurp", Skin(hero));
		Until(() => Skin(pig) == "ChanchoStupidGreen", 2);
		// A pig hit by the burp wall turns green with its body collider off; once the pig is
		// deactivated the collider must be enabled again.
		Assert.False(pig.GetComponent<Pig>().bodyCollider.enabled);
		Assert.Equal(1, Pref("BonAppetit"));
		Wait(0.5f);
		Assert.Equal("ChanchoNormal", Skin(hero));
		Until(() => !pig.gameObject.activeSelf, 3);
		Assert.True(pig.GetComponent<Pig>().bodyCollider.enabled);
	}

	[Fact]
	public void Fire_BreathesAGrowingWallThatRoastsPigs()
	{
		Play(beforeLaunch: () => { PlayerPrefs.SetInt("PowerRangeFire", 1); PlayerPrefs.SetInt("currentRange", (int)PowerUpsManager.RangePower.Fire); });
		SignIn();
		ClearBelt();
		InGameGUI.instance.ActivateBurpButton();
		Spawn(IA.instance.pPinkPig, 3, -4.5f, -5);
		Click("InGameGUI", "ButtonBurpClick", "btnBurp");
		Assert.True(hero.fireWall.activeSelf);
		Until(() => Live("victima") != 1, 2);
		Assert.Equal(1, Live("smoke"));
		Assert.Equal(1, Pref("BonAppetit"));
		// The fire wall's BoxCollider2D width must have grown past 0.45 by now, and the wall must
		// be off two seconds later.
		Assert.True(hero.fireWall.GetComponent<BoxCollider2D>().size.x > 0.45f);
		Wait(2);
		Assert.False(hero.fireWall.activeSelf);
	}
}
