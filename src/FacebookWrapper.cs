/*
 * A single persistent Unity component wraps the Facebook SDK for login, feed posts, scores and
 * achievements, and builds NGUI leaderboard and achievement panels from Graph API replies. Init
 * starts the SDK, and SetInit logs in again silently if an earlier login was recorded in
 * PlayerPrefs. The LoginAndLeaderBoard, LoginAndAchievements and publishFeed paths store a pending
 * action in callBack, and LoginCallback runs it once login succeeds. The achievement caches are
 * filled by asynchronous replies and read by GiveAchievement and the board builders. The two board
 * flags stop a panel from being rebuilt until ResetVars clears them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookWrapper : MonoBehaviour {

	/// <summary>
	/// Holds the fields of one share post. PostFeed writes them and publishFeed reads them, so a
	/// post that waits for login uses the values set last.
	/// </summary>
	public class Feed
	{
		//Para compartir en Facebook
		string _linkCaption;
		string _picture;
		string _linkName;
		string _linkDescription;
		string _link;
		string _actionLink;
		string _actionName;


		public string linkCaption {
			get {
				return this._linkCaption;
			}
			set {
				_linkCaption = value;
			}
		}

		public string picture {
			get {
				return this._picture;
			}
			set {
				_picture = value;
			}
		}

		public string linkName {
			get {
				return this._linkName;
			}
			set {
				_linkName = value;
			}
		}

		public string linkDescription {
			get {
				return this._linkDescription;
			}
			set {
				_linkDescription = value;
			}
		}

		public string link {
			get {
				return this._link;
			}
			set {
				_link = value;
			}

		}

		public string actionLink {
			get {
				return this._actionLink;
			}
			set {
				_actionLink = value;
			}
		}

		public string actionName {
			get {
				return this._actionName;
			}
			set {
				_actionName = value;
			}
		}


	}

	/// <summary>
	/// Start registers every value here, and GiveAchievement looks each one up with the dictionary
	/// indexer, so an unregistered value would throw KeyNotFoundException.
	/// </summary>
	public enum achievementName
	{
		Survivor,
		ANewButcher,
		GasLeak,
		Insomnia,
		TooSlowForMe,
		ThatsGottaHurt,
		KangarooPig,
		Headache,
		BonAppetit,
	};

	/// <summary>
	/// Set by the first Awake, or found lazily by the instance getter.
	/// </summary>
	private static FacebookWrapper _instance;

	private Feed myFeed;
	/// <summary>
	/// Pending action that OnLoggedIn runs once after a successful login and then clears.
	/// </summary>
	private System.Action _callBack;
	public GameObject textureHighScore;
	public GameObject labelHighScore;
	public GameObject achievementWidget;
	public GameObject labelLoading;

	public float myHighScore = 0f;
	/// <summary>
	/// Starts true, so no achievement board is built until ResetVars sets it false; the score flag
	/// starts false, so the first GetLeaderBoard builds.
	/// </summary>
	private bool achievementBoardMaked = true;
	private bool scoreBoardMaked = false;
	private GameObject buttonClicked;
	private bool buttonHide;

	/// <summary>
	/// Ids of the app's achievements, added only when not already present.
	/// </summary>
	private List<string> allAchievements = new List<string>();
	/// <summary>
	/// Ids the player has earned; they are only tested with Contains.
	/// </summary>
	private List<string> myAchievements = new List<string>();
	/// <summary>
	/// Maps an achievement id to title, description and image URL, in that order.
	/// </summary>
	private Dictionary<string,string[]> gameAchievements = new Dictionary<string, string[]>();

	/// <summary>
	/// Maps each enum value to its registration URL (index 0, sent in the POST) and its id (index
	/// 1, compared with ids from the API).
	/// </summary>
	private Dictionary<achievementName, string[]> achievements = new Dictionary<achievementName, string[]> () {
	};

	public void Start(){
		// id unico para cada achievement: fija
		RegisterAchievement (achievementName.Survivor, "https://www.studio.example/bondiola/Survivor.php", "691998100913526");
		RegisterAchievement (achievementName.ANewButcher, "https://www.studio.example/bondiola/ANewButcher.php", "747752125314935");
		RegisterAchievement (achievementName.GasLeak, "https://www.studio.example/bondiola/GasLeak.php", "777038462373582");
		RegisterAchievement (achievementName.Insomnia, "https://www.studio.example/bondiola/Insomnia.php", "806370679410854");
		RegisterAchievement (achievementName.TooSlowForMe, "https://www.studio.example/bondiola/TooSlowForMe.php", "815553338494008");
		RegisterAchievement (achievementName.ThatsGottaHurt, "https://www.studio.example/bondiola/ThatsGottaHurt.php", "889066414459913");
		RegisterAchievement (achievementName.KangarooPig, "https://www.studio.example/bondiola/KangarooPig.php", "912242825474507");
		RegisterAchievement (achievementName.Headache, "https://www.studio.example/bondiola/Headache.php", "937813142926923");
		RegisterAchievement (achievementName.BonAppetit, "https://www.studio.example/bondiola/BonAppetit.php", "1014054641941647");
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if the same name is registered twice.
	/// </summary>
	private void RegisterAchievement(achievementName name, string url, string id){
		achievements.Add (name,new string[2]);
		achievements[name][0] = url;
		achievements[name][1] = id;
	}

	/// <summary>
	/// Does nothing unless ResetVars cleared the flag. It shows a loading label, empties both
	/// caches and chains two requests: the app's achievements first, then the player's. The board
	/// is built in the inner callback, after both lists are filled.
	/// </summary>
	private void PrepareAchievementsBoard(){
		if(!achievementBoardMaked){
			if(buttonHide){
				buttonClicked.SetActive(false);
			}
			GameObject tmpLabel = NGUITools.AddChild(GameObject.Find("PanelAchievements"), labelLoading);
			gameAchievements.Clear ();
			myAchievements.Clear ();

			// The locale parameter makes titles and descriptions come back in the player's
			// language.
			FB.API ("/"+FB.AppId+"/achievements?fields=data&locale="+LanguageManager.locale, HttpMethod.GET, (FBResult r) => {
				var dict = Facebook.MiniJSON.Json.Deserialize(r.Text) as Dictionary<string, object>;
				
				var data = dict["data"] as List<object>;
				for (int i=0; i<data.Count; i++) {
					var info = data[i] as Dictionary<string, object>;
					
					// Only the first image entry is used as the icon.
					var image = info["image"] as List<object>;
					var info2 = image[0] as Dictionary<string, object>;

					if(!allAchievements.Contains(info["id"].ToString ())){
						allAchievements.Add(info["id"].ToString ());
					}

					// The first entry for an id is kept, and any later duplicate is ignored.
					if(!gameAchievements.ContainsKey(info["id"].ToString())){
						gameAchievements.Add(info["id"].ToString(), new string[3]);
						gameAchievements[info["id"].ToString()][0] = info["title"].ToString();
						gameAchievements[info["id"].ToString()][1] = info["description"].ToString();
						gameAchievements[info["id"].ToString()][2] = info2["url"].ToString();
					}
				}

				FB.API("/me/achievements?fields=data&locale="+LanguageManager.locale, HttpMethod.GET, (FBResult r2) => {
					dict = Facebook.MiniJSON.Json.Deserialize(r2.Text) as Dictionary<string, object>;						
					var data2 = dict["data"] as List<object>;	
					for(int i=0;i<data2.Count;i++){
						var info3 = data2[i] as Dictionary<string, object>;
						// Each earned entry nests its id under data.achievement.
						var data3 = info3["data"] as Dictionary<string, object>;
						var achievement2 =  data3["achievement"] as Dictionary<string, object>;

						myAchievements.Add(achievement2["id"].ToString());
					}

					tmpLabel.SetActive(false);
					MakeAchievementsBoard();//Lo pongo aca para asegurarme que arranque despues de todo
				});

			});
		}
	}

	/// <summary>
	/// Uses the same parsing as the board's first request, without a locale, and then chains
	/// GetMyAchievements. After login, both caches are ready for GiveAchievement and
	/// AchievementCallback. Existing entries are never overwritten, so titles stay in the language
	/// that loaded first.
	/// </summary>
	private void GetGameAchievements(){
		FB.API ("/"+FB.AppId+"/achievements?fields=data", HttpMethod.GET, (FBResult r) => {
			var dict = Facebook.MiniJSON.Json.Deserialize(r.Text) as Dictionary<string, object>;
					
			var data = dict["data"] as List<object>;
			for (int i=0; i<data.Count; i++) {
				var info = data[i] as Dictionary<string, object>;
						
				var image = info["image"] as List<object>;
				var info2 = image[0] as Dictionary<string, object>;

				if(!allAchievements.Contains(info["id"].ToString ())){
					allAchievements.Add(info["id"].ToString ());
				}
						
				if(!gameAchievements.ContainsKey(info["id"].ToString())){
					gameAchievements.Add(info["id"].ToString(), new string[3]);
					gameAchievements[info["id"].ToString()][0] = info["title"].ToString();
					gameAchievements[info["id"].ToString()][1] = info["description"].ToString();
					gameAchievements[info["id"].ToString()][2] = info2["url"].ToString();
				}
			}
			GetMyAchievements();
		});
	}

	/// <summary>
	/// Appends to myAchievements without clearing it first.
	/// </summary>
	private void GetMyAchievements(){
		FB.API("/me/achievements?fields=data&locale="+LanguageManager.locale, HttpMethod.GET, (FBResult r) => {
			var dict = Facebook.MiniJSON.Json.Deserialize(r.Text) as Dictionary<string, object>;
			var data = dict["data"] as List<object>;
			for(int i=0;i<data.Count;i++){
				var info = data[i] as Dictionary<string, object>;
				var data2 = info["data"] as Dictionary<string, object>;
				var achievement =  data2["achievement"] as Dictionary<string, object>;
				myAchievements.Add(achievement["id"].ToString());
			}
		});
	}

	/// <summary>
	/// Skips the call when logged out or when the id was already earned. For Survivor it posts
	/// achievements[Survivor][0], and on reply it records achievements[Survivor][1].
	/// </summary>
	public void GiveAchievement(achievementName achievement){
		if(isLoggedIn && !myAchievements.Contains(achievements[achievement][1])){
			Dictionary<string,string> dictionary = new Dictionary<string, string>{{"achievement", achievements[achievement][0]}};
			FB.API("/me/achievements", HttpMethod.POST, (FBResult r)=>{
				AchievementCallback(r, achievement);
			}, dictionary);
		}
	}
	

	
	/// <summary>
	/// Any non-null result counts as granted. Recording the id makes later GiveAchievement calls
	/// skip it. The popup title needs the id to be in gameAchievements already. The object is
	/// turned off, both tweens are reset and then it is turned back on, so the animation replays
	/// from the start; this needs at least two UITweener components.
	/// </summary>
	private void AchievementCallback(FBResult result, achievementName name){
		if(result != null){
			myAchievements.Add(achievements[name][1]);

			GameObject aux = GameObject.Find("WinAchievement");
			aux.transform.FindChild("Sprite/Title").GetComponent<UILabel>().text = gameAchievements[achievements[name][1]][0];
			UITweener[] tw = aux.GetComponents<UITweener>();
			aux.SetActive(false);
			tw[0].ResetToBeginning();
			tw[1].ResetToBeginning();
			aux.SetActive(true);
			tw[0].PlayForward();
			tw[1].PlayForward();
		}
	}

	/// <summary>
	/// Lets both boards be built again on the next request.
	/// </summary>
	public void ResetVars(){
		scoreBoardMaked = false;
		achievementBoardMaked = false;
	}

	
	/// <summary>
	/// The first instance survives scene loads, and later copies destroy their GameObject. myFeed
	/// is created before that check runs.
	/// </summary>
	public void Awake(){
	
		myFeed = new Feed ();
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
		} else {
			if(this != _instance){
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Finds the component in the scene if Awake has not assigned it yet.
	/// </summary>
	public static FacebookWrapper instance {
		get {
			if(_instance == null)
			{
				_instance = FindObjectOfType<FacebookWrapper>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	
	public bool isLoggedIn{
		get{ return FB.IsLoggedIn;}
	}

	public System.Action callBack {
		get {
			return this._callBack;
		}
		set {
			_callBack = value;
		}
	}

	/// <summary>
	/// SetInit runs once the SDK is ready, and OnHideUnity handles the SDK overlay.
	/// </summary>
	public void Init(){
		FB.Init(SetInit, OnHideUnity);
	}

	public void PostFeed(string linkCaption, string picture, string linkName, string linkDescription, string link, string actionLink, string actionName)
	{
		myFeed.linkCaption = linkCaption;
		myFeed.picture = picture; 
		myFeed.linkName = linkName;
		myFeed.linkDescription = linkDescription; 
		myFeed.link = link; 
		myFeed.actionLink = actionLink; 
		myFeed.actionName = actionName;

		publishFeed ();
	}
	
	/// <summary>
	/// When logged out it stores itself as callBack, so LoginCallback publishes the stored myFeed
	/// after login. Unused parameters are passed as empty strings or null.
	/// </summary>
	private void publishFeed()
	{
		if(!isLoggedIn)
		{
			callBack = this.publishFeed;
			FacebookLogin();
		}				
		else if(isLoggedIn)
		{
			FB.Feed(toId: string.Empty, link: myFeed.link, linkName: myFeed.linkName, linkCaption: myFeed.linkCaption, picture: myFeed.picture, 
			        mediaSource: string.Empty, linkDescription: myFeed.linkDescription, actionName: myFeed.actionName, 
			        actionLink: myFeed.actionLink, reference: string.Empty, properties: null, 
			        callback: null);
		}
	}

	public void PublishScore(float amount){
		// Only posts when the score beats myHighScore, as loaded by GetMyHighScore or last posted.
		// Zero or negative scores are never sent.
		if(isLoggedIn && amount > 0 && amount > myHighScore){
			Dictionary<string,string> dictionary = new Dictionary<string, string>();
			// Example: with myHighScore at 120, PublishScore(150) posts "150" and sets 150 on
			// reply; PublishScore(100) sends nothing.
			dictionary["score"] = amount.ToString();
			FB.API("/me/scores", HttpMethod.POST, (FBResult r)=>{
				// The reply is not inspected, so any response updates the local high score.
				myHighScore = amount;
				}, dictionary);
		}
	}

	/// <summary>
	/// Requests three permissions and sends the result to LoginCallback.
	/// </summary>
	private void FacebookLogin(){
		FB.Login ("email,publish_actions,user_friends", LoginCallback);
	}

	/// <summary>
	/// Used for silent re-login at startup. It loads the score and achievements but never runs
	/// callBack.
	/// </summary>
	public void SimpleLogin(){
		FB.Login ("email,publish_actions,user_friends", (r) => {
						if(FB.IsLoggedIn){
							GetMyHighScore();
							GetGameAchievements();
						}
				}); 
	}

	/// <summary>
	/// The button and hide flag are stored for GetLeaderBoard, which may run later after login.
	/// </summary>
	public void LoginAndLeaderBoard(GameObject myButtonClicked, bool hide){
		callBack = this.GetLeaderBoard;
		buttonClicked = myButtonClicked;
		buttonHide = hide;

		if (!isLoggedIn) {
			FacebookLogin ();
		} else {
			callBack.Invoke ();
		}
	}

	/// <summary>
	/// When already logged in it calls the board directly, and callBack stays set.
	/// </summary>
	public void LoginAndAchievements(GameObject myButtonClicked, bool hide){
		callBack = this.PrepareAchievementsBoard;
		buttonClicked = myButtonClicked;
		buttonHide = hide;
		
		if (!isLoggedIn) {
			FacebookLogin ();
		} else {
			PrepareAchievementsBoard ();
		}
	}

	/// <summary>
	/// On success it stores the flag that PreviousLogin reads at the next launch, starts the
	/// asynchronous loads and then runs the pending action, which can start before those loads
	/// finish.
	/// </summary>
	private void LoginCallback(FBResult result)
	{
		if(isLoggedIn)
		{
			PlayerPrefs.SetInt("FacebookLogin", 1);
			PlayerPrefs.Save ();

			GetMyHighScore();
			GetGameAchievements();
			OnLoggedIn(callBack);
		}
	}
	
	/// <summary>
	/// callBack must have been set before login, because invoking null throws
	/// NullReferenceException.
	/// </summary>
	private void OnLoggedIn(System.Action myCallBack)
	{	
		myCallBack.Invoke();

		callBack = null;
	}

	/// <summary>
	/// Enables the component, reports app activation and logs in again only when PreviousLogin
	/// allows it.
	/// </summary>
	private void SetInit(){
		this.enabled = true;
		FB.ActivateApp ();

		if(PreviousLogin()){
			instance.SimpleLogin();
		}
	}
	
	/// <summary>
	/// Pauses game time while the SDK overlay hides the game and resumes it afterwards.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// The flag is set inside the loop, so with an empty gameAchievements it stays false and a
	/// later call can retry. Unearned entries are drawn at half alpha. Each icon loads in its own
	/// coroutine, and the grid is repositioned once after all rows are added.
	/// </summary>
	public void MakeAchievementsBoard(){
		if(!achievementBoardMaked && isLoggedIn){
			GameObject parent = GameObject.Find("AchievementsGrid");
			foreach(var key in gameAchievements.Keys){
				if(!achievementBoardMaked){
					achievementBoardMaked = true;
				}
				GameObject child = NGUITools.AddChild(parent, achievementWidget);
				if(!myAchievements.Contains(key)){
					child.GetComponent<UIWidget>().alpha = 0.5f;
				}
				child.transform.FindChild("Title").GetComponent<UILabel>().text = gameAchievements[key][0];
				child.transform.FindChild("Desc").GetComponent<UILabel>().text = gameAchievements[key][1];
				StartCoroutine(LoadRemoteAchievementPicture(gameAchievements[key][2],child.transform.FindChild("Image")));
				Debug.Log("agrego uno");
			}
			parent.GetComponent<UIGrid>().Reposition();
		}
	}

	/// <summary>
	/// Sets the flag first, so a second call does nothing. Rows without a "user" key are skipped.
	/// Each kept row adds a picture texture and a label.
	/// </summary>
	private void MakeScoreBoard(string result){
		if(!scoreBoardMaked){
			scoreBoardMaked = true;	

			GameObject parent = GameObject.Find("HighScoresGrid");

			var dict = Facebook.MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
			var data = dict["data"] as List<object>;
			for(int i=0;i<data.Count;i++){
				var scoreResult = data[i] as Dictionary<string,object>;
				if(scoreResult.ContainsKey("user")){
					var scoreRow = scoreResult["user"] as Dictionary<string, object>;
					var child = NGUITools.AddChild(parent, textureHighScore);
					var aux =NGUITools.AddChild(parent, labelHighScore);
					if(scoreRow["id"].ToString() == FB.UserId){
						scoreRow["name"] = Localization.Get("labelMe");
					}
					// Keeps only the first word of the name: "Ana Perez" with score 300 becomes
					// "Ana - 300".
					aux.GetComponent<UILabel>().text = scoreRow["name"].ToString().Split(" "[0])[0]+" - "+scoreResult["score"];
					aux.GetComponent<UILabel>().depth = 21;
					// Fetches a 180 by 180 profile picture per row, then loads it in a coroutine.
					FB.API(Util.GetPictureURL(scoreRow["id"].ToString(),  180, 180), HttpMethod.GET, delegate(FBResult re) {
						string url = Util.DeserializePictureURLString(re.Text);
						StartCoroutine(LoadRemotePicture(url,child,parent));
					});
					parent.GetComponent<UIGrid>().Reposition();
				}
			}
		}
	}

	//Para la foto del high score
	IEnumerator LoadRemotePicture(string url, GameObject child, GameObject parent) {
		// Waits for the download, applies the texture and repositions the grid again now that the
		// image is in place.
		WWW www = new  WWW(url);
		
		yield return www;
		
		child.GetComponent<UITexture>().mainTexture = www.texture;
		www.Dispose();
		parent.GetComponent<UIGrid>().Reposition();


	}	
	

	
	/// <summary>
	/// Same download step for achievement icons, without repositioning.
	/// </summary>
	IEnumerator LoadRemoteAchievementPicture(string url, Transform child) {
		WWW www = new  WWW(url);
		
		yield return www;
		
		child.GetComponent<UITexture>().mainTexture = www.texture;
		www.Dispose();
	}	

	
	/// <summary>
	/// Takes the score from the first returned entry; with no entries, the high score becomes 0.
	/// </summary>
	public void GetMyHighScore(){
		if (isLoggedIn) {
			FB.API("/me/scores?fields=user,score", HttpMethod.GET, (FBResult r) => {
				var dict = Facebook.MiniJSON.Json.Deserialize(r.Text) as Dictionary<string,object>;	
				var data = dict["data"] as List<object>;
				if(data.Count>0){
					var scoreResult = data[0] as Dictionary<string,object>;
					myHighScore =  float.Parse(scoreResult["score"].ToString());
				}
				else{
					myHighScore = 0;
				}
			});	
		} 
	}
	
	/// <summary>
	/// Adds the loading label, hides the clicked button if asked, requests the app's scores and
	/// removes the label when the reply arrives.
	/// </summary>
	public void GetLeaderBoard(){
		if(!scoreBoardMaked && isLoggedIn){
			GameObject tmpLabel = NGUITools.AddChild(GameObject.Find("PanelLeaderboard"), labelLoading);
			if(isLoggedIn){
				if(buttonHide){
					buttonClicked.SetActive(false);
				}
				FB.API ("/"+FB.AppId+"/scores?fields=user.limit(3),score", HttpMethod.GET, (FBResult r) => {
					tmpLabel.SetActive(false);
					MakeScoreBoard(r.Text);
				});
			}
		}
	}

	/// <summary>
	/// True only when an earlier login was stored and the SDK is not logged in yet.
	/// </summary>
	public bool PreviousLogin(){
		if(PlayerPrefs.GetInt("FacebookLogin") == 1 && !isLoggedIn){
			return true;
		}
		return false;
	}
}
