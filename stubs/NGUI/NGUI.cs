// Stand-in for the NGUI plugin: widgets keep their values (nothing is drawn), grids list and lay
// out their children, tweeners drive a factor over their duration on unscaled time, and
// Localization reads Resources/Localization.txt (CSV: KEY,English,Spanish,Portuguese).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	public int depth;
}

public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { public float fillAmount = 1; }
public class UITexture : UIWidget { public Texture mainTexture; }
public class UIPanel : MonoBehaviour { }
public class UIButton : MonoBehaviour { public bool isEnabled = true; }
public class UIToggle : MonoBehaviour { public bool startsActive; }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public List<Transform> GetChildList() { return Enumerable.Range(0, transform.childCount).Select(transform.GetChild).ToList(); }
	/// <summary>Lays the active children out in a row.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in GetChildList().Where(t => t.gameObject.activeSelf)) t.localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;
	/// <summary>
	/// Only records the target; NGUI's UICenterOnChild also springs the scroll view's panel so that
	/// the target ends up centered.
	/// </summary>
	public void CenterOn(Transform target) { centeredObject = target.gameObject; }
}

public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float tweenFactor;
	/// <summary>Called when a forward play reaches its end.</summary>
	public Action onFinished;
	bool playing;

	public void PlayForward() { playing = true; }
	public void ResetToBeginning() { tweenFactor = 0; OnUpdate(0); }
	protected virtual void OnUpdate(float factor) { }

	void Update()
	{
		if (!playing) return;
		// Each Update adds a fixed 1/60 s over the duration, whatever the frame took; NGUI's
		// tweener steps by the frame's delta time.
		tweenFactor = Math.Min(1, tweenFactor + 1f / 60 / duration);
		OnUpdate(tweenFactor);
		if (tweenFactor < 1) return;
		playing = false;
		onFinished?.Invoke();
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 0;
	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from + (to - from) * factor;
	}
}

public static class UICamera
{
	/// <summary>Gets the touches that no widget takes.</summary>
	public static GameObject fallThrough;
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : (T)go.GetComponentInParent(typeof(T));
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var child = (GameObject)Host.Clone(prefab, null, null, parent.transform);
		child.transform.localPosition = Vector3.zero;
		return child;
	}
}

public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages;
	static string _language = "English";

	public static string language
	{
		get { return _language; }
		// Only stores the name; NGUI's setter also switches the loaded language and tells the
		// labels to localize again.
		set { _language = value; }
	}

	public static string Get(string key)
	{
		if (table == null) Load();
		int column = Array.IndexOf(languages, _language);
		return table.TryGetValue(key, out string[] row) && column > 0 && column < row.Length ? row[column] : key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		languages = new string[0];
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(file)) return;
		string[] lines = File.ReadAllLines(file);
		languages = Split(lines[0]);
		foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
		{
			string[] row = Split(line);
			table[row[0]] = row.Select(v => v.Replace("\\n", "\n")).ToArray();
		}
	}

	static string[] Split(string line)
	{
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
