// The host's start: registers the scene builders, loads "splash" and runs the player loop on
// commands read from standard input, one a line, until the input ends or the game quits; the prefs
// are written when the app closes, as the engine writes them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// The engine's runtime formats dates and numbers invariantly; the language comes from LANG.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Host.Reset();
		Scenes.Register();
		Host.sceneLoaded = name => Console.WriteLine("Scene " + name);
		Host.LoadScene("splash");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0)
			{
				try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException) { Console.WriteLine("Incomplete command " + line); }
			}
		PlayerPrefs.Save();
	}

	/// <summary>The scene object of that name, the active one first.</summary>
	public static GameObject Find(string name)
	{
		return GameObject.Find(name) ?? Host.SceneObjects().FirstOrDefault(o => o.name == name);
	}

	public static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				Click(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "press":
			case "release":
				if (UICamera.fallThrough == null) Console.WriteLine("Nothing takes the touch");
				else UICamera.fallThrough.SendMessage("OnPress", words[0] == "press");
				break;
			case "charge":
				IT_Gesture.Charge(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / 100);
				break;
			case "key":
				if (Enum.TryParse(words[1], out KeyCode key)) Input.Release(key);
				else Console.WriteLine("Unknown key " + words[1]);
				break;
			case "pause":
			case "resume":
				Host.BroadcastAll("OnApplicationPause", words[0] == "pause");
				break;
			case "show":
				GameObject go = Find(words[1]);
				UILabel label = go == null ? null : go.GetComponent<UILabel>();
				Console.WriteLine(go == null ? "No object " + words[1] : words[1] + (go.activeInHierarchy ? " active" : " inactive") + (label != null ? " \"" + label.text + "\"" : ""));
				break;
			default:
				Console.WriteLine("Unknown command " + words[0]);
				break;
		}
	}

	/// <summary>What a wired NGUI button does: calls the public method of the object's component that has it.</summary>
	static void Click(string objectName, string method, string argument)
	{
		GameObject go = GameObject.Find(objectName);
		var target = (go == null ? new Component[0] : go.GetComponents<Component>())
			.Select(c => (c, m: c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)))
			.FirstOrDefault(p => p.m != null);
		if (target.m == null)
		{
			Console.WriteLine(go == null ? "No active object " + objectName : "No method " + method + " on " + objectName);
			return;
		}
		object[] args = target.m.GetParameters().Length == 0 ? null : new object[] { argument == null ? null : Find(argument) };
		try { target.m.Invoke(target.m.IsStatic ? null : target.c, args); }
		catch (TargetInvocationException ex) { Host.Log(ex.InnerException); }
	}
}
