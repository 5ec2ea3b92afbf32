// Stand-in for the rest of the Unity engine that the game calls: time, input, application and
// scenes, PlayerPrefs in a file, cameras and renderers (nothing is drawn), textures, audio (kept,
// nothing sounds), Animation clips, particle systems, WWW, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; private set; }
		/// <summary>
		/// Fixed and read-only here; Unity lets scripts set the fixed time step.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset() { timeScale = 1; deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			// Both clocks come from the frame count at exactly 60 frames a second, not from the
			// wall clock: after 90 frames realtimeSinceStartup is 1.5, and each deltaTime is
			// timeScale/60.
			realtimeSinceStartup = frameCount / 60f;
			deltaTime = timeScale / 60f;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum SystemLanguage { English, Spanish, Portuguese, Unknown }

	public class AsyncOperation
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>The last address OpenURL was given.</summary>
		public static string openedURL;

		public static void LoadLevel(string name) { Host.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingAsync = new AsyncOperation { scene = name };
			return Host.pendingAsync;
		}
		public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
		/// <summary>Like the engine, writes the prefs as the application quits.</summary>
		public static void Quit() { Host.quit = true; PlayerPrefs.Save(); Debug.Log("Application.Quit"); }

		public static string persistentDataPath
		{
			get
			{
				string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
				if (string.IsNullOrEmpty(config)) config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
				// Fixed folder names; on Linux, Unity takes these two folders from the company and
				// product names in the player settings.
				string path = Path.Combine(config, "unity3d", "Game", "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					case "en": return SystemLanguage.English;
					// Unity's SystemLanguage has far more members; here every culture other than
					// these three gives Unknown.
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	/// <summary>Kept in the file "prefs" under Application.persistentDataPath; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "prefs");
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "prefs"), JsonSerializer.Serialize(Values)); }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static List<KeyCode> keysUp = new List<KeyCode>(), pending = new List<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>The host releases a key; GetKeyUp reports it during the next frame.</summary>
		public static void Release(KeyCode key) { pending.Add(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes; Unity reports the actual window or screen resolution.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get { return Host.Find(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
		public static Camera[] allCameras { get { return Host.Find(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		public void Render() { }
	}

	/// <summary>Draws nothing; visible while its object's position is inside the main camera's view.</summary>
	public class Renderer : Component
	{
		Material _material;
		internal bool visible;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool isVisible { get { return visible; } }
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }

		internal static void CheckVisibility()
		{
			Camera cam = Camera.main;
			foreach (Renderer r in Host.Find(typeof(Renderer)).Cast<Renderer>().ToArray())
			{
				if (r.destroyed || !r.gameObject.activeInHierarchy) continue;
				Vector3 p = r.transform.position;
				// Only the object's position is tested, and only against the main camera's view;
				// Unity uses the renderer's bounds and any camera.
				bool inside = cam != null && Math.Abs(p.x - cam.transform.position.x) <= cam.orthographicSize * cam.aspect
					&& Math.Abs(p.y - cam.transform.position.y) <= cam.orthographicSize;
				if (inside == r.visible) continue;
				r.visible = inside;
				r.gameObject.SendMessage(inside ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}
		internal override Component CloneFor(GameObject owner)
		{
			var r = (Renderer)base.CloneFor(owner);
			r.visible = false;
			r._material = _material == null ? null : new Material { color = _material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Sprite : Object { }
	public class Material : Object { public Color color = new Color(1, 1, 1, 1); }
	public enum TextureFormat { RGB24, ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		byte[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			// Three bytes a pixel whatever format is asked for, so an ARGB32 texture has no alpha
			// and EncodeToPNG writes RGB.
			pixels = new byte[width * height * 3];
		}
		/// <summary>Nothing is rendered, so the pixels stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A real PNG of the (blank) RGB pixels.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(pixels, y * width * 3, width * 3); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			foreach (int v in new[] { width, height }) header.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			foreach (uint v in new[] { (uint)data.Length }) s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
			s.Write(body);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public static RenderTexture active;
	}

	public class AudioClip : Object { }

	/// <summary>Keeps what it is asked to play; nothing sounds.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip PlayOneShot was given, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying never goes back to false here; in Unity it does once a clip that does not loop
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		internal override Component CloneFor(GameObject owner)
		{
			var a = (AudioSource)base.CloneFor(owner);
			a.played = new List<AudioClip>();
			return a;
		}
	}

	public class AnimationState
	{
		public float speed = 1, time, length;
		public bool playing;
	}

	/// <summary>Clips with the lengths the scene gives; the first plays at start.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string first;

		public void SetClip(string name, float length)
		{
			states[name] = new AnimationState { length = length };
			first = first ?? name;
		}
		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public bool Play(string name)
		{
			// Unity's Play returns false for a clip name the component lacks; here it adds a 1 s
			// clip and returns true.
			if (!states.ContainsKey(name)) SetClip(name, 1);
			states[name].time = 0;
			states[name].playing = true;
			return true;
		}
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }

		void Start() { if (first != null) Play(first); }
		void Update()
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
			{
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length) s.playing = false;
			}
		}
		internal override Component CloneFor(GameObject owner)
		{
			var a = (Animation)base.CloneFor(owner);
			a.states = states.ToDictionary(p => p.Key, p => new AnimationState { length = p.Value.length });
			return a;
		}
	}

	public class Animator : Behaviour { }

	/// <summary>Plays for its duration (1 s unless the scene sets it); nothing is drawn.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		float left;
		public bool isPlaying { get { return left > 0; } }
		public void Play() { left = duration; }
		/// <summary>
		/// Stops at once, so IsAlive is then false; in Unity, Stop lets the existing particles live
		/// on, and IsAlive stays true until they die.
		/// </summary>
		public void Stop() { left = 0; }
		public bool IsAlive() { return left > 0; }
		void Update() { left -= Time.deltaTime; }
	}

	/// <summary>Done at once; its texture is a blank Texture2D.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url) { }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public void Dispose() { }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
	// Only named by a `using` in the game's scripts.
	internal static class Placeholder { }
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Only logs; Unity's CustomEvent sends the event and returns an AnalyticsResult.
			Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback; }

	/// <summary>Ad service stand-in: always ready; a shown video plays nothing and reports Finished.</summary>
	public static class Advertisement
	{
		public static bool IsReady() { return true; }
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
