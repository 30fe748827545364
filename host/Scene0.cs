// The start's scene 0, built in code from blank placeholders: the level objects first, then the persistent root, and the prefabs they use.
using System;
using System.Collections.Generic;
using UnityEngine;
using Sybetro;

/// <summary>
/// Build can run more than once. Prefabs come from LoadAssets only on the first call, while the
/// level and Core objects are made anew on every call.
/// </summary>
public static class Scene0
{
	/// <summary>
	/// Ground rows and logs go on this layer. Host.Cell skips colliders on it, so the map reads the
	/// ground from the grid instead.
	/// </summary>
	const int Land = 8;

	/// <summary>The UI object that receives touches on the game screen (the first build's, which persists).</summary>
	public static GameObject gameScreen;
	/// <summary>
	/// This is the label of the first build's FPS object, which Host reads for the screen header.
	/// </summary>
	public static UILabel fpsLabel;

	/// <summary>The prefabs, made once as assets are loaded once, and kept out of the scene.</summary>
	static GameObject car, truck, train, log2, log3, playerItem, offerItem, anvil, coin;
	static Transform waterSplashing, waterfall, goldSplashing;
	/// <summary>
	/// The character list is made once. Each GameLogic gets a new list holding the same Player
	/// objects, so adding to or removing from its list leaves this one unchanged.
	/// </summary>
	static List<Player> players;
	static SpawnerSkin[] skins;

