// The engine's part of the start: the game's scenes and the resources its scripts load, built in
// code with the inspector values each script checks. Art is blank placeholders.
using UnityEngine;
using Simple;
using ScreenSpace;

static class Scenes
{
	/// <summary>
	/// This is the first scene's name, which Program passes to Host.Start.
	/// </summary>
	public const string Menu = "menu";

	public static void Register()
	{
		// Resources go in first so that every builder, whenever it runs, finds the clips and
		// prefabs it loads by path. "race" is also the scene name Globals checks before adding to
		// the score.
		registerResources();
		Host.RegisterScene(Menu, buildMenu);
		Host.RegisterScene("GlobalPreloadScene", buildPreload);
		Host.RegisterScene("race", buildRace);
	}

	// ---- placeholders

	static GameObject make(string name, Vector3 position, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position is relative to the parent, or to
		// the world when there is none.
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	static Texture2D texture(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	static Material material(string name, Texture mainTexture)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		m.mainTexture = mainTexture;
		return m;
	}

	static Renderer renderer(GameObject go, Material shared)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = shared;
		return r;
	}

	static BoxCollider trigger(GameObject go, Vector3 size)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		// isTrigger makes the box report overlaps as trigger events instead of pushing bodies
		// apart.
		c.isTrigger = true;
		return c;
	}

	static AudioSource audio(GameObject go, string clipName)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// Resources.Load returns null for a path that was never registered, which would leave the
		// source without a clip.
		source.clip = (AudioClip)Resources.Load("sound/" + clipName);
		return source;
	}

	static void clip(string path, float seconds)
	{
		// These are blank mono clips at 44100 samples a second, named after the last path segment.
		// For example, "sound/music/track1" at 30 seconds gives a clip named "track1" of 1,323,000
		// samples.
		Host.RegisterResource(path, AudioClip.Create(System.IO.Path.GetFileName(path), (int)(seconds * 44100), 1, 44100, false));
	}

	// ---- resources

	static void registerResources()
	{
		// Clips are registered first because the vehicles further down load vehiclePassBySound
		// through audio() while this method is still running.
		clip("sound/vehiclePassBySound", 1.5f);
		clip("sound/rocket fire", 1.0f);
		clip("sound/rocket incoming", 2.0f);
		clip("sound/laser", 1.0f);
		clip("sound/music/track1", 30.0f);
		clip("sound/music/track2", 20.0f);

		// Track segments, each followed by its end marker.
		Material trackMaterial = material("track", texture("track skin 0", 64, 64));
		GameObject track = make("track2", Vector3.zero, null);
		string[] segments = { "straight", "leftFast", "rightFast", "narrowMiddle" };
		// End markers sit 40 units ahead on z. Keeping each segment before its marker makes child
		// 0 the straight segment, which buildRace relies on.
		foreach (string segment in segments)
		{
			renderer(make(segment, Vector3.zero, track), trackMaterial);
			make(segment + "End", new Vector3(0, 0, 40), track);
		}
		Host.RegisterResource("Meshes/track2", track);

		GameObject ray = make("enemyRay", Vector3.zero, null);
		renderer(ray, material("ray", texture("ray", 16, 16)));
		ray.AddComponent<RayCircularEffect>();
		ray.AddComponent<OpponentBeamRayTexScroll>();
		// The ray's trigger is long and thin: 12 units along z by half a unit wide.
		trigger(ray, new Vector3(0.5f, 1, 12));
		Host.RegisterResource("Prefabs/enemy/enemyRay", ray);

		GameObject prepare = make("enemyRayPrepare", Vector3.zero, null);
		renderer(prepare, material("rayPrepare", texture("rayPrepare", 16, 16)));
		prepare.AddComponent<OpponentBeamGroundTexScroll>();
		Host.RegisterResource("Prefabs/enemy/enemyRayPrepare", prepare);

		GameObject lightning = make("enemyRayLighting", Vector3.zero, null);
		renderer(lightning, material("lightning", texture("lightning", 16, 16)));
		lightning.AddComponent<LightningBolt>();
		trigger(lightning, new Vector3(0.5f, 1, 12));
		Host.RegisterResource("Prefabs/enemy/enemyRayLighting", lightning);

		GameObject missileHolder = make("missileHolder", Vector3.zero, null);
		make("missile", Vector3.zero, missileHolder);
		make("flare", Vector3.zero, missileHolder).AddComponent<DistanceScale>();
		missileHolder.AddComponent<Rigidbody>();
		// Unity reports trigger contacts only when a Rigidbody is involved, so the holder carries
		// one beside its trigger box.
		trigger(missileHolder, new Vector3(0.5f, 0.5f, 1.5f));
		missileHolder.AddComponent<EnemyMissile>();
		Host.RegisterResource("Prefabs/enemy/missileHolder", missileHolder);

		// This path matches the one Globals instantiates when a crash is flagged.
		Host.RegisterResource("Prefabs/collisionScreen", collisionScreen());

		// The traffic's prefab: two vehicles and the three pick-ups.
		GameObject vehicles = make("vehicles", Vector3.zero, null);
		string[] names = { "car", "truck" };
		foreach (string name in names)
		{
			GameObject vehicle = make(name, Vector3.zero, vehicles);
			audio(vehicle, "vehiclePassBySound");
			// Each vehicle gets a 3 by 2 by 6 trigger, its pass-by sound, and a flare child one
			// unit up and three ahead.
			trigger(vehicle, new Vector3(3, 2, 6));
			vehicle.AddComponent<Traffic>();
			make("flare", new Vector3(0, 1, 3), vehicle).AddComponent<ScaleBasedOnSquaredDistance>();
		}
		string[] pickUps = { "powerUpSmall", "powerUpLarge", "powerUpFreeze" };
		foreach (string name in pickUps)
		{
			GameObject pickUp = make(name, Vector3.zero, vehicles);
			// Each pick-up is tagged with its own name. These names, like car and truck, are the
			// child names buildTraffic lists with spawn frequencies.
			pickUp.tag = name;
			trigger(pickUp, new Vector3(2, 2, 2));
		}
		Host.RegisterResource("Prefabs/traffic/vehicles", vehicles);
	}

	static GUIText guiText(GameObject parent, string name, float x, float y)
	{
		GUIText text = make(name, new Vector3(x, y, 0), parent).AddComponent<GUIText>();
		return text;
	}

	static GUITexture guiTexture(GameObject parent, string name, Vector3 position, Rect inset, Texture image)
	{
		GameObject go = make(name, position, parent);
		// With a scale of zero, a GUITexture's size comes only from pixelInset, in pixels around
		// its viewport position.
		go.transform.localScale = Vector3.zero;
		GUITexture t = go.AddComponent<GUITexture>();
		t.pixelInset = inset;
		t.texture = image;
		return t;
	}

	/// <summary>GUIText and GUITexture positions are viewport fractions; the share card is a
	/// 200x100 box right of the centre.</summary>
	static GameObject collisionScreen()
	{
		GameObject root = make("collisionScreen", Vector3.zero, null);
		CollisionScreen screen = root.AddComponent<CollisionScreen>();
		// On the 800x600 screen, the inset -400,-300,800,600 centred at 0.5,0.5 covers the whole
		// screen exactly.
		screen.m_backgroundBlackTexture = guiTexture(root, "background", new Vector3(0.5f, 0.5f, 0), new Rect(-400, -300, 800, 600), texture("black", 8, 8));
		screen.m_textYourScore = guiText(root, "yourScore", 0.3f, 0.6f);
		screen.m_textHighScore = guiText(root, "highScore", 0.3f, 0.5f);
		screen.m_textRestartQuit = guiText(root, "restart", 0.3f, 0.3f);
		screen.m_textRestartQuit.text = "Tap twice to restart";
		screen.m_textShareYourScore = guiText(root, "shareText", 0.65f, 0.55f);
		// Centred at 0.75 by 0.5 of 800x600, the card spans x 500 to 700 and y 250 to 350.
		screen.m_shareYourScoreBackgroundTexture = guiTexture(root, "shareCard", new Vector3(0.75f, 0.5f, 0), new Rect(-100, -50, 200, 100), texture("shareCard", 200, 100));
		// The icons are centred at x 560 and 640, y 270, so each 32-pixel square lies inside the
		// share card.
		screen.m_facebookGUITexture = guiTexture(root, "facebookIcon", new Vector3(0.7f, 0.45f, 0), new Rect(-16, -16, 32, 32), texture("facebookIcon", 32, 32));
		screen.m_twitterGUITexture = guiTexture(root, "twitterIcon", new Vector3(0.8f, 0.45f, 0), new Rect(-16, -16, 32, 32), texture("twitterIcon", 32, 32));
		screen.m_likeButtonTexture = texture("like", 128, 128);
		screen.m_iCrashALotButtonTexture = texture("iCrashALot", 128, 128);
		screen.m_camera = make("guiCamera", Vector3.zero, root).AddComponent<Camera>();
		return root;
	}

	// ---- scenes

	static void buildMenu()
	{
		GameObject camera = make("Main Camera", Vector3.zero, null);
		// The MainCamera tag is what Camera.main finds, and Globals copies Camera.main into
		// GameScene.m_camera every frame.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<EnsurePreSceneWasLoaded>();

		GameObject dialogObject = make("rateDialog", Vector3.zero, null);
		NXTwoButtonDialog dialog = dialogObject.AddComponent<NXTwoButtonDialog>();
		dialog.Button1Text = "Rate";
		dialog.Button2Text = "Quit";
		dialog.m_buttonStyle = new GUIStyle();
		dialog.m_textStyle = new GUIStyle();
		dialog.m_boxStyle = new GUIStyle();
		dialog.m_backgroundBlackenTexture = texture("blacken", 8, 8);
		dialog.m_dialogButtonNormYPos = 1.8f;
		dialog.m_dialogButtonWidth = 0.15f;
		dialog.m_dialogButtonHeight = 0.1f;
		// The dialog object starts inactive and is handed to the menu as m_quitRateDialog at the
		// end of this builder.
		dialogObject.SetActive(false);

		GUIMainMenu menu = make("mainMenu", Vector3.zero, null).AddComponent<GUIMainMenu>();
		menu.m_emptyMaterial = material("empty", null);
		menu.m_loggedInLightMaterial = material("loggedInLight", texture("loggedInLight", 64, 64));
		menu.m_buttonMaterial = material("button", texture("button", 256, 64));
		menu.m_buttonPressedMaterial = material("buttonPressed", texture("buttonPressed", 256, 64));
		menu.m_fontStyle = new GUIStyle();
		menu.m_textureBlack = texture("black", 8, 8);
		menu.m_profileImageBackground = texture("profileBackground", 64, 64);
		menu.m_profileImageBackgroundBorder = texture("profileBorder", 64, 64);
		menu.m_socialIconsBackground = texture("socialBackground", 64, 64);
		menu.m_loadingBoxTexture = texture("loadingBox", 64, 64);
		menu.m_soundOnTexture = texture("soundOn", 64, 64);
		menu.m_soundOffTexture = texture("soundOff", 64, 64);
		menu.m_tutorialTexture = texture("tutorial", 800, 600);
		menu.m_facebookLogo = texture("facebookLogo", 128, 128);
		menu.m_twitterLogo = texture("twitterLogo", 128, 128);
		menu.m_googlePlusLogo = texture("googlePlusLogo", 128, 128);
		menu.m_quitRateDialog = dialogObject;
	}

	static void buildPreload()
	{
		make("levelLoader", Vector3.zero, null).AddComponent<LevelLoader>();

		// Every persistent component shares this one object, which Globals keeps across scene
		// loads. The NetworkView added here is the component Globals' networkView.RPC calls go
		// through.
		GameObject globals = make("globals", Vector3.zero, null);
		globals.AddComponent<Globals>();
		globals.AddComponent<NetworkView>();
		globals.AddComponent<NXConsole>();
		globals.AddComponent<SimpleConsole>();
		globals.AddComponent<InternetConnectionChecker>();
		globals.AddComponent<AdsMenu>();
		globals.AddComponent<NXFacebook>();
		globals.AddComponent<NXTwitter>();
		globals.AddComponent<AudioSource>();
		globals.AddComponent<MusicGameplay>();
		globals.AddComponent<SoundEnablerDisabler>();
		globals.AddComponent<PopupMessage>().m_style = new GUIStyle();
		globals.AddComponent<NXServer>();
		globals.AddComponent<NXClient>();
	}

	static GameObject lightFlares(GameObject enemy, int count)
	{
		// Planes sit at x = i*2 - 1, so two flares land at -1 and 1, half a unit up.
		for (int i = 0; i < count; i++)
			make("lightFlarePlane" + i, new Vector3(i * 2 - 1, 0.5f, 0), enemy);
		return enemy;
	}

	static void buildRace()
	{
		make("raceStart", Vector3.zero, null).AddComponent<EnsurePreSceneWasLoaded>();

		// The ship, its input and its wings.
		GameObject ship = make("ship", Vector3.zero, null);
		// This Rigidbody lets the ship's trigger report contacts even with triggers that have
		// none, such as the enemy ray.
		ship.AddComponent<Rigidbody>();
		trigger(ship, new Vector3(2, 1, 3));
		NXShipUserInput input = ship.AddComponent<NXShipUserInput>();
		GameObject pairs = make("inputPairs", Vector3.zero, ship);
		// Both pairs sit on one child object and are told apart only by these references.
		// Left-right feeds the Y and Z rotations and both wings' horizontal rotation; up-down
		// feeds the X rotation and the wings' vertical rotation.
		NXBooleanPair leftRight = pairs.AddComponent<NXBooleanPair>();
		NXBooleanPair upDown = pairs.AddComponent<NXBooleanPair>();
		NXUserInputBooleanSetter setter = ship.AddComponent<NXUserInputBooleanSetter>();
		setter.m_boolLeftRight = leftRight;
		setter.m_boolUpDown = upDown;
		setter.m_userInput = input;
		ship.AddComponent<ShipSteerXAxisRotation>().m_input = upDown;
		ship.AddComponent<ShipSteerYAxisRotation>().m_input = leftRight;
		ship.AddComponent<ShipSteerZAxisRotation>().m_input = leftRight;
		// The wings have no parent, so their x of -1.5 and 1.5 is in world space; MyController
		// receives them below.
		GameObject[] wings = { make("wingLeft", new Vector3(-1.5f, 0, 0), null), make("wingRight", new Vector3(1.5f, 0, 0), null) };
		foreach (GameObject wing in wings)
		{
			wing.AddComponent<ShipWingHorizontalRotation>().m_input = leftRight;
			wing.AddComponent<ShipWingVerticalRotation>().m_input = upDown;
		}
		MyController controller = ship.AddComponent<MyController>();
		controller.m_userInput = input;
		controller.m_wings = wings;

		// The track, laid before the skin is applied to it.
		make("track", new Vector3(0, -1, 0), null).AddComponent<Trackgen>();
		// The track and its surface both sit one unit below the ship.
		make("trackSphere", new Vector3(0, -60, 100), null).AddComponent<SphereTrackScript>();
		GameObject surface = make("trackSurface", new Vector3(0, -1, 0), null);
		renderer(surface, material("trackSurface", texture("trackSurface", 64, 64)));
		surface.AddComponent<ScrollingTexture>();

		// The camera follows the ship, shakes and applies the skin.
		GameObject camera = make("Main Camera", new Vector3(0, 4.5f, -15), null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraShipFollow>().m_followObject = ship.transform;
		CameraShake shake = camera.AddComponent<CameraShake>();
		shake.m_shakeAmplitudeUser = 0.3f;
		shake.m_shakeFrequencyUser = 2.0f;
		GameObject vignette = make("vignette", Vector3.zero, null);
		Material vignetteMaterial = material("vignette", texture("vignette", 64, 64));
		vignetteMaterial.SetVector("_Scale", new Vector4(1, 1, 1, 1));
		renderer(vignette, vignetteMaterial);
		// The quad takes the Camera component added above, so the camera has to be built first.
		vignette.AddComponent<ScreenSpaceQuad>().m_camera = camera.GetComponent<Camera>();
		// Child 0 of the track prefab is the straight segment. All four segments share its
		// material, so swapping this material's texture reskins the whole track.
		Material trackMaterial = ((GameObject)Resources.Load("Meshes/track2")).transform.GetChild(0).renderer.sharedMaterial;
		TextureSwapper swapper = camera.AddComponent<TextureSwapper>();
		TextureSwapper.Swap swap = new TextureSwapper.Swap();
		swap.m_material = trackMaterial;
		// Index 0 is the original "track skin 0" and index 1 a second blank skin, matching the two
		// SkinGameObjects entries below.
		swap.m_textures = new Texture[] { trackMaterial.mainTexture, texture("track skin 1", 64, 64) };
		swapper.m_swaps = new TextureSwapper.Swap[] { swap };
		SkinSwapper skins = camera.AddComponent<SkinSwapper>();
		skins.m_textureSwapper = swapper;
		skins.m_vignette = vignette;
		skins.m_camera = camera;
		skins.m_skins = new SkinSwapper.SkinGameObjects[2];
		for (int i = 0; i < 2; i++)
		{
			skins.m_skins[i] = new SkinSwapper.SkinGameObjects();
			// Each of the two skins activates one decor object 5 units down and 50 ahead.
			skins.m_skins[i].m_gameObjectsToActivate = new GameObject[] { make("skin" + i + "Decor", new Vector3(0, -5, 50), null) };
		}

		// Traffic is built after the ship but only needs the vehicles prefab, which
		// registerResources has already stored.
		buildTraffic();

		// Enemies aimed at the ship, coming from the distance.
		GameObject rayShooter = lightFlares(make("enemyRayShooter", new Vector3(0, 0, 300), null), 2);
		audio(rayShooter, "laser");
		EnemyRayShooter rays = rayShooter.AddComponent<EnemyRayShooter>();
		rays.m_playerShip = ship;
		rays.m_offset = new Vector3(0, 0, -6.7f);
		make("enemyRayShooterRotating", new Vector3(-5, 0, 320), null).AddComponent<EnemyRayShooterRotating>().m_playerShip = ship;
		make("enemyRotatingDiagonal", new Vector3(5, 0, 340), null).AddComponent<EnemyRotatingDiagonal>().m_playerShip = ship;
		GameObject missileShooter = lightFlares(make("enemyMissileShooter", new Vector3(0, 0, 360), null), 2);
		// Sounds come through audio(), so "laser" and "rocket fire" must be among the clips
		// registered earlier.
		audio(missileShooter, "rocket fire");
		missileShooter.AddComponent<EnemyMissileShooter>().m_playerShip = ship;

		// Effects.
		GameObject wreck = make("enemyWreck", new Vector3(0, 5, 60), null);
		for (int i = 0; i < 3; i++)
			make("piece" + i, Vector3.zero, wreck);
		wreck.AddComponent<EnemyDestruction>().m_delayInSeconds = 0.5f;
		GameObject sparks = make("sparks", new Vector3(0, 0, 80), null);
		sparks.AddComponent<ParticleSystem>();
		GameObject exhausts = make("exhausts", new Vector3(0, 0, -1), ship);
		make("exhaustLeft", new Vector3(-0.5f, 0, 0), exhausts);
		make("exhaustRight", new Vector3(0.5f, 0, 0), exhausts);
		// The exhausts group, with its two children, is handed the particle system created on the
		// sparks object at z 80.
		exhausts.AddComponent<ChildParticleAttacher>().m_particleSystem = sparks.GetComponent<ParticleSystem>();
		make("devTexture", Vector3.zero, null).AddComponent<DevTexture>().m_texture = texture("dev", 16, 16);
	}

	/// <summary>Three narrow lanes coming at the ship from z 120: a vehicle on any of them hits a
	/// ship that stays in the middle.</summary>
	static void buildTraffic()
	{
		// The loaded prefab holds the car, truck and pick-up children named in the frequency list
		// below.
		GameObject vehicles = (GameObject)Resources.Load("Prefabs/traffic/vehicles");
		GameObject trafficObject = make("traffic", Vector3.zero, null);
		TrafficSpawner spawner = trafficObject.AddComponent<TrafficSpawner>();
		float[] laneX = { -2.5f, 0, 2.5f };
		spawner.m_lanePresets = new TrafficSpawner.LaneEditorInfo[laneX.Length];
		for (int i = 0; i < laneX.Length; i++)
		{
			TrafficSpawner.LaneEditorInfo lane = new TrafficSpawner.LaneEditorInfo();
			// Each lane runs from z 120 to z -20, a span of 140 units that passes the ship at z 0;
			// the lanes are 2.5 apart.
			lane.laneVehicleSpawnLocationDummy = make("laneSpawn" + i, new Vector3(laneX[i], 0, 120), trafficObject);
			lane.laneVehicleDestroyLocationDummy = make("laneEnd" + i, new Vector3(laneX[i], 0, -20), trafficObject);
			lane.rotateTrafficMeshBy180 = true;
			spawner.m_lanePresets[i] = lane;
		}
		spawner.m_parameters = new TrafficSpawner.Parameters();
		spawner.m_parameters.m_prefabWithChildModelsToSpawn = vehicles;
		spawner.m_parameters.m_spawnDistanceRandomizationFactor = 0.5f;
		spawner.m_customSpawnFrequencies = new TrafficSpawner.SpawnFrequencyCollection();
		string[] frequencyNames = { "car", "truck", "powerUpSmall", "powerUpLarge", "powerUpFreeze" };
		// These are relative weights keyed by the prefab's child names. As shares of their total
		// of 2.6, a car or a truck is about 0.38 each and a large pick-up about 0.04.
		float[] frequencies = { 1.0f, 1.0f, 0.3f, 0.1f, 0.2f };
		spawner.m_customSpawnFrequencies.spawnFrequencies = new TrafficSpawner.SpawnFrequency[frequencyNames.Length];
		for (int i = 0; i < frequencyNames.Length; i++)
		{
			spawner.m_customSpawnFrequencies.spawnFrequencies[i] = new TrafficSpawner.SpawnFrequency();
			spawner.m_customSpawnFrequencies.spawnFrequencies[i].prefabChildName = frequencyNames[i];
			spawner.m_customSpawnFrequencies.spawnFrequencies[i].spawnFrequency = frequencies[i];
		}
	}
}
