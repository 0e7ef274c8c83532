// The scene builders: the objects, components, references, callback wiring and inspector values
// that each scene holds, with blank art (sprites and clips are names only).
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The position is set after parenting, so x, y and z are relative to the parent. With no
	/// parent they are world coordinates.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The engine's AddComponent also adds any types named in RequireComponent. While a scene is
	/// being built, Awake and OnEnable wait until the builder returns.
	/// </summary>
	static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	/// <summary>
	/// A clip that carries only a name and no sound data.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static AudioSource Source(GameObject g, string clip)
	{
		AudioSource s = Add<AudioSource>(g);
		// With playOnAwake off, the clip plays only when a script starts it.
		s.playOnAwake = false;
		s.clip = Clip(clip);
		return s;
	}

	/// <summary>
	/// Each label sits on its own new child object, so two labels never share a GameObject.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Add<UILabel>(Go(name, parent));
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, GameObject parent, string sprite)
	{
		UISprite s = Add<UISprite>(Go(name, parent));
		s.spriteName = sprite;
		return s;
	}

	static UIButton Button(string name, GameObject parent, Action click)
	{
		// The button is a sprite named "button". Its click action runs when an OnClick message
		// reaches the UIButton.
		UIButton b = Add<UIButton>(Sprite(name, parent, "button").gameObject);
		b.onClick.Add(click);
		return b;
	}

	/// <summary>
	/// Group 0 makes a standalone toggle that flips on each click. A nonzero group turns siblings
	/// with the same number into radio buttons: switching one on switches the others off.
	/// </summary>
	static UIToggle Toggle(string name, GameObject parent, int group)
	{
		UIToggle t = Add<UIToggle>(Sprite(name, parent, "checkbox").gameObject);
		t.group = group;
		return t;
	}

	static UIInput Input(string name, GameObject parent)
	{
		UIInput i = Add<UIInput>(Sprite(name, parent, "input").gameObject);
		// UIInput.value reads and writes this label's text, so the label must be set before any
		// code uses the input's value.
		i.label = Label(name + "Label", i.gameObject);
		return i;
	}

	/// <summary>
	/// The center is offset only on y. A car body 0.8 high with cy 0.9 spans y 0.5 to 1.3 in the
	/// car's space.
	/// </summary>
	static void Box(GameObject g, float sx, float sy, float sz, bool trigger = false, float cy = 0)
	{
		Collider c = Add<Collider>(g);
		c.size = new Vector3(sx, sy, sz);
		c.center = new Vector3(0, cy, 0);
		c.isTrigger = trigger;
	}

	static UIAtlas Atlas(string name, params string[] sprites)
	{
		GameObject g = Go(name);
		UIAtlas a = Add<UIAtlas>(g);
		foreach (string s in sprites) a.spriteList.Add(new UISpriteData { name = s });
		// The atlas is a prefab, so it never counts as part of the scene: it is not woken, not
		// found by name and not listed by Show.
		Engine.MakePrefab(g);
		return a;
	}

	public static void LanguageMenu()
	{
		// This scene is index 0, so it is the first scene shown. Done's click calls
		// onDoneSelecting on this same LanguageMenu instance.
		GameObject panel = Go("LanguagePanel");
		Add<UIWidget>(panel);
		LanguageMenu menu = Add<LanguageMenu>(panel);
		menu.selectSound = Source(panel, "select");
		Button("Done", panel, menu.onDoneSelecting);
		Add<LocManager>(Go("LocManager"));
		Add<TestUniqueId>(Go("TestUniqueId"));
		Add<CoCo>(Go("CoCo"));
	}

	public static void MainMenu()
	{
		MainMenu menu = Add<MainMenu>(Go("MainMenu"));
		// The title label has no parent and serves as the menu's fadedWidget.
		menu.fadedWidget = Label("Title", null, "Car Game");
		// Unlike Source, this AudioSource keeps its default playOnAwake value.
		menu.bgm = Add<AudioSource>(Go("Music"));
		menu.bgm.clip = Clip("menu-theme");
		menu.bgm.loop = true;
		menu.clickSound = Source(Go("Click"), "click");
	}

	public static void CarSelection()
	{
		SelScreenCont sel = Add<SelScreenCont>(Go("SelScreenCont"));
		sel.cars = new GameObject[3];
		// The three display cars stand at x 0, 5 and 10. Each has back decals that refresh every
		// frame because constantUpdate is set.
		for (int i = 0; i < 3; i++)
		{
			GameObject car = Go("Car" + i, null, i * 5, 0, 0);
			BackDecals decals = Add<BackDecals>(car);
			decals.textDecals = Label("BackText", car);
			decals.sticker = Sprite("Sticker", car, "");
			decals.constantUpdate = true;
			sel.cars[i] = car;
		}
		// The camera starts near the first car. Next and Prev move between the cars, and BackView
		// and FrontView switch between camFrontRot and camBackRot.
		GameObject cam = Go("Camera", null, 1, 1.5f, -0.99f);
		Add<Camera>(cam);
		sel.camera = cam.transform;
		sel.camFrontRot = new Vector3(10, 0, 0);
		sel.camBackRot = new Vector3(10, 180, 0);
		sel.camBackZ = 5;
		sel.cam_x_back_offset = -1;
		Button("Next", null, sel.nextCar);
		Button("Prev", null, sel.prevCar);
		Button("BackView", null, sel.toBackView);
		Button("FrontView", null, sel.toFrontView);
		Button("Start", null, sel.startGame);

		// A group-0 toggle, so each click flips it. The tween fades alpha from 0.5 to its default
		// target of 1 in 0.25 s, and ButtonToggle.onValueChange runs on every change.
		UIToggle view = Toggle("ViewToggle", null, 0);
		TweenAlpha tween = Add<TweenAlpha>(view.gameObject);
		tween.from = 0.5f;
		tween.duration = 0.25f;
		view.onChange.Add(Add<ButtonToggle>(view.gameObject).onValueChange);

		UIInput text = Input("DecalText", null);
		EditDecalsPanel edit = Add<EditDecalsPanel>(text.gameObject);
		edit.textEdit = text;
		// Typing into DecalText sets the input's value, whose onChange list calls onUpdateText on
		// the EditDecalsPanel on the same object.
		text.onChange.Add(edit.onUpdateText);

		GameObject item = Go("StickerItem");
		StickerItem si = Add<StickerItem>(item);
		si.spr = Add<UISprite>(item);
		si.dragger = Add<UIDragScrollView>(item);
		// The sticker item is a prefab that StickerSel copies for each entry. The four sprite
		// names below are the entries its atlas lists.
		Engine.MakePrefab(item);
		StickerSel stickers = Add<StickerSel>(Go("StickerSel"));
		stickers.stickerAtlas = Atlas("Stickers", "tarfee3", "no-sticker", "star", "flame");
		stickers.scrollView = Add<UIScrollView>(Go("StickerScroll"));
		stickers.stickerItemPrefab = item;
		stickers.highlighter = Sprite("Highlighter", null, "highlight");
	}

	static WheelCollider Wheel(GameObject car, string name, float x, float z)
	{
		// Each wheel is a child at local height 0.35 with a 0.7 diameter, so its bottom sits at y
		// 0 in the car's space.
		WheelCollider w = Add<WheelCollider>(Go(name, car, x, 0.35f, z));
		w.size = new Vector3(0.3f, 0.7f, 0.7f);
		return w;
	}

	static GameObject Car(string name, int layer)
	{
		GameObject car = Go(name);
		car.layer = layer;
		Add<Rigidbody>(car).mass = 100;
		Box(car, 1.8f, 0.8f, 4, false, 0.9f);
		CarController cc = Add<CarController>(car);
		// The front wheels are at z +1.3 and the rear at z -1.3, on x ±0.8. The Wheel_ transforms
		// are the wheel colliders' own objects, so no separate wheel meshes exist.
		cc.ww_FR = Wheel(car, "WheelFR", 0.8f, 1.3f);
		cc.ww_FL = Wheel(car, "WheelFL", -0.8f, 1.3f);
		cc.ww_BR = Wheel(car, "WheelBR", 0.8f, -1.3f);
		cc.ww_BL = Wheel(car, "WheelBL", -0.8f, -1.3f);
		cc.Wheel_FR = cc.ww_FR.transform;
		cc.Wheel_FL = cc.ww_FL.transform;
		cc.Wheel_BR = cc.ww_BR.transform;
		cc.Wheel_BL = cc.ww_BL.transform;
		cc.speedIncreaseTime = 0.5f;
		cc.accidentSound = Source(Go("Accident", car), "accident");
		cc.collideClip = Clip("metal");
		CarSound sound = Add<CarSound>(car);
		sound.sndMainEngine = Clip("engine");
		sound.sndStopping = Clip("stopping");
		sound.stopFactor = 6;
		Add<MuteSoundOnPause>(car);
		BackDecals decals = Add<BackDecals>(car);
		decals.textDecals = Label("BackText", car);
		decals.sticker = Sprite("Sticker", car, "");

		// The roof trigger sits 1.5 above the car's origin, and GroundTouchDetect reports to this
		// car's controller. The tyre trigger below sits just above the car's origin.
		GameObject roof = Go("Roof", car, 0, 1.5f, 0);
		Box(roof, 1.4f, 0.2f, 3, true);
		Add<GroundTouchDetect>(roof).playerCar = cc;
		GameObject tyres = Go("Tyres", car, 0, 0.05f, 0);
		Box(tyres, 1.6f, 0.2f, 3, true);
		TireGroundSound tgs = Add<TireGroundSound>(tyres);
		tgs.playerCar = cc;
		tgs.source = Source(tyres, "tyres");
		tgs.dustParticles = Add<ParticleSystem>(Go("Dust", tyres));
		UILabel speed = Label("Speed", car);
		Add<CarSpeedOnLabel>(speed.gameObject).targetCar = cc;
		// Each car carries its own camera 1.2 up and 10° pitched down, with CameraZRotation
		// following the car's transform.
		GameObject cam = Go("CarCamera", car, 0, 1.2f, 0.5f);
		cam.transform.localEulerAngles = new Vector3(10, 0, 0);
		Add<Camera>(cam);
		Add<CameraZRotation>(cam).target = car.transform;
		// The car is a prefab, so none of its components wake here. CarSelector copies it into the
		// scene later.
		Engine.MakePrefab(car);
		return car;
	}

	static NPCCar Npc(string name)
	{
		GameObject g = Go(name);
		Add<Rigidbody>(g);
		Box(g, 1.8f, 0.8f, 4, false, 0.9f);
		NPCCar npc = Add<NPCCar>(g);
		npc.maxSpeed = 8;
		npc.ww_FR = Wheel(g, "WheelFR", 0.8f, 1.3f);
		npc.ww_FL = Wheel(g, "WheelFL", -0.8f, 1.3f);
		npc.ww_BR = Wheel(g, "WheelBR", 0.8f, -1.3f);
		npc.ww_BL = Wheel(g, "WheelBL", -0.8f, -1.3f);
		AudioSource engine = Source(g, "npc-engine");
		// This overrides the false that Source set, so each NPC copy starts its engine sound as
		// soon as it is woken.
		engine.loop = engine.playOnAwake = true;
		Engine.MakePrefab(g);
		return npc;
	}

	public static void GameScene()
	{
		// This relies on Host.Start having added the "cars" layer before the scene is built.
		int carsLayer = LayerMask.NameToLayer("cars");
		GameObject road = Go("Road");
		// The two speed-camera points sit on the road at x ±2, y 0.75, 10 ahead of the road's
		// origin.
		road.AddComponent<TerrainObj>().saherPoints = new[] { Go("SaherPoint", road, -2, 0.75f, 10).transform, Go("SaherPoint", road, 2, 0.75f, 10).transform };
		GameObject ground = Go("Ground", road, 0, -2, 0);
		ground.tag = "enviroment";
		ground.layer = LayerMask.NameToLayer("ground");
		// The ground box is centered at y -2 and is 4 high, so its top surface is at y 0. It is 12
		// wide (x -6 to 6) and 50 long.
		Box(ground, 12, 4, 50);
		// The two side triggers at x ±7 are 2 wide and cover 6 to 8 on each side, just past the
		// ground's edge at ±6.
		foreach (float x in new[] { -7f, 7f })
		{
			GameObject bounds = Go("OuterBounds", road, x, 1, 0);
			bounds.tag = "OuterBounds";
			Box(bounds, 2, 4, 50, true);
		}

		GameObject envGo = Go("Enviroment");
		EnviromentController env = Add<EnviromentController>(envGo);
		ScoreHandler score = Add<ScoreHandler>(envGo);
		NPCSpawner npcs = Add<NPCSpawner>(envGo);
		env.envObject = road;
		// A gap of 50 equals the ground length, so road copies placed one gap apart join end to
		// end.
		env.gap = 50;
		env.swapDistance = 10;
		env.saherAfter = 1;
		score.actionBarMultiplier = 0.002f;
		score.scoreUi = Label("Score", null, "0");
		// The action bar is a UIProgressBar placed on a sprite named "bar". The score label starts
		// at "0".
		score.actionBarUi = Add<UIProgressBar>(Sprite("ActionBar", null, "bar").gameObject);

		GameObject saher = Go("Saher");
		saher.tag = "saher";
		Add<Rigidbody>(saher);
		Box(saher, 1, 1.5f, 1);
		Saher sa = Add<Saher>(saher);
		sa.container = saher;
		sa.flashObj = Go("Flash", saher);
		// The flash is switched off inside the prefab, so each speed-camera copy starts without
		// it.
		sa.flashObj.SetActive(false);
		Engine.MakePrefab(saher);
		env.saherPrefab = saher;

		GameObject coin = Go("Coin");
		coin.tag = "coins";
		Box(coin, 0.8f, 0.8f, 0.3f, true);
		Add<Coin>(coin).sfx = Clip("coin");
		Engine.MakePrefab(coin);
		// Coins spawn from 30 ahead at height 0.9, which matches the car body's center.
		CoinSpawner coins = Add<CoinSpawner>(Go("CoinSpawner", null, 0, 0.9f, 30));
		coins.cointPrefab = coin;
		coins.seperation = 3;
		coins.fieldWidth = 4;
		coins.frequency = 10;
		env.coinSpawner = coins;

		NPCCar police = Npc("Police");
		FlasherController flasher = Add<FlasherController>(police.gameObject);
		// Only the police car has flashers, and only the sedan rotates its wheels. Both go into
		// the spawner's list.
		flasher.flashers = new[] { Go("LightRed", police.gameObject), Go("LightBlue", police.gameObject) };
		NPCCar sedan = Npc("Sedan");
		WheelVeloRotate rotate = Add<WheelVeloRotate>(sedan.gameObject);
		rotate.wheels = new[] { sedan.ww_FR.transform, sedan.ww_FL.transform, sedan.ww_BR.transform, sedan.ww_BL.transform };
		npcs.spawnObjects = new[] { police.gameObject, sedan.gameObject };
		// NPCs appear at z 60 or 70, on x -2, 0 or 2.
		npcs.spawnPoints = new[] { Go("NPCPoint", null, -2, 0, 60).transform, Go("NPCPoint", null, 0, 0, 70).transform, Go("NPCPoint", null, 2, 0, 60).transform };
		npcs.spawnFrequency = 1;
		npcs.spawnFrequencyRand = 1;
		npcs.freq1 = 2;
		npcs.freq2 = 1.5f;

		GameObject main = Go("MainCamera", null, 0, 5, -10);
		Add<Camera>(main);
		Add<SmoothFollowCS>(main);
		GameObject top = Go("TopCamera", null, 0, 30, 0);
		Add<Camera>(top);
		// The top camera starts inactive, so the main camera is the one in use at first.
		// CameraManager holds both, main first.
		top.SetActive(false);
		CameraManager cameras = Add<CameraManager>(Go("CameraManager"));
		cameras.cameras = new[] { main.GetComponent<Camera>(), top.GetComponent<Camera>() };

		GameObject music = Go("Music");
		Add<AudioSource>(music).loop = true;
		BgmList bgm = Add<BgmList>(music);
		// BgmList gets one song, named "theme". The AudioSource it sits beside loops.
		bgm.songs = new[] { new BgmData { name = "theme", audio = Clip("theme") } };
		bgm.current = 0;
		Add<BGMPauseVolume>(music);

		GameObject pausePanel = Go("PausePanel");
		Add<UIWidget>(pausePanel);
		PausePanel pause = Add<PausePanel>(pausePanel);
		Add<UIPauser>(pausePanel);
		// Touch and Tilt share group 1, so choosing one clears the other. Both run
		// onControlTypeChange on each change.
		pause.touchControlToggle = Toggle("Touch", pausePanel, 1);
		pause.tiltControlToggle = Toggle("Tilt", pausePanel, 1);
		pause.touchControlToggle.onChange.Add(pause.onControlTypeChange);
		pause.tiltControlToggle.onChange.Add(pause.onControlTypeChange);
		pause.descriptionLabel = Label("ControlText", pausePanel);
		// The music toggle is in group 0, so it flips independently of the control toggles.
		UIToggle musicToggle = Toggle("MusicToggle", pausePanel, 0);
		MusicToggler toggler = Add<MusicToggler>(musicToggle.gameObject);
		toggler.bgm = bgm;
		musicToggle.onChange.Add(toggler.onChange);
		Button("Resume", pausePanel, () => pausePanel.SetActive(false));
		Button("ChangeCar", pausePanel, pause.changeCar);
		// While the scene is being built, SetActive only records the flag. The panel's components
		// therefore get Awake and OnEnable the first time Pause shows the panel.
		pausePanel.SetActive(false);
		GameObject pauseButton = Button("Pause", null, () => pausePanel.SetActive(true)).gameObject;
		Add<UIPauseStater>(pauseButton).action = PauseStateAction.DisableButton;
		Add<ButtonTouchInpDisabler>(pauseButton);
		Button("SwitchCam", null, cameras.switchCam);

		// The leaderboard object is created before the end panel so that the Leaderboard button's
		// lambda can capture it. Its components are added further down.
		GameObject board = Go("LeaderboardPanel");
		GameObject endGo = Go("EndPanel");
		UIWidget endWidget = Add<UIWidget>(endGo);
		// The end panel starts fully transparent. Its TweenAlpha, with defaults 0 to 1 over 1 s,
		// can fade it in.
		endWidget.alpha = 0;
		EndPanel end = Add<EndPanel>(endGo);
		Add<TweenAlpha>(endGo);
		end.scoreLabel = Label("EndScore", endGo);
		end.maxScoreLabel = Label("BestScore", endGo);
		UIInput nameInput = Input("NameInput", endGo);
		NameEdit name = Add<NameEdit>(nameInput.gameObject);
		name.scoreHandler = score;
		name.nameLabel = nameInput.label;
		nameInput.onChange.Add(name.OnChange);
		nameInput.onSubmit.Add(name.OnSubmit);
		Button("EditName", endGo, name.StartEditting);
		// Retry resets and unpauses the game before hiding the panel.
		Button("Retry", endGo, () => { env.resetGame(); env.unpauseGame(); endGo.SetActive(false); });
		Button("Leaderboard", endGo, () => board.SetActive(true));
		endGo.SetActive(false);

		Add<UIWidget>(board);
		GUI_ScoreView view = Add<GUI_ScoreView>(board);
		GUI_SpanSel span = Add<GUI_SpanSel>(board);
		span.scoreView = view;
		// The four span toggles form radio group 2, and every change runs span.onValueChange.
		span.span_day = Toggle("Day", board, 2);
		span.span_week = Toggle("Week", board, 2);
		span.span_month = Toggle("Month", board, 2);
		span.span_all = Toggle("All", board, 2);
		foreach (UIToggle t in new[] { span.span_day, span.span_week, span.span_month, span.span_all }) t.onChange.Add(span.onValueChange);
		view.loadingAnim = Sprite("Loading", board, "spinner");
		view.networkErrorLabel = Label("NetworkError", board, "Network error");
		view.scrollView = Add<UIScrollView>(Go("ScrollView", board));
		GameObject entry = Go("ScoreEntry");
		GUI_ScoreEntry row = Add<GUI_ScoreEntry>(entry);
		row.uiSprite = Add<UISprite>(entry);
		// Each score row is a 40-high sprite that can be dragged to scroll. It is a prefab that
		// the score view copies for each entry.
		row.uiSprite.height = 40;
		Add<UIDragScrollView>(entry);
		row.lblPosition = Label("Position", entry);
		row.lblName = Label("Name", entry);
		row.lblScore = Label("Points", entry);
		row.sprFlag = Sprite("Flag", entry, "unknown");
		row.sprFlag.atlas = Atlas("Flags", "unknown", "en");
		Engine.MakePrefab(entry);
		view.pfScoreItem = entry;
		Button("Refresh", board, view.getScores);
		Button("Close", board, () => board.SetActive(false));
		board.SetActive(false);

		// The ScoreSystem object holds whatever address Host.scoreUrl has at the moment this scene
		// is built.
		Add<ScoreSystem>(Go("ScoreSystem")).score_php = Host.scoreUrl;

		GameObject spawn = Go("SpawnPoint");
		// The spawn point is tagged "player". CarSelector places the chosen car prefab there and
		// gets the end panel's widget.
		spawn.tag = "player";
		CarSelector selector = Add<CarSelector>(Go("CarSelector"));
		selector.cars = new[] { Car("Car0", carsLayer), Car("Car1", carsLayer), Car("Car2", carsLayer) };
		selector.spawnPosition = spawn.transform;
		selector.endPanel = endWidget;
	}
}