	/// <summary>
	/// Adds the component and runs setup on it at once, so the caller can fill its fields inline
	/// and wire the returned component into others.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		return c;
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name) { tag = tag, layer = layer };
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Works like Obj without a parent, but sets isPrefab. Every template that spawners, lists and
	/// GameLogic receive is made this way.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name) { tag = tag, layer = layer };
		go.isPrefab = true;
		return go;
	}

	/// <summary>
	/// center is in the object's local space. Callers put it at half the height so the box rests on
	/// y=0; for example, a car 5 high gets a centre y of 2.5.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		return Add<BoxCollider>(go, b => { b.center = center; b.size = size; b.isTrigger = trigger; });
	}

	static GameObject Model(GameObject parent, string name = "Model")
	{
		GameObject model = Obj(name, parent);
		Add<MeshRenderer>(model);
		return model;
	}

	/// <summary>
	/// Returns a one-element array holding a clip named after the sound, for fields that take a
	/// list of clips.
	/// </summary>
	static AudioClip[] Clips(string name)
	{
		return new[] { new AudioClip { name = name } };
	}

	public static void Build()
	{
		// car is the first prefab LoadAssets makes, so null means no assets exist yet. Later
		// builds reuse the same prefabs.
		if (car == null) LoadAssets();

		// Level objects
		GameObject camera = Obj("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(45, 60, -27);
		Add<Camera>(camera, c => c.orthographicSize = 50);
		GameObject shot = Obj("Screenshot Camera", camera);
		Add<Camera>(shot, c => c.enabled = false);

		GameObject gridObject = Obj("Grid");
		Add<Sybetro.Grid>(gridObject);
		Add<AudioSource>(gridObject);

		Add<Spawner>(Obj("Spawner"), s => s.cash = new[] {
			new Spawner.ObjectCash { Prefab = car, size = 6 },
			new Spawner.ObjectCash { Prefab = truck, size = 4 },
			new Spawner.ObjectCash { Prefab = train, size = 2 },
			new Spawner.ObjectCash { Prefab = log2, size = 6 },
			new Spawner.ObjectCash { Prefab = log3, size = 6 },
		});

		Add<FXPrefabs>(Obj("FXPrefabs"), f => { f.WaterSplashing = waterSplashing; f.Waterfall = waterfall; f.GoldSplashing = goldSplashing; });

		// Persistent root
		GameObject root = Obj("Core");
		GameObject ui = Obj("UI Root", root);
		UiAnimator animator = Add<UiAnimator>(ui);
		NguiRootContext context = Add<NguiRootContext>(ui);
		// The context is created on the line before, so it exists when Ngui's View is set.
		Add<Ngui>(ui, n => n.View = context);
		animator.LoadPanelFog = Add<Animator>(Obj("LoadPanelFog", ui));
		GameObject folly = Obj("FollyText", ui);
		// FollyText gets one event string on its Animator, and the AnimationCompliteBinding beside
		// it is bound to LoadPanel.OnLoadAnimation. PrizeHelper below follows the same pattern
		// with PrizePanel.OnAnimationComplite.
		animator.FollyText = Add<Animator>(folly, a => a.events = new[] { "FollyText:OnAnimationComplite" });
		Add<AnimationCompliteBinding>(folly, b => b.Path = "LoadPanel.OnLoadAnimation");
		animator.AneArmedBandit = Add<Animator>(Obj("AneArmedBandit", ui));

		GameObject game = Obj("UIGame", ui);
		GameObject playersGrid = Obj("PlayersGrid", game);
		// The players grid holds both the carousel and the list binding, so
		// PlayersPanel.PlayersList items are made from playerItem under the same object. UIGame
		// keeps this carousel, which Host.Center and Host.Previews use.
		UICenterOnChild grid = Add<UICenterOnChild>(playersGrid);
		Add<NguiListBinding>(playersGrid, l => { l.Path = "PlayersPanel.PlayersList"; l.itemTemplate = playerItem; });
		Add<UIGame>(game, g => g.grid = grid);
		Add<UIPauseHelper>(Obj("UIPauseHelper", ui), h => h.enabled = false);
		GameObject tutorial = Obj("UITutorialHelper", ui);
		Add<Animator>(tutorial);
		Add<UITutorialHelper>(tutorial);
		GameObject top = Obj("TopScoreHelper", ui);
		// The name input is made inside the lambda as a child of TopScoreHelper and is assigned in
		// the same step.
		Add<TopScoreHelper>(top, t => t.input = Add<UIInput>(Obj("NameInput", top)));
		// The summary and resume helpers each get a Window whose Frame tween moves it from y -600
		// to 0.
		Add<SummaryHelper>(Obj("SummaryHelper", ui), h => h.main = Window(h.gameObject));
		Add<ResumeHelper>(Obj("ResumeHelper", ui), h => h.main = Window(h.gameObject));
		GameObject offer = Obj("OfferPanelHelper", ui);
		GameObject offerGrid = Obj("OfferGrid", offer);
		Add<NguiListBinding>(offerGrid, l => { l.Path = "OfferPanel.PlayersList"; l.itemTemplate = offerItem; });
		// The offer carousel and its drag view sit on OfferGrid with the OfferPanel.PlayersList
		// binding. Host reads this grid while the offer panel is visible.
		Add<OfferPanelHelper>(offer, h => { h.grid = Add<UICenterOnChild>(offerGrid); h.scrollView = Add<UIDragScrollView>(offerGrid); });
		GameObject chest = Obj("PrizeHelper", ui);
		Add<Animator>(chest, a => a.events = new[] { "Open:OnAnimationComplite" });
		Add<AnimationCompliteBinding>(chest, b => b.Path = "PrizePanel.OnAnimationComplite");
		Add<PrizeHelper>(chest, h => h.particles = Add<ParticleSystem>(Obj("Particles", chest)));
		GameObject newPlayer = Obj("NewRandomPlayerHelper", ui);
		Add<Animator>(newPlayer);
		Add<NewRandomPlayerHelper>(newPlayer, h => h.particles = Add<ParticleSystem>(Obj("Particles", newPlayer)));
		GameObject fps = Obj("FPS", ui);
		UILabel label = Add<UILabel>(fps);
		Add<FPS>(fps, f => f.label = label);

		// GameLogic gets a copy of the character list, both skins, the anvil as its only dead
		// prefab, and the coin for money.
		Add<GameLogic>(Obj("GameLogic", root), g => { g.playersObject = new List<Player>(players); g.skins = skins; g.DeadPrefabs = new[] { anvil }; g.MoneyPrefab = coin; });
		GameObject sounds = Obj("Sounds", root);
		Add<AudioSource>(sounds);
		Add<Sounds>(sounds, s =>
		{
			s.WindowFX = new AudioClip { name = "WindowFX" };
			s.FollyRoad = new AudioClip { name = "FollyRoad" };
			s.Jump = Clips("Jump"); s.Coins = Clips("Coins"); s.Log = Clips("Log"); s.Water = Clips("Water");
			s.Impact = Clips("Impact"); s.FloatingGrass = Clips("FloatingGrass"); s.TrainCrossingRing = Clips("TrainCrossingRing");
		});
		Add<SybetroServer>(Obj("SybetroServer", root));
		Add<AdmobAds>(Obj("AdmobAds", root));
		Add<AdsUnity>(Obj("AdsUnity", root));
		Add<MySoomlaStore>(Obj("MySoomlaStore", root));
		Add<GoogleAnalyticsV3>(root);
		// ga is read from root after GoogleAnalyticsV3 was added on the line before. With the two
		// lines swapped, GetComponent would find nothing and ga would be null.
		Add<Core>(root, c => c.ga = root.GetComponent<GoogleAnalyticsV3>());

		// Later builds leave these two unchanged, even though each build makes a new UIGame and a
		// new FPS label.
		if (gameScreen == null) { gameScreen = game; fpsLabel = label; }
	}

	static GameObject Window(GameObject parent)
	{
		GameObject main = Obj("Window", parent);
		Add<TweenPosition>(Obj("Frame", main), t => { t.from = new Vector3(0, -600, 0); t.to = Vector3.zero; });
		return main;
	}

	/// <summary>
	/// Host.Previews reaches the Preview as the item's first child, so Preview must stay the view's
	/// first child. Player items bind PlayerGO through GameObjectBinding, and offer items through
	/// NguiGameObjectBindingTemp.
	/// </summary>
	static GameObject ItemView(string name, bool players)
	{
		GameObject view = Prefab(name);
		Add<NguiItemDataContext>(view);
		GameObject preview = Obj("Preview", view);
		if (players) Add<GameObjectBinding>(preview, b => b.Path = "PlayerGO");
		else Add<NguiGameObjectBindingTemp>(preview, b => b.Path = "PlayerGO");
		return view;
	}

	/// <summary>
	/// The two splash effects get AutoDestroyParticleSystem, and the waterfall does not.
	/// </summary>
	static GameObject Fx(string name, bool autoDestroy)
	{
		GameObject fx = Prefab(name);
		Add<ParticleSystem>(fx);
		if (autoDestroy) Add<AutoDestroyParticleSystem>(fx);
		return fx;
	}

	/// <summary>
	/// Each vehicle is tagged with its own name. Host.Cell's name prefixes still match the copies,
	/// such as "Car(Clone)".
	/// </summary>
	static GameObject Vehicle(string name, Vector3 size)
	{
		GameObject go = Prefab(name, name);
		Box(go, new Vector3(0, size.y / 2, 0), size, true);
		Add<AudioSource>(go);
		Model(go);
		return go;
	}

	/// <summary>
	/// The box reaches backwards from the log's origin. For size 3 it is 27 long, centred at z -9,
	/// and covers z -22.5 to 4.5, which is the log's own cell and the two behind it. Its top lies
	/// at y 0.
	/// </summary>
	static GameObject Log(string name, int size)
	{
		GameObject go = Prefab(name, "Log", Land);
		Box(go, new Vector3(0, -0.5f, -4.5f * (size - 1)), new Vector3(8, 1, 9 * size), false);
		Add<LogObject>(go, l => l.size = size);
		Add<MoneySpawner>(go);
		Model(go);
		return go;
	}

	/// <summary>
	/// Movement, control, border checking and the box start disabled, while the Rigidbody and the
	/// sound are always added. Each character's jump list holds one clip named after it, and all
	/// six use layer 0.
	/// </summary>
	static GameObject Character(string name, int layer)
	{
		GameObject go = Prefab(name, "Player", layer);
		Add<PlayerMovent>(go, c => c.enabled = false);
		Add<PlayerController>(go, c => c.enabled = false);
		Add<CheckBordersGame>(go, c => c.enabled = false);
		Box(go, new Vector3(0, 3, 0), new Vector3(6, 6, 6), false).enabled = false;
		Add<Rigidbody>(go);
		Add<CharUniqueSound>(go, s => s.jump = Clips(name));
		Model(go);
		return go;
	}

	/// <summary>
	/// Vehicles and logs must be made before the rows. The setup lambdas read the static fields at
	/// once, so a Road built before car was set would get a null prefab.
	/// </summary>
	static void LoadAssets()
	{
		car = Vehicle("Car", new Vector3(6, 5, 14));
		truck = Vehicle("Truck", new Vector3(6, 6, 22));
		train = Vehicle("Train", new Vector3(7, 7, 80));
		log2 = Log("Log", 2);
		log3 = Log("LogLong", 3);
		waterSplashing = Fx("WaterSplashing", true).transform;
		waterfall = Fx("Waterfall", false).transform;
		goldSplashing = Fx("GoldSplashing", true).transform;
		playerItem = ItemView("PlayerItem", true);
		offerItem = ItemView("OfferItem", false);

		GameObject randomChoice = Prefab("RandomChoice");
		Model(randomChoice);
		// The Random entry comes first, with RANDOM_ID, already bought and priced 0. The six
		// characters after it get no id here and are priced from 0 to 300.
		players = new List<Player> { new Player { name = "Random", id = GameLogic.RANDOM_ID, go = randomChoice, isBuy = true, price = "0", priceAction = "0", skin = SkinType.Classic } };
		string[] names = { "Hopper", "Frog", "Duck", "Robot", "Cat", "Ghost" };
		string[] prices = { "0", "50", "100", "150", "200", "300" };
		for (int i = 0; i < names.Length; i++)
			players.Add(new Player { name = names[i], go = Character(names[i], 0), price = prices[i], priceAction = prices[i], skin = SkinType.Classic });

		GameObject tree = Prefab("Tree");
		Box(tree, new Vector3(0, 4, 0), new Vector3(7, 8, 7), false);
		Model(tree);
		GameObject stump = Prefab("Stump");
		Box(stump, new Vector3(0, 2, 0), new Vector3(7, 4, 7), false);
		Model(stump);
		GameObject rock = Prefab("Rock");
		Box(rock, new Vector3(0, 2, 0), new Vector3(7, 4, 7), false);
		Model(rock);
		GameObject randomSpot = Prefab("RandomSpot");
		Obj("Placeholder", randomSpot);
		Add<RandomSpawnObject>(randomSpot, r => r.Prefabs = new[] { stump.transform, rock.transform });
		GameObject bonus = Prefab("Bonus", "Bonus");
		Box(bonus, new Vector3(0, 2, 0), new Vector3(4, 4, 4), true);
		Add<GridObject>(bonus, g => g.type = GridObject.Type.Bonus);
		Model(bonus);

		// The centre chances 80, 15 and 5 add up to 100, and side cells have a single tree entry
		// with chance 100.
		var center = new[] {
			new ObjetcSpawner.SpawnerData { Prefab = tree, isGrid = true, chance = 80 },
			new ObjetcSpawner.SpawnerData { Prefab = randomSpot, randomRotate = false, chance = 15 },
			new ObjetcSpawner.SpawnerData { Prefab = bonus, randomRotate = false, chance = 5 },
		};
		var side = new[] { new ObjetcSpawner.SpawnerData { Prefab = tree, chance = 100 } };

		GameObject land = Row("Land", "Land", -0.5f);
		Add<ObjetcSpawner>(land, o => { o.ObjectsCenter = center; o.ObjectsSide = side; o.chance = 0.3f; });
		Add<MoneySpawner>(land);
		GameObject road = Road("Road");
		GameObject marking = Road("RoadMarking");
		GameObject water = Row("Water", "Water", -1.5f);
		// speedRand and timeRand are given as Vector2 pairs. Water takes 3 to 10, roads 6 to 16,
		// and rails 36 to 50.
		Add<TrafficSpawner>(water, t => { t.Prefabs = new[] { log2, log3 }; t.speedRand = new Vector2(3, 10); t.timeRand = new Vector2(2, 3); t.boardSize = 5; });
		// Railway rows carry the Road tag, so Host's map tells them apart from roads by their
		// name.
		GameObject rail = Row("Railway", "Road", -0.5f);
		Add<TrafficSpawner>(rail, t => { t.Prefabs = new[] { train }; t.speedRand = new Vector2(36, 50); t.timeRand = new Vector2(6, 9); });
		GameObject signal = Obj("TrainSignal", rail);
		Add<Animator>(signal);
		Add<AudioSource>(signal);
		Add<TrainSignal>(signal);
		// The glade holds two Land rows at local z 0 and 9. Each row is unflagged after Row marks
		// it as a prefab and is then parented under the glade. Their centre list is empty, so only
		// side trees spawn on them.
		GameObject glade = Prefab("Glade");
		Add<GridBlockRemoved>(glade);
		for (int i = 0; i < 2; i++)
		{
			GameObject row = Row("Land", "Land", -0.5f);
			row.isPrefab = false;
			row.transform.parent = glade.transform;
			row.transform.localPosition = Vector3.forward * 9 * i;
			Add<ObjetcSpawner>(row, o => { o.ObjectsCenter = new ObjetcSpawner.SpawnerData[0]; o.ObjectsSide = side; });
		}

		// The row weights 40, 30, 15, 10 and 5 add up to 100. Both skins share this list and the
		// marking row.
		var rows = new List<ChancePrefab> {
			new ChancePrefab { prefab = land, chance = 40 },
			new ChancePrefab { prefab = road, chance = 30 },
			new ChancePrefab { prefab = water, chance = 15 },
			new ChancePrefab { prefab = rail, chance = 10 },
			new ChancePrefab { prefab = glade, chance = 5 },
		};
		// The two skins differ only by the Tutorial component.
		skins = new[] {
			new SpawnerSkin { type = SkinType.Tutorial, Prefab = Skin("TutorialSkin", rows, marking, side, true) },
			new SpawnerSkin { type = SkinType.Classic, Prefab = Skin("ClassicSkin", rows, marking, side, false) },
		};

		anvil = Prefab("Anvil", "Anvil");
		Box(anvil, new Vector3(0, 2, 0), new Vector3(6, 4, 6), true);
		Add<AnvilFall>(anvil);
		Model(anvil);

		coin = Prefab("Coin", "Gold");
		Box(coin, new Vector3(0, 2, 0), new Vector3(4, 4, 4), true);
		Add<Animator>(coin);
		Add<GoldAnimation>(coin);
		Model(coin);
	}

	/// <summary>
	/// The box is 81 wide and centred at x 36, so it covers x -4.5 to 76.5, the nine columns 0 to
	/// 8. top is the y of the box centre, which puts the surface at 0 for land and -1 for water.
	/// </summary>
	static GameObject Row(string name, string tag, float top)
	{
		GameObject row = Prefab(name, tag, Land);
		Box(row, new Vector3(36, top, 0), new Vector3(81, 1, 9), false);
		Model(row, "Ground");
		Add<GridBlock>(row);
		return row;
	}

	static GameObject Road(string name)
	{
		GameObject road = Row(name, "Road", -0.5f);
		Add<TrafficSpawner>(road, t => { t.Prefabs = new[] { car, truck }; t.speedRand = new Vector2(6, 16); });
		Add<MoneySpawner>(road);
		return road;
	}

	static GameObject Skin(string name, List<ChancePrefab> rows, GameObject marking, ObjetcSpawner.SpawnerData[] side, bool tutorial)
	{
		GameObject skin = Prefab(name, "Spawner");
		Add<GridBlockSpawner>(skin, s => { s.Prefabs = rows; s.RoadMarking = marking; });
		if (tutorial) Add<Tutorial>(skin);
		// Every skin starts with six land rows at local z -27, -18, -9, 0, 9 and 18, each with
		// side trees only.
		for (int z = -27; z <= 18; z += 9)
		{
			GameObject row = Row("Land", "Land", -0.5f);
			row.isPrefab = false;
			row.transform.parent = skin.transform;
			row.transform.localPosition = Vector3.forward * z;
			Add<ObjetcSpawner>(row, o => { o.ObjectsCenter = new ObjetcSpawner.SpawnerData[0]; o.ObjectsSide = side; });
		}
		return skin;
	}
}
