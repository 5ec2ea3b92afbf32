// Stand-in for the Facebook SDK and its Graph server (a sign-in service: plain, with a small
// store). Init answers at the next frame, as the SDK's own initialisation does, and Login at once; FB.API answers the Graph paths the game asks from an
// in-memory store seeded from graph.json: the app, its one user, two friends with scores and the
// app's achievements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST }

public class FBResult
{
	public FBResult(string text) { Text = text; }
	public string Text { get; private set; }
}

public static class FB
{
	class Person { public string id { get; set; } public string name { get; set; } public int? score { get; set; } }
	class Achievement { public string id { get; set; } public string url { get; set; } public string title { get; set; } public string description { get; set; } public string image { get; set; } }
	class Graph { public string appId { get; set; } public Person user { get; set; } public List<Person> friends { get; set; } public List<Achievement> achievements { get; set; } }

	static Graph graph;
	static List<string> won;

	/// <summary>Each Graph query asked, and each feed post, in order.</summary>
	public static List<string> queries = new List<string>();
	public static List<Dictionary<string, string>> feeds = new List<Dictionary<string, string>>();

	static FB() { Host.resets += Load; Load(); }

	static void Load()
	{
		graph = JsonSerializer.Deserialize<Graph>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "graph.json")));
		won = new List<string>();
		queries.Clear();
		feeds.Clear();
		IsLoggedIn = false;
	}

	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return graph.appId; } }
	public static string UserId { get { return IsLoggedIn ? graph.user.id : ""; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null) Host.later.Add(() => onInitComplete());
	}

	/// <summary>
	/// This has an empty body in this stub; the SDK's ActivateApp logs an app activation event.
	/// </summary>
	public static void ActivateApp() { }

	/// <summary>
	/// The SDK opens a sign-in dialog and calls back later. Here the user is logged in at once, the
	/// scope is ignored, and the callback runs before Login returns.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		Debug.Log("FB.Login " + graph.user.name);
		callback?.Invoke(new FBResult("{\"user_id\":\"" + graph.user.id + "\"}"));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionLink = "", string actionName = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		feeds.Add(new Dictionary<string, string> { { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption },
			{ "linkDescription", linkDescription }, { "picture", picture }, { "actionLink", actionLink }, { "actionName", actionName } });
		Debug.Log("FB.Feed " + linkCaption);
		callback?.Invoke(new FBResult("{\"id\":\"post\"}"));
	}

	/// <summary>
	/// The SDK sends the request to the Graph server and calls back when it answers. Here the
	/// answer comes from the in-memory store before API returns, and anything after "?" in the
	/// query is dropped.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		queries.Add(method + " " + query);
		string text = JsonSerializer.Serialize(Answer(query.Split('?')[0], method, formData ?? new Dictionary<string, string>()));
		callback?.Invoke(new FBResult(text));
	}

	static object Entry(Person p) { return new { user = new { p.id, p.name }, score = p.score }; }

	static object Answer(string path, HttpMethod method, Dictionary<string, string> form)
	{
		object error = new { error = new { message = "Unsupported request: " + method + " " + path } };
		string[] parts = path.Trim('/').Split('/');
		if (parts.Length != 2) return error;
		if (parts[1] == "picture")
			return new { data = new { url = "https://graph.example/" + parts[0] + "/picture.jpg", is_silhouette = false } };
		if (parts[0] == graph.appId && method == HttpMethod.GET)
		{
			if (parts[1] == "achievements")
				return new { data = graph.achievements.Select(a => new { a.id, a.url, a.title, a.description, image = new[] { new { url = a.image } } }) };
			if (parts[1] == "scores")
				return new { data = new[] { graph.user }.Concat(graph.friends).Where(p => p.score.HasValue).OrderByDescending(p => p.score).Select(Entry) };
			return error;
		}
		if (parts[0] != "me") return error;
		if (!IsLoggedIn) return new { error = new { message = "An active access token must be used" } };
		if (parts[1] == "achievements" && method == HttpMethod.GET)
			return new { data = graph.achievements.Where(a => won.Contains(a.id)).Select(a => new { data = new { achievement = new { a.id, a.url, a.title } } }) };
		if (parts[1] == "achievements" && method == HttpMethod.POST)
		{
			Achievement a = graph.achievements.FirstOrDefault(x => form.TryGetValue("achievement", out string url) && x.url == url);
			if (a == null) return error;
			if (!won.Contains(a.id)) won.Add(a.id);
			return new { success = true };
		}
		if (parts[1] == "scores" && method == HttpMethod.GET)
			return new { data = new[] { graph.user }.Where(p => p.score.HasValue).Select(Entry) };
		if (parts[1] == "scores" && method == HttpMethod.POST)
		{
			graph.user.score = int.Parse(form["score"]);
			return new { success = true };
		}
		return error;
	}
}

namespace Facebook
{
	public static class Util
	{
		public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
		{
			return "/" + facebookID + "/picture?redirect=false" + (width.HasValue ? "&width=" + width : "") + (height.HasValue ? "&height=" + height : "");
		}

		public static string DeserializePictureURLString(string response)
		{
			var dict = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
			return ((dict["data"] as Dictionary<string, object>)["url"]).ToString();
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>Hands on to System.Text.Json: objects, lists, strings, long, double, bool.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
