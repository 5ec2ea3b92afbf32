/*
 * Checks the game's rules directly: weighted choice, the speed ramp and its weight bands, pig skin
 * names, tutorial flags, the gift clock windows, how the helmet stacks over other hero states,
 * language choice, and when scores and achievements are posted. Tests reach private state through
 * Field, as Weights does, and call IA, ManagerPrefs, HeroAction and FacebookWrapper members by
 * hand. They clear the belt first so that spawned pigs and boxes don't change the hero's state
 * mid-test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules : GameTest
{
	static Hero hero { get { return Hero.instance; } }
	/// <summary>
	/// The private five-entry weight array IA uses to pick the next group.
	/// </summary>
	static float[] Weights() { return (float[])Field(IA.instance, "probs"); }

	[Fact]
	public void Choose_PicksByWeight()
	{
		Play();
		IA ia = IA.instance;
		// A single non-zero weight is picked whatever its size, and an empty array gives -1.
		Assert.Equal(0, ia.Choose(new float[] { 100, 0, 0, 0, 0 }));
		Assert.Equal(2, ia.Choose(new float[] { 0, 0, 5, 0, 0 }));
		Assert.Equal(4, ia.Choose(new float[] { 0, 0, 0, 0, 1 }));
		Assert.Equal(-1, ia.Choose(new float[0]));
		int[] counts = new int[5];
		// Over 2000 draws with weights summing to 100, index 0 expects about 900 (45%), index 2
		// about 200 (10%), and the zero weight is never picked.
		for (int i = 0; i < 2000; i++) counts[ia.Choose(new float[] { 45, 20, 10, 25, 0 })]++;
		Assert.Equal(0, counts[4]);
		Assert.InRange(counts[0], 800, 1000);
		Assert.InRange(counts[2], 120, 280);
	}

	[Fact]
	public void SpeedRamp_StepsHalfBelowTenThenATenthUpTo12AndAHalfChangingTheWeightsByBand()
	{
		Play();
		IA ia = IA.instance;
		Assert.Equal(new float[] { 45, 20, 10, 25, 0 }, Weights());
		var speeds = new List<float>();
		var weights = new List<float[]>();
		// Each armarGrupo call builds one group and advances the speed. The front belt's timeScale
		// follows speed × 0.49 / 5, so a speed of 6 gives 0.588.
		for (int i = 0; i < 40; i++)
		{
			ClearBelt();
			ia.armarGrupo();
			speeds.Add(ia.GetCurrentSpeed());
			weights.Add(Weights());
			Assert.Equal(ia.GetCurrentSpeed() * 0.49f / 5, ia.conveyorFront.timeScale, 4);
		}
		// Speed climbs by 0.5 from 6 to 10 over the first nine groups, then by 0.1 until index 33,
		// where 10 + 24 × 0.1 = 12.5. After that it stays there.
		Assert.Equal(new[] { 6f, 6.5f, 7, 7.5f, 8, 8.5f, 9, 9.5f, 10 }, speeds.Take(9));
		Assert.Equal(10.1f, speeds[9], 3);
		Assert.Equal(12.5f, speeds[33], 3);
		Assert.Equal(12.5f, speeds[39]);
		// Weights change by band: the starting set for the first group, all 20 from the second to
		// the fifth, and 20, 20, 30, 15, 15 from the sixth.
		Assert.Equal(new float[] { 45, 20, 10, 25, 0 }, weights[0]);
		Assert.Equal(new float[] { 20, 20, 20, 20, 20 }, weights[1]);
		Assert.Equal(new float[] { 20, 20, 20, 20, 20 }, weights[4]);
		Assert.Equal(new float[] { 20, 20, 30, 15, 15 }, weights[5]);

		// With sendBoss off, a new group spawns no victima pig.
		ia.sendBoss = false;
		ClearBelt();
		ia.armarGrupo();
		Assert.Equal(0, Live("victima"));
	}

	[Theory]
	[InlineData(PigSkin.pigsTypes.character, PigSkin.skinsTypes.ufo, PigSkin.statusTypes.preBurping, "ChanchoOvniPreBurp")]
	[InlineData(PigSkin.pigsTypes.character, PigSkin.skinsTypes.sheep, PigSkin.statusTypes.burped, null)]
	public void PigSkin_NamesEachPigSkinAndStatus(PigSkin.pigsTypes pig, PigSkin.skinsTypes skin, PigSkin.statusTypes status, string name)
	{
		// GetSkin gives a skeleton skin name for pig, skin and status, or null for a combination
		// without one.
		Assert.Equal(name, new PigSkin { pigType = pig, skinType = skin, statusType = status }.GetSkin());
	}

	[Fact]
	public void TutorialFlags_AreSavedOneByOneAndAllFiveMarkTheTutorialFinished()
	{
		Launch();
		ManagerPrefs prefs = ManagerPrefs.instance;
		// The first four flags are saved one by one while finishTutorial stays 0. The fifth also
		// saves finishTutorial 1, but the in-memory field only takes it up on LoadPrefs.
		prefs.ShowedJumpTutorial();
		prefs.ShowedDoubleJumpTutorial();
		prefs.ShowedBoxTutorial();
		prefs.ShowedBurpBoxTutorial();
		Assert.Equal((1, 1, 1, 1, 0), (Pref("jumpTutorial"), Pref("doubleJumpTutorial"), Pref("boxTutorial"), Pref("burpTutorial"), Pref("finishTutorial")));
		prefs.ShowedButcherTutorial();
		Assert.Equal((1, 1), (Pref("butcherTutorial"), Pref("finishTutorial")));
		Assert.Equal(0, prefs.finishTutorial);
		prefs.LoadPrefs();
		Assert.Equal(1, prefs.finishTutorial);
	}

	[Theory]
	[InlineData(0.2, true, "30\nMIN")]
	[InlineData(6, true, "24\nMIN")]
	[InlineData(10, false, "")]
	[InlineData(17, true, "13\nMIN")]
	[InlineData(25, true, "5\nMIN")]
	[InlineData(27, false, "")]
	public void GiftClock_ShowsTheMinutesLeftOnlyInsideItsWindows(double minutesAgo, bool shown, string label)
	{
		// lastGiftTime is backdated by minutesAgo. Inside a window the label shows 30 minus the
		// elapsed minutes (6 ago gives 24). At 10 and 27 minutes the clock hides and the label is
		// empty, and the gift button stays hidden throughout.
		Menu(() => CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("lastGiftTime", DateTime.Now.AddMinutes(-minutesAgo).ToString()));
		Assert.Equal(shown, Active("sprtGiftTime"));
		Assert.Equal(label, Find("lblTimeLeft").GetComponent<UILabel>().text);
		Assert.False(Active("btnTimeGift"));
	}

	[Fact]
	public void HelmetStatus_SavesAndRestoresTheEffectUnderIt()
	{
		Play();
		ClearBelt();
		HeroAction action = hero.heroAction;
		// The helmet over PreBurp saves PreBurp in tmpStatusType and sets Football with the helmet
		// skin. A second helmet keeps that saved state, a scare under it leaves the skin alone,
		// and ResetStatus brings PreBurp back.
		hero.PreBurp();
		Assert.Equal(HeroStatus.StatusEffect.PreBurp, hero.heroStatus.status);
		action.PutHelmetOn(null);
		Assert.Equal((HeroStatus.StatusEffect.Football, HeroStatus.StatusEffect.PreBurp), (hero.heroStatus.status, hero.heroStatus.tmpStatusType));
		Assert.Equal("ChanchoHelmet", Skin(hero));
		action.PutHelmetOn(null);
		Assert.Equal(HeroStatus.StatusEffect.PreBurp, hero.heroStatus.tmpStatusType);
		hero.GetScared();
		Assert.Equal("ChanchoHelmet", Skin(hero));
		action.ResetStatus();
		Assert.Equal(HeroStatus.StatusEffect.PreBurp, hero.heroStatus.status);
		Assert.Equal("ChanchoPreBurp", Skin(hero));
	}

	[Fact]
	public void PreBurpStatus_UnderTheHelmetIsQueuedAndShownOnceWhenTheSkinResets()
	{
		Play();
		ClearBelt();
		HeroAction action = hero.heroAction;
		action.PutHelmetOn(null);
		// The reverse order: PreBurp while helmeted is queued in tmpStatusType. The first
		// SetDefaultSkin shows the pre-burp skin once, and the next shows normal.
		hero.PreBurp();
		Assert.Equal((HeroStatus.StatusEffect.Football, HeroStatus.StatusEffect.PreBurp), (hero.heroStatus.status, hero.heroStatus.tmpStatusType));
		Assert.Equal("ChanchoHelmet", Skin(hero));
		action.SetDefaultSkin();
		Assert.Equal("ChanchoPreBurp", Skin(hero));
		action.SetDefaultSkin();
		Assert.Equal("ChanchoNormal", Skin(hero));
		hero.heroStatus.status = HeroStatus.StatusEffect.None;
		// With no status, a scare shows the scared skin for about a second.
		hero.GetScared();
		Assert.Equal("ChanchoScared", Skin(hero));
		Wait(1.1f);
		Assert.Equal("ChanchoNormal", Skin(hero));
	}

	[Theory]
	[InlineData("es-ES", "Spanish", "es_ES", "Cargando 30%")]
	[InlineData("pt-BR", "Portuguese", "pt_BR", "Carregando 30%")]
	[InlineData("fr-FR", "English", "en_US", "Loading 30%")]
	public void Language_FollowsTheDeviceAndItsLocaleGoesWithTheQueries(string culture, string language, string locale, string loading)
	{
		// The device UI culture picks the language, and French, which has no match here, gives
		// English and en_US. With FacebookLogin preset, the menu's achievements query carries that
		// locale.
		System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(culture);
		Menu(() => PlayerPrefs.SetInt("FacebookLogin", 1));
		Assert.Equal((language, locale), (Localization.language, LanguageManager.locale));
		Assert.Contains("GET /me/achievements?fields=data&locale=" + locale, FB.queries);
		Click("MenuGUI", "ButtonPlayClick");
		Wait(0.05f);
		Assert.Equal(loading, Text("lblProgress"));
	}

	[Fact]
	public void PublishScore_PostsOnlyWhenSignedInAndBeatingTheBest()
	{
		Menu();
		FacebookWrapper fb = FacebookWrapper.instance;
		// Nothing posts while signed out. Signed in with a best of 50, scores of 50 or below don't
		// post; 51 posts once, and 50.5 after it doesn't.
		fb.PublishScore(10);
		Assert.DoesNotContain("POST /me/scores", FB.queries);
		SignIn();
		fb.myHighScore = 50;
		fb.PublishScore(50);
		fb.PublishScore(0);
		Assert.DoesNotContain("POST /me/scores", FB.queries);
		fb.PublishScore(51);
		fb.PublishScore(50.5f);
		Assert.Single(FB.queries, "POST /me/scores");
	}

	[Fact]
	public void GraphAnswers_GiveTheBestScoreAndEachAchievementOnce()
	{
		Menu();
		SignIn();
		FacebookWrapper fb = FacebookWrapper.instance;
		Assert.Equal(0, fb.myHighScore);
		// Posting 120 and then reading the best back gives myHighScore 120.
		fb.PublishScore(120);
		fb.GetMyHighScore();
		Assert.Equal(120, fb.myHighScore);
		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		// Giving the same achievement twice posts once. The achievements read back include it, and
		// the in-game popup shows its title.
		fb.GiveAchievement(FacebookWrapper.achievementName.TooSlowForMe);
		fb.GiveAchievement(FacebookWrapper.achievementName.TooSlowForMe);
		Assert.Single(FB.queries, "POST /me/achievements");
		string won = null;
		FB.API("/me/achievements", HttpMethod.GET, r => won = r.Text);
		Assert.Contains("815553338494008", won);
		Assert.Equal("Too Slow For Me", Find("WinAchievement").transform.Find("Sprite/Title").GetComponent<UILabel>().text);
	}
}
