using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test: a fresh engine, a prefs folder of its own, the scenes of example/.</summary>
public abstract class GameTest : IDisposable
{
	readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", prefsDir);
		Host.Reset();
		Scenes.Register();
	}

	public void Dispose()
	{
		if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>Starts the game at splash, as a launch of the app does.</summary>
	protected void Launch()
	{
		PlayerPrefs.Save();
		Host.LoadScene("splash");
	}

	/// <summary>The app quits, which saves its prefs as the engine does, and starts again.</summary>
	protected void Relaunch()
	{
		Application.Quit();
		Host.Reset();
		Scenes.Register();
		Launch();
	}

	protected void Menu(Action beforeLaunch = null)
	{
		beforeLaunch?.Invoke();
		Launch();
		Wait(2.5f);
		Assert.Equal("menu", Host.loadedScene);
	}

	/// <summary>From the menu into a running game, past the countdown; tutorials seen unless asked.</summary>
	protected void Play(bool tutorials = false, Action beforeLaunch = null, Action onMenu = null)
	{
		Menu(() => { if (!tutorials) PlayerPrefs.SetInt("finishTutorial", 1); beforeLaunch?.Invoke(); });
		onMenu?.Invoke();
		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Wait(4);
		Assert.False(IA.instance.countDown);
	}

	protected static void Wait(float seconds) { Host.Run(seconds); }

	protected static void Until(Func<bool> done, float seconds = 30)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	protected static void Do(string command) { Program.Run(command.Split(' ')); }
	protected static void Click(string obj, string method, string arg = null) { Do("click " + obj + " " + method + (arg == null ? "" : " " + arg)); }
	protected static GameObject Find(string name) { return Program.Find(name); }
	protected static bool Active(string name) { return Find(name).activeInHierarchy; }
	protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static string Skin(Component c) { return c.GetComponent<SkeletonAnimation>().skeleton.skin; }
	protected static AudioSource Sfx { get { return AudioManager.instance.sourceSfx; } }

	/// <summary>A private field of the game's own code, read or set for a test's setup.</summary>
	protected static object Field(object owner, string name, object value = null)
	{
		FieldInfo f = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (value != null) f.SetValue(owner, value);
		return f.GetValue(owner);
	}

	/// <summary>The hero keeps the helmet on, so what hits its head is slapped away.</summary>
	protected static void Helmet() { Hero.instance.heroStatus.status = HeroStatus.StatusEffect.Football; }

	protected static Transform Spawn(Transform prefab, float x, float y, float speed)
	{
		Transform t = PoolBoss.SpawnInPool(prefab, new Vector3(x, y, 0), Quaternion.identity);
		if (t.GetComponent<Pig>() != null) t.GetComponent<Pig>().speed = speed;
		t.GetComponent<MeleeBox>()?.setVelocidad(speed);
		t.GetComponent<RangeBox>()?.setVelocidad(speed);
		return t;
	}

	protected static void Jump()
	{
		Do("press");
		Do("charge 10");
		Do("release");
	}

	/// <summary>Signs in as the menu's connect button does, loading the score and the achievements.</summary>
	protected static void SignIn() { FacebookWrapper.instance.SimpleLogin(); }

	protected static int Live(string pool) { return PoolBoss.PoolItemInfoByName(pool)._spawnedClones.Count; }

	/// <summary>Empties the belt: the live pigs and boxes go back to their pools.</summary>
	protected static void ClearBelt()
	{
		foreach (string pool in new[] { "victima", "ChanchoSalta", "ChanchoLoco", "MeleeBox", "RangeBox" })
			foreach (Transform t in PoolBoss.PoolItemInfoByName(pool)._spawnedClones.ToArray()) PoolBoss.Despawn(t);
	}
}
