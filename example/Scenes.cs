// The host's part: builds each scene's objects in code, as the scene files would, with only the
// objects the scripts look up or are wired to. The art is missing: public fields left empty get a
// blank object of their type, named after the field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects and their wiring in code. Register must run before Host loads a
/// scene by one of these names; Program calls it before loading "splash". Each builder makes its
/// objects through Make or Prefab, so that they are recorded for Fill.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The names given here are the ones Host.LoadScene is asked for. Loading any other name is
	/// left to Host.
	/// </summary>
	public static void Register()
	{
		Register("splash", Splash);
		Register("menu", Menu);
		Register("loading", Loading);
		Register("juego", Juego);
	}

	/// <summary>
	/// Wraps a builder. Each object the builder recorded then has its empty public Object fields
	/// filled, but only on components whose type sits in the same assembly as IA. Components from
	/// other assemblies are left as the builder set them.
	/// </summary>
	static void Register(string name, Action build)
	{
		Host.RegisterScene(name, () =>
		{
			build();
			// Works on a snapshot because Fill calls Make, which adds to built; changing the list
			// while looping over it would throw. This also means the blank objects Fill makes are
			// never filled themselves.
			foreach (GameObject go in built.ToArray())
				foreach (Component c in go.GetComponents<Component>())
					if (c.GetType().Assembly == typeof(IA).Assembly) Fill(c);
			// Empties the list so the next scene's build starts fresh and doesn't refill or hold
			// on to this scene's objects.
			built.Clear();
		});
	}

	/// <summary>
	/// The objects made by Make or taken by Prefab during the current build. It is shared with the
	/// wrapper in Register, which reads it and then clears it after each build.
	/// </summary>
	static readonly List<GameObject> built = new List<GameObject>();

	/// <summary>
	/// The parent is set before the position, so x and y are local to that parent, and z is always
	/// 0. For example, Make("viewEnd", pig, -2.5f, -0.2f) sits 2.5 left of the pig's origin.
	/// Activation is set last, after the tag.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) go.tag = tag;
		go.SetActive(active);
		built.Add(go);
		return go;
	}

	/// <summary>
	/// Recorded in built just like Make's objects, so a prefab's components also get their empty
	/// fields filled. A null tag leaves the prefab's own tag.
	/// </summary>
	static GameObject Prefab(string name, string tag = null)
	{
		GameObject go = Host.Prefab(name);
		if (tag != null) go.tag = tag;
		built.Add(go);
		return go;
	}

	/// <summary>
	/// An extension method, so a chain such as Make(...).Add&lt;UILabel&gt;() reads in build order.
	/// It does the same as AddComponent.
	/// </summary>
	static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>Gives each public field still empty a blank object of its type, named after the field.</summary>
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Skips fields whose type isn't a UnityEngine.Object, such as numbers, strings or
			// arrays. It also skips fields the builder or Wire has already set, so explicit wiring
			// always wins.
			if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) != null) continue;
			object blank;
			// A GameObject, Transform or Component field gets a new child of the component's
			// object, named after the field. These children go into built, but after the snapshot,
			// so they are not filled in turn.
			if (f.FieldType == typeof(GameObject)) blank = Make(f.Name, c.gameObject);
			else if (f.FieldType == typeof(Transform)) blank = Make(f.Name, c.gameObject).transform;
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) blank = Make(f.Name, c.gameObject).AddComponent(f.FieldType);
			else blank = Activator.CreateInstance(f.FieldType);
			// Only other Object types need naming here, since those made through Make already
			// carry the field's name. Anything else created through Activator needs a public
			// parameterless constructor, or CreateInstance throws.
			if (blank is Object o && !(o is Component) && !(o is GameObject)) o.name = f.Name;
			f.SetValue(c, blank);
		}
	}

	/// <summary>
	/// Both AudioSources are set explicitly and sit on the camera object itself; left empty, Fill
	/// would put each on a separate child instead. The camera is returned so Juego can add IA to
	/// it.
	/// </summary>
	static GameObject MainCamera()
	{
		GameObject cam = Make("MainCamera", tag: "MainCamera");
		cam.Add<Camera>();
		AudioManager audio = cam.Add<AudioManager>();
		audio.sourceSfx = cam.Add<AudioSource>();
		audio.sourceMusic = cam.Add<AudioSource>();
		return cam;
	}

	/// <summary>
	/// Returns the system so callers can keep it in a field. The duration is 1 by default, and
	/// Hero's launchers use 2.
	/// </summary>
	static ParticleSystem Particles(GameObject go, float duration = 1)
	{
		go.Add<Renderer>();
		ParticleSystem ps = go.Add<ParticleSystem>();
		ps.duration = duration;
		return ps;
	}

	/// <summary>
	/// Returned as a Transform because the fields that hold these effects (tExplode, psExplosion,
	/// tPsCoins) are Transforms.
	/// </summary>
	static Transform ParticlePrefab(string name)
	{
		GameObject go = Prefab(name);
		Particles(go);
		go.Add<Particulas>();
		return go.transform;
	}

	/// <summary>
	/// The first scene Program loads. It makes the managers and FacebookWrapper together with the
	/// UI prefabs the wrapper is given.
	/// </summary>
	static void Splash()
	{
		Make("ManagerPrefs").Add<ManagerPrefs>();
		Make("PowerUpsManager").Add<PowerUpsManager>();
		FacebookWrapper fb = Make("FacebookWrapper").Add<FacebookWrapper>();
		fb.labelLoading = Prefab("labelLoading");
		fb.labelLoading.Add<UILabel>().text = "Loading...";
		fb.textureHighScore = Prefab("textureHighScore");
		fb.textureHighScore.Add<UITexture>();
		fb.labelHighScore = Prefab("labelHighScore");
		fb.labelHighScore.Add<UILabel>();
		fb.achievementWidget = Prefab("achievementWidget");
		fb.achievementWidget.Add<UIWidget>();
		Make("Title", fb.achievementWidget).Add<UILabel>();
		Make("Desc", fb.achievementWidget).Add<UILabel>();
		Make("Image", fb.achievementWidget).Add<UITexture>();
		// Only these four prefabs are kept across scene loads; the rest of the splash scene's
		// objects aren't.
		foreach (GameObject prefab in new[] { fb.labelLoading, fb.textureHighScore, fb.labelHighScore, fb.achievementWidget })
			Object.DontDestroyOnLoad(prefab);
		Make("FacebookScript").Add<FacebookScript>();
		Make("Admob").Add<AdScript>();
		GameObject splash = Make("splash");
		splash.Add<Animation>().SetClip("splash", 2);
		splash.Add<splashCode>();
	}

	/// <summary>
	/// Panels such as PanelRate and the gift buttons start inactive. The leaderboard and
	/// achievement grids are each made as a child of their panel.
	/// </summary>
	static void Menu()
	{
		MainCamera();
		GameObject gui = Make("MenuGUI");
		MenuGUI menu = gui.Add<MenuGUI>();
		menu.PanelRate = Make("PanelRate", gui, active: false);
		menu.buttonBonus = Make("buttonBonus", gui, active: false);
		menu.pnlWinBonus = Make("pnlWinBonus", gui, active: false).Add<UIPanel>();
		menu.btnTimeGift = Make("btnTimeGift", gui, active: false);
		menu.lblButtonTimeGift = Make("lblButtonTimeGift", menu.btnTimeGift).Add<UILabel>();
		menu.sprtGiftTime = Make("sprtGiftTime", gui, active: false);
		menu.lblTimeLeft = Make("lblTimeLeft", menu.sprtGiftTime).Add<UILabel>();
		menu.lblMyCoins = Make("lblMyCoins", gui).Add<UILabel>();
		Make("HighScoresGrid", Make("PanelLeaderboard")).Add<UIGrid>();
		Make("AchievementsGrid", Make("PanelAchievements")).Add<UIGrid>();
		Make("SoundControl").Add<SoundControl>();

		MarketManager market = Make("MarketManager").Add<MarketManager>();
		// Each shop grid lives under a centering parent made by ShopGrid. Its buttons are children
		// named from the enum value, for example "skin_" followed by the skin's name.
		market.grdSkinsButtons = ShopGrid("Skins");
		// Indexed by the skin's integer value: a skin with value 2 costs 150. A skin whose value
		// is 7 or more would throw IndexOutOfRangeException.
		int[] skinCosts = { 0, 100, 150, 200, 250, 300, 400 };
		foreach (PigSkin.skinsTypes skin in Enum.GetValues(typeof(PigSkin.skinsTypes)))
		{
			ButtonSkin b = ShopButton("skin_" + skin, market.grdSkinsButtons).Add<ButtonSkin>();
			(b.mySkin, b.cost) = (skin, skinCosts[(int)skin]);
			// Wire runs during the build, before Fill, so Fill only touches the fields Wire left
			// empty.
			Wire(b, menu.lblMyCoins);
		}
		market.grdMeleePowerUps = ShopGrid("Melee");
		// The Helmet costs 0 and the Saw 150; the range list below pairs Burp with 0 and Fire with
		// 150 the same way.
		foreach (var (power, cost) in new[] { (PowerUpsManager.MeleePower.Helmet, 0), (PowerUpsManager.MeleePower.Saw, 150) })
		{
			ButtonBuyPower b = ShopButton("melee_" + power, market.grdMeleePowerUps).Add<ButtonBuyPower>();
			(b.myMeleePower, b.cost) = (power, cost);
			Wire(b, menu.lblMyCoins);
		}
		market.grdRangePowerUps = ShopGrid("Range");
		foreach (var (power, cost) in new[] { (PowerUpsManager.RangePower.Burp, 0), (PowerUpsManager.RangePower.Fire, 150) })
		{
			ButtonBuyPowerRange b = ShopButton("range_" + power, market.grdRangePowerUps).Add<ButtonBuyPowerRange>();
			(b.myRangePower, b.cost) = (power, cost);
			Wire(b, menu.lblMyCoins);
		}
		Make("CenterGridMelee").Add<CenterGridMelee>();
	}

	/// <summary>
	/// Returns the grid, not its "Center" parent, because that is what MarketManager's grid fields
	/// hold.
	/// </summary>
	static UIGrid ShopGrid(string name)
	{
		GameObject center = Make(name + "Center");
		center.Add<UICenterOnChild>();
		return Make(name + "Grid", center).Add<UIGrid>();
	}

	/// <summary>
	/// The children are named like the shop buttons' fields, which is how Wire finds them. The clip
	/// on sprtButtonActive is named "buy".
	/// </summary>
	static GameObject ShopButton(string name, UIGrid grid)
	{
		GameObject button = Make(name, grid.gameObject);
		Make("sprtButtonBuy", button).Add<UIButton>();
		Make("sprtButtonEquip", button).Add<UIButton>();
		Make("sprtButtonActive", button).Add<Animation>().SetClip("buy", 0.5f);
		Make("lblPrice", button).Add<UILabel>();
		return button;
	}

	/// <summary>Points a shop button's fields at its children and the menu's wallet label.</summary>
	static void Wire(MonoBehaviour button, UILabel wallet)
	{
		// A public field whose name matches a direct child gets that child's GameObject, or the
		// child's component of the field's type (which is null if there is none). lblMyCoins is
		// handled apart because the wallet label sits in the menu, not under the button. Any other
		// field is left to Fill.
		foreach (FieldInfo f in button.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Transform child = button.transform.Find(f.Name);
			if (f.Name == "lblMyCoins") f.SetValue(button, wallet);
			else if (child != null) f.SetValue(button, f.FieldType == typeof(GameObject) ? (object)child.gameObject : child.GetComponent(f.FieldType));
		}
	}

	/// <summary>
	/// fillAmount starts at 0 so the loading bar begins empty.
	/// </summary>
	static void Loading()
	{
		MainCamera();
		loadingScene loading = Make("loadingScene").Add<loadingScene>();
		loading.lblProgress = Make("lblProgress").Add<UILabel>();
		loading.sprtLoadingColor = Make("sprtLoadingColor").Add<UISprite>();
		loading.sprtLoadingColor.fillAmount = 0;
	}

	static void Juego()
	{
		GameObject cam = MainCamera();
		// IA sits on the camera object, and most of this scene's objects are handed to its fields.
		IA ia = cam.Add<IA>();
		ia.sprtYellowWarning = Make("yellowWarning", active: false);
		ia.sprtRedWarning = Make("redWarning", active: false);
		ia.conveyorFront = Make("conveyorFront").Add<SkeletonAnimation>();
		// The back belt, up behind the play, carries the dead boxes back right.
		ia.conveyorBack = Make("conveyorBack", x: -10, y: 1.5f).Add<SkeletonAnimation>();
		// The back belt's collider is 42 wide and 1 tall, centred at x -10, y 1.5.
		ia.conveyorBack.gameObject.Add<BoxCollider2D>().size = new Vector2(42, 1);

		// The ground, tagged "piso", is 200 wide with its top edge at -5.0. Its SurfaceEffector2D
		// is what IA gets as effectorConveyor.
		GameObject ground = Make("piso", y: -5.5f, tag: "piso");
		ground.Add<BoxCollider2D>().size = new Vector2(200, 1);
		ia.effectorConveyor = ground.Add<SurfaceEffector2D>();
		GameObject belt = Make("belt", y: -4.6f);
		belt.Add<SpriteRenderer>();
		belt.Add<layers>();

		// The order matters: PigPrefab takes [0] as the explosion, [1] as the beam explosion and
		// [2] as the smoke, and Hero gets [0] as its meat explosion.
		Transform[] blasts = { ParticlePrefab("meatExplosion"), ParticlePrefab("beamExplosion"), ParticlePrefab("smoke") };
		// The pink and yellow pigs share the tag "victima", while the red pig is tagged
		// "victima_loca".
		ia.pPinkPig = PigPrefab<PinkPig>("victima", "victima", PigSkin.pigsTypes.pink, blasts).transform;
		YellowPig yellow = PigPrefab<YellowPig>("ChanchoSalta", "victima", PigSkin.pigsTypes.yellow, blasts);
		// The view line runs leftward from x -0.8 to -2.5 relative to the pig, a span of 1.7 at
		// the same height of -0.2.
		yellow.viewOrigin = Make("viewOrigin", yellow.gameObject, -0.8f, -0.2f).transform;
		yellow.viewEnd = Make("viewEnd", yellow.gameObject, -2.5f, -0.2f).transform;
		yellow.gameObject.Add<GroundCheck>();
		ia.pYellowPig = yellow.transform;
		ia.pRedPig = PigPrefab<RedPig>("ChanchoLoco", "victima_loca", PigSkin.pigsTypes.red, blasts).transform;
		// Both box types share one explosion prefab.
		Transform boxExplosion = ParticlePrefab("boxExplosion");
		ia.pHelmetBox = BoxPrefab<MeleeBox>("MeleeBox", "meleeBox");
		ia.pHelmetBox.GetComponent<MeleeBox>().psExplosion = boxExplosion;
		ia.pBurpBox = BoxPrefab<RangeBox>("RangeBox", "rangeBox");
		ia.pBurpBox.GetComponent<RangeBox>().psExplosion = boxExplosion;

		// The kinematic DeadBox prefab is what the Mincer is given as pfBox.
		GameObject deadBox = Prefab("DeadBox");
		deadBox.Add<Rigidbody2D>().isKinematic = true;
		deadBox.Add<SpriteRenderer>();
		deadBox.Add<BoxCollider2D>();
		deadBox.Add<DeadBox>();
		// The mincer takes what rides the belt into it and a dead hero still in the air; its lip on
		// the belt is low and its mouth above a pig's height, so the crazy pig, which it does not
		// take, climbs over it and runs off.
		GameObject mincerObject = Make("Mincer", x: -8, y: -4.95f);
		mincerObject.Add<BoxCollider2D>().size = new Vector2(3, 0.1f);
		BoxCollider2D mouth = mincerObject.Add<BoxCollider2D>();
		(mouth.offset, mouth.size) = (new Vector2(0, 4.075f), new Vector2(1.5f, 4.75f));
		Mincer mincer = mincerObject.Add<Mincer>();
		mincer.pfBox = deadBox.transform;
		mincer.psBloodEmitter = Particles(Make("psBloodEmitter", mincerObject));

		// The hero's meat explosion is the pigs' explosion, blasts[0].
		Hero(ia, blasts[0]);
		Butcher(ia);
		Alien(ia);
		// The coin bubble starts inactive at x 11, with a trigger circle of radius 1.5.
		ia.goBubbleCoin = Make("BubbleCoin", x: 11, y: -0.5f, active: false);
		ia.goBubbleCoin.Add<Renderer>();
		CircleCollider2D bubble = ia.goBubbleCoin.Add<CircleCollider2D>();
		(bubble.isTrigger, bubble.radius) = (true, 1.5f);
		ia.goBubbleCoin.Add<BubbleCoin>().tPsCoins = ParticlePrefab("coinsParticles");

		GameObject win = Make("WinAchievement");
		// The widget starts fully transparent, and the tween goes from 0 to 1.
		win.Add<UIWidget>().alpha = 0;
		TweenAlpha fadeIn = win.Add<TweenAlpha>();
		(fadeIn.from, fadeIn.to) = (0, 1);
		win.Add<UITweener>();
		Make("Title", Make("Sprite", win)).Add<UILabel>();

		// Runs last because ResetBloodEffect and the GUI's fields belong to the InGameGUI it
		// makes.
		InGame();
	}

	/// <summary>
	/// Every pig gets the same body with rotation frozen. The feet box spans y -0.5 to 0, the body
	/// circle is centred at 0.2 with radius 0.45, and the head circle, centred at 0.6 with radius
	/// 0.6, tops out at 1.2. All three colliders are stored on the Pig.
	/// </summary>
	static T PigPrefab<T>(string name, string tag, PigSkin.pigsTypes type, Transform[] blasts) where T : Pig
	{
		GameObject pig = Prefab(name, tag);
		pig.Add<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		pig.Add<Renderer>();
		pig.Add<SkeletonAnimation>();
		T p = pig.Add<T>();
		(p.pigType, p.defaultAnimation, p.tExplode, p.tBeamExplode, p.tSmoke) = (type, "run", blasts[0], blasts[1], blasts[2]);
		p.footCollider = pig.Add<BoxCollider2D>();
		(p.footCollider.offset, p.footCollider.size) = (new Vector2(0, -0.25f), new Vector2(1.2f, 0.5f));
		p.bodyCollider = pig.Add<CircleCollider2D>();
		(p.bodyCollider.offset, p.bodyCollider.radius) = (new Vector2(0, 0.2f), 0.45f);
		p.headCollider = pig.Add<CircleCollider2D>();
		(p.headCollider.offset, p.headCollider.radius) = (new Vector2(0, 0.6f), 0.6f);
		return p;
	}

	/// <summary>
	/// The box component T is added last, after its body, sprite and collider.
	/// </summary>
	static Transform BoxPrefab<T>(string name, string tag) where T : Component
	{
		GameObject box = Prefab(name, tag);
		box.Add<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		box.Add<SpriteRenderer>();
		box.Add<BoxCollider2D>();
		box.Add<T>();
		return box.transform;
	}

	static void Hero(IA ia, Transform meat)
	{
		// The feet child sits at local y -2, so world y -4.8; its 0.4-tall box reaches down to
		// -5.0, the ground's top edge. The shadow's groundPosition of -2.8 matches the hero's
		// starting y.
		GameObject heroObject = Make("Hero", x: -2, y: -2.8f, tag: "chanchito");
		heroObject.Add<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		heroObject.Add<Renderer>();
		SkeletonAnimation skeleton = heroObject.Add<SkeletonAnimation>();
		skeleton.SetAnimationData("jump", 1);
		skeleton.SetAnimationData("die", 1);
		Hero hero = heroObject.Add<Hero>();
		(hero.yellowWarning, hero.redWarning, hero.pMeatExplosion) = (ia.sprtYellowWarning, ia.sprtRedWarning, meat);
		GameObject head = Make("head", heroObject, 0.3f, -1.5f);
		head.Add<CircleCollider2D>().radius = 0.55f;
		head.Add<HeroHead>();
		GameObject feet = Make("feet", heroObject, 0, -2);
		feet.Add<BoxCollider2D>().size = new Vector2(1.2f, 0.4f);
		feet.Add<GroundCheck>();
		GameObject mouth = Make("mouth", heroObject, 0, -2.2f);
		// Both the burp and fire walls start inactive under the mouth. The burp trigger is 1 wide
		// and 3 tall.
		hero.burpWall = Make("burpWall", mouth, active: false);
		BoxCollider2D burp = hero.burpWall.Add<BoxCollider2D>();
		(burp.isTrigger, burp.size) = (true, new Vector2(1, 3));
		hero.burpWall.Add<BurpWall>();
		hero.fireWall = Make("fireWall", mouth, active: false);
		hero.fireWall.Add<BoxCollider2D>().isTrigger = true;
		hero.fireWall.Add<ChiliWall>();
		hero.psBurpLauncher = Particles(Make("psBurpLauncher", mouth), 2);
		hero.psFireLauncher = Particles(Make("psFireLauncher", mouth), 2);
		ShadowBehaviour shadow = Make("shadow", heroObject).Add<ShadowBehaviour>();
		shadow.gameObject.Add<SpriteRenderer>();
		(shadow.parentObject, shadow.groundPosition) = (heroObject.transform, -2.8f);

		// The saw hangs from its chain in front of the hero; without the chain the blade is gone.
		GameObject saw = Prefab("Saw");
		GameObject chain = Make("chain0", saw);
		// The blade hangs 8.5 below the chain, and the shadow sits at -9.15 under the saw's root.
		// Both tBlade and _transform get the blade's transform.
		GameObject blade = Make("blade", chain, 0, -8.5f);
		blade.Add<Rigidbody2D>().isKinematic = true;
		blade.Add<SpriteRenderer>();
		blade.Add<CircleCollider2D>().radius = 0.8f;
		SawBehaviour sawBehaviour = blade.Add<SawBehaviour>();
		(sawBehaviour.chain0, sawBehaviour.tBlade, sawBehaviour._transform) = (chain, blade.transform, blade.transform);
		sawBehaviour.myShadow = Make("shadow", saw, 0, -9.15f).transform;
		sawBehaviour.psBlood = Make("psBlood", blade, active: false);
		hero.pfSaw = saw.transform;
	}

	static void Butcher(IA ia)
	{
		// The butcher starts inactive at (7.71, 7) with a kinematic body.
		ia.goButcherBoss = Make("Butcher", x: 7.71f, y: 7, active: false, tag: "butcher");
		ia.goButcherBoss.Add<Rigidbody2D>().isKinematic = true;
		// Standing back, the butcher is above the pigs' heads; slid forward, it reaches the hero's.
		BoxCollider2D body = ia.goButcherBoss.Add<BoxCollider2D>();
		(body.offset, body.size) = (new Vector2(0, 0.9f), new Vector2(3.4f, 3));
		ia.goButcherBoss.Add<Renderer>();
		SkeletonAnimation skeleton = ia.goButcherBoss.Add<SkeletonAnimation>();
		skeleton.SetAnimationData("Throw", 1, ("TirarCuchillo", 0.5f));
		skeleton.SetAnimationData("Point", 1);
		skeleton.SetAnimationData("Hit", 1);
		Butcher butcher = ia.goButcherBoss.Add<Butcher>();
		butcher.psHit = Make("psHit", ia.goButcherBoss, active: false);
		GameObject knife = Prefab("knife", "butcherKnife");
		// A gravityScale of 1.5 makes the knife fall one and a half times as fast as plain
		// gravity. The prefab is tagged "butcherKnife".
		knife.Add<Rigidbody2D>().gravityScale = 1.5f;
		knife.Add<BoxCollider2D>().size = new Vector2(0.8f, 0.3f);
		knife.Add<SpriteRenderer>();
		butcher.pfKnife = knife.transform;
	}

	static void Alien(IA ia)
	{
		// The ship starts inactive at y 3.5, and its laser is a kinematic trigger 1.17 below the
		// gun.
		ia.goAlienBonus = Make("alienShip", y: 3.5f, active: false);
		ia.goAlienBonus.Add<Animation>().SetClip("alienShip", 2);
		GameObject gunObject = Make("AlienGun", ia.goAlienBonus);
		GameObject laser = Make("laserBeam", gunObject, 0, -1.17f);
		laser.Add<Rigidbody2D>().isKinematic = true;
		laser.Add<BoxCollider2D>().isTrigger = true;
		laser.Add<LaserBeam>();
		gunObject.Add<AlienGun>()._rigibody2DlaserBeam = laser.GetComponent<Rigidbody2D>();
	}

	static void InGame()
	{
		GameObject guiObject = Make("InGameGUI");
		InGameGUI gui = guiObject.Add<InGameGUI>();
		foreach (string panel in new[] { "pnlPause", "pnlGameOver", "pnlExit", "pnlBoxTutorial", "pnlBurpTutorial", "pnlJumpTutorial", "pnlDoubleJumpTutorial", "pnlButcherTutorial" })
			typeof(InGameGUI).GetField(panel).SetValue(gui, Make(panel, guiObject, active: false));
		foreach (string button in new[] { "btnBurp", "btnHelmet", "psVideoFreeCoins" })
			typeof(InGameGUI).GetField(button).SetValue(gui, Make(button, guiObject, active: false));
		// psVideoFreeCoins is made in the loop above as a plain GameObject and only gets its
		// particle system here.
		Particles(gui.psVideoFreeCoins);
		foreach (string label in new[] { "lblFinalScore", "lblHighScore", "lblCoins" })
			typeof(InGameGUI).GetField(label).SetValue(gui, Make(label, gui.pnlGameOver).Add<UILabel>());
		gui.btnVideoCoins = Make("btnVideoCoins", gui.pnlGameOver, active: false);
		gui.btnVideoHelmet = Make("btnVideoHelmet", gui.pnlGameOver, active: false);
		gui.grdScoresGameOver = Make("grdScoresGameOver", gui.pnlGameOver).Add<UIGrid>();
		gui.toggleSfx = Make("toggleSfx", gui.pnlPause).Add<UIToggle>();
		gui.toggleMusic = Make("toggleMusic", gui.pnlPause).Add<UIToggle>();
		gui.sprtBlood = Make("sprtBlood", guiObject, active: false);
		gui.sprtBlood.Add<UIWidget>();
		// The blood tween calls back into the GUI's ResetBloodEffect when it finishes.
		gui.sprtBlood.Add<TweenAlpha>().onFinished = gui.ResetBloodEffect;
	}
}
