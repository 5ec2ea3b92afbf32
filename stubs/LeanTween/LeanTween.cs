// Stand-in for the LeanTween plugin: move (to a point or along cubic Bezier segments of 4 points
// each), moveY and scale, with setOnComplete and setLoopPingPong. Tweens advance each frame on
// scaled time, driven by an updater object kept across scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
	internal GameObject target;
	internal Func<float, Vector3> at;
	internal Action<GameObject, Vector3> apply;
	internal float duration, elapsed;
	internal bool pingPong, backwards;
	internal Action onComplete;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; return this; }
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject updater;

	static LeanTween() { Host.resets += () => tweens.Clear(); }

	static LTDescr Add(GameObject go, float time, Vector3 from, Func<float, Vector3> at, Action<GameObject, Vector3> apply)
	{
		if (updater == null)
		{
			updater = new GameObject("~LeanTween");
			updater.AddComponent<Updater>();
			UnityEngine.Object.DontDestroyOnLoad(updater);
		}
		var d = new LTDescr { target = go, duration = time, at = at, apply = apply };
		tweens.Add(d);
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Vector3 from = go.transform.position;
		return Add(go, time, from, t => Lerp(from, to, t), (g, v) => g.transform.position = v);
	}

	/// <summary>
	/// Each group of four points here gets an equal share of the time, whatever its length, whereas
	/// LeanTween spreads the time along a path by segment length.
	/// </summary>
	public static LTDescr move(GameObject go, Vector3[] path, float time)
	{
		int segments = path.Length / 4;
		return Add(go, time, path[0], t =>
		{
			float u = t * segments;
			int s = Math.Min((int)u, segments - 1);
			float k = u - s, m = 1 - k;
			Vector3 p0 = path[s * 4], p1 = path[s * 4 + 1], p2 = path[s * 4 + 2], p3 = path[s * 4 + 3];
			return p0 * (m * m * m) + p1 * (3 * m * m * k) + p2 * (3 * m * k * k) + p3 * (k * k * k);
		}, (g, v) => g.transform.position = v);
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		Vector3 from = go.transform.position;
		return Add(go, time, from, t => new Vector3(from.x, from.y + (to - from.y) * t, from.z), (g, v) => g.transform.position = new Vector3(g.transform.position.x, v.y, g.transform.position.z));
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = go.transform.localScale;
		return Add(go, time, from, t => Lerp(from, to, t), (g, v) => g.transform.localScale = v);
	}

	internal static void Tick(float delta)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.target == null) { tweens.Remove(d); continue; }
			d.elapsed += delta;
			float t = d.duration <= 0 ? 1 : Math.Min(1, d.elapsed / d.duration);
			d.apply(d.target, d.at(d.backwards ? 1 - t : t));
			if (t < 1) continue;
			if (d.pingPong) { d.elapsed = 0; d.backwards = !d.backwards; continue; }
			tweens.Remove(d);
			d.onComplete?.Invoke();
		}
	}

	class Updater : MonoBehaviour
	{
		void Update() { Tick(Time.deltaTime); }
	}
}
