// The host's part (what Unity and the scene file would do): builds the island scene in code, with the
// managers and their inspector values, the windows, the player character, the cameras, the prefabs and
// blank placeholder textures, and the tables and default profile from data/. It holds no game logic.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call to Start rebuilds the whole scene through Build, so static fields such as
/// thirdPersonCamera always point at the newest scene's objects.
/// </summary>
public static class IslandScene
{
	/// <summary>
	/// Layer 8 gives Control.groundMask the value 1 &lt;&lt; 8 = 256, so ground raycasts hit only
	/// the scene prefabs' Ground objects built in Scene.
	/// </summary>
	public const int GroundLayer = 8;
	/// <summary>The inactive third-person camera, which GameCamera can switch to.</summary>
	public static GameObject thirdPersonCamera;

	/// <summary>
	/// Files are read from the data folder beside the running executable, and File.ReadAllText
	/// throws when one of them is missing.
	/// </summary>
	static string Data(string file) { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)); }
	/// <summary>
	/// The asset name is set apart from the file, so profile_entities.txt can still be named
	/// "entities".
	/// </summary>
	static TextAsset Text(string name, string file) { return new TextAsset(Data(file)) { name = name }; }
	static Texture2D Texture(string name) { return new Texture2D(64, 64) { name = name }; }
	static Material Material(string name) { return new Material { name = name }; }

	/// <summary>Starts the game with the PlayerPrefs file given (a new empty one when none) and runs frames
	/// until the load screen is gone, and one more, in which the entities' first Update runs.</summary>
	public static void Start(string prefsPath = null)
	{
		Engine.Reset();
		// Without a path, every run gets a new temp file named by a GUID, so no profile saved by
		// an earlier run is read.
		PlayerPrefs.path = prefsPath ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Engine.Load(Build);
		// The loop is capped at 100 frames, so Start returns even if loading never hides the load
		// screen.
		for (int i = 0; i < 100 && GuiLoadScreen.instance.enabled; i++) Engine.Step();
		Engine.Step();
	}

	/// <summary>A press and release of the pointer on the world object of that name.</summary>
	public static bool Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) return false;
		Vector3 center = target.transform.position;
		BoxCollider box = target.GetComponent<BoxCollider>();
		// Prefabs built by Solid have their box centered one unit above the pivot, so the pointer
		// aims at the middle of the collider and not at its base on the ground.
		if (box) center += box.center;
		Input.mousePosition = GameCamera.GetCurrent().WorldToScreenPoint(center);
		// Each Press steps one frame, so Control sees the button go down in one frame and up in
		// the next.
		Press(true);
		Press(false);
		return true;
	}

	/// <summary>Drags the pointer from the middle of the screen by dx, dy pixels.</summary>
	public static void Drag(float dx, float dy)
	{
		// Integer halves of the screen size: on a 1024x768 screen the drag starts at (512, 384).
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Press(true);
		// Five frames each move a fifth of the way: with dx = 100 the pointer sits 20, 40, 60, 80
		// and 100 pixels right of the middle.
		for (int i = 1; i <= 5; i++)
		{
			Input.mousePosition = new Vector3(Screen.width / 2 + dx * i / 5, Screen.height / 2 + dy * i / 5, 0);
			Engine.Step();
		}
		Press(false);
	}

	public static void Scroll(float amount)
	{
		Input.scrollWheel = amount;
		// One frame is stepped so scripts that read the wheel in Update see the amount.
		Engine.Step();
	}

	static void Press(bool down)
	{
		Input.mouseButtons[0] = down;
		Engine.Step();
	}

	static void Build()
	{
		// All the managers sit on one object, and each Awake stores its own static instance when
		// the component is added.
		GameObject game = new GameObject("Game");
		game.AddComponent<Game>();
		game.AddComponent<Mage>();
		game.AddComponent<Tables>().tables = new[] {
			Text("language", "language.txt"), Text("entities", "entities.txt"), Text("shop", "shop.txt"),
			Text("items", "items.txt"), Text("quests", "quests.txt"), Text("experience", "experience.txt") };
		game.AddComponent<AssetsPackage>().assets = Assets();
		game.AddComponent<Language>();
		Profile profile = game.AddComponent<Profile>();
		profile.defaultProfile = Text("profile", "profile.txt");
		profile.defaultEntities = Text("entities", "profile_entities.txt");
		profile.defaultItems = Text("items", "profile_items.txt");
		game.AddComponent<Player>();
		game.AddComponent<PlayerExperience>();
		game.AddComponent<PlayerItems>();
		game.AddComponent<PlayerQuests>();
		game.AddComponent<Items>().defaultPrefab = Prefab("item", "item");
		game.AddComponent<Quests>();
		game.AddComponent<Entities>();
		// Only "main" sets playerLocation, and Game.Start falls back to "main" when the profile
		// names no last scene.
		game.AddComponent<Scenes>().types = new[] { new SceneType { name = "main", playerLocation = true }, new SceneType { name = "island" } };
		// ControlMoveTarget raycasts against this mask, so a dragged entity is placed only on the
		// ground.
		game.AddComponent<Control>().groundMask = 1 << GroundLayer;
		game.AddComponent<ControlMoveTarget>();
		// Entities.LoadEntity parents player entities under this object, so it is a separate root
		// whose children are only those entities.
		new GameObject("PlayerEntities").AddComponent<PlayerEntities>();

		GameObject player = new GameObject("PlayerCharacter");
		GameObject character = new GameObject("Character");
		character.transform.parent = player.transform;
		character.AddComponent<Renderer>().material = Material("farmer");
		// The cameras follow the Character child, not the PlayerCharacter root that holds it.
		player.AddComponent<PlayerCharacter>().character = character;

		GameObject isoCamera = new GameObject("IsoCamera") { tag = "MainCamera" };
		// A pitch of 30 degrees and a yaw of 45 degrees give the diagonal, top-down view of an
		// isometric camera.
		isoCamera.transform.eulerAngles = new Vector3(30, 45, 0);
		isoCamera.AddComponent<Camera>();
		IsoCameraFollow follow = isoCamera.AddComponent<IsoCameraFollow>();
		follow.target = character.transform;
		follow.distance = 10;
		isoCamera.AddComponent<IsoCameraZoom>().zoom = 10;
		isoCamera.AddComponent<CameraDrag>();
		isoCamera.AddComponent<GameCamera>();

		GameObject thirdPerson = thirdPersonCamera = new GameObject("ThirdPersonCamera");
		thirdPerson.AddComponent<Camera>();
		CameraThirdPerson third = thirdPerson.AddComponent<CameraThirdPerson>();
		third.target = character.transform;
		third.relativePosition = new Vector3(0, 3, -6);
		// The components are added before the object is deactivated, and GameObject.Find cannot
		// reach an inactive object, so the static field keeps the only reference.
		thirdPerson.SetActive(false);

		BuildGui();
	}

	static void BuildGui()
	{
		GameObject gui = new GameObject("Gui");
		gui.AddComponent<Gui>().agreeButtonTexture = Texture("agree");
		GuiInventory inventory = gui.AddComponent<GuiInventory>();
		inventory.wndRect = new Rect(100, 100, 500, 400);
		// Each window gets its own id from 1 to 4, since immediate-mode GUI windows are told apart
		// by id.
		inventory.wndId = 1;
		inventory.wndIcon = Texture("inventory");
		GuiMailbox mailbox = gui.AddComponent<GuiMailbox>();
		mailbox.wndRect = new Rect(100, 100, 500, 400);
		mailbox.wndId = 2;
		mailbox.mailIcon = Texture("mail");
		mailbox.mailNewIcon = Texture("mail_new");
		GuiMap map = gui.AddComponent<GuiMap>();
		map.wndRect = new Rect(50, 50, 800, 600);
		map.wndId = 3;
		map.playerMarkerTexture = Texture("marker");
		map.buttons = new[] {
			new GuiMapButton { scene = "main", rect = new Rect(100, 300, 200, 150), texture = Texture("map_main") },
			new GuiMapButton { scene = "island", rect = new Rect(400, 100, 200, 150), texture = Texture("map_island"), requiredLevel = 2, requiredQuestName = "GROW_TREE" },
			new GuiMapButton { scene = "volcano", rect = new Rect(500, 350, 200, 150), texture = Texture("map_volcano"), enabled = false } };
		GuiQuests quests = gui.AddComponent<GuiQuests>();
		quests.wndRect = new Rect(100, 100, 500, 400);
		quests.wndId = 4;
		GuiLoadScreen loadScreen = gui.AddComponent<GuiLoadScreen>();
		loadScreen.background = Texture("background");
		loadScreen.loadScreen = Texture("load_screen");
		loadScreen.logo = Texture("logo");
		loadScreen.logoRect = new Rect(0, 50, 256, 128);
		gui.AddComponent<GuiActions>();
		gui.AddComponent<GuiDialog>();
		gui.AddComponent<GuiItemSlotElement>().slotWidth = 80;
		gui.AddComponent<GuiPayments>();
	}

	/// <summary>What the project's asset folders would hold: placeholder icons for every item and entity,
	/// the entity, scene and effect prefabs.</summary>
	static AssetType[] Assets()
	{
		// The first tab column of each line of both tables is taken. Header, "-state", blank and
		// "//" lines are dropped, and Distinct removes names found in both tables. A line
		// "wood<TAB>..." gives "wood", which becomes "items/wood.png".
		string[] names = (Data("items.txt") + "\n" + Data("entities.txt")).Split('\n').Select(line => line.Split('\t')[0].Trim())
			.Where(name => name != "" && name != "name" && name != "-state" && !name.Contains("//")).Distinct().ToArray();
		// Each name gets an icon under items/, entity names included.
		return names.Select(name => Asset("items/" + name + ".png", Texture(name))).Concat(new[] {
			Asset("entities/tree.prefab", Entity("tree", true,
				View("small", "tree_sprout", "tree_small", "tree_small"), View("grown", null, null, "tree_grown"), View("stump", null, null, "tree_stump"))),
			Asset("entities/bush.prefab", Entity("bush", true, View("growing", "bush_sprout", "bush", "bush"), View("ripe", null, null, "bush_ripe"))),
			Asset("entities/dragon.prefab", Teleport(Entity("dragon", false, Animations("idle", "dragon_idle"), Animations("fly", "dragon_fly")), "fly")),
			Asset("entities/teleport.prefab", Teleport(Entity("teleport", false), "")),
			Scene("main"), Scene("island"),
			Asset("fx/magic.prefab", Prefab("magic", "fx_magic", false)),
			Asset("fx/destroy.prefab", Prefab("destroy", "fx_destroy", false)) }).ToArray();
	}

	static AssetType Asset(string path, UnityEngine.Object asset)
	{
		// The as casts leave null in whichever of prefab and texture does not match the object.
		return new AssetType { path = path, prefab = asset as GameObject, texture = asset as Texture2D };
	}

	static GameObject Prefab(string name, string material, bool solid = true)
	{
		GameObject g = Engine.Prefab(name);
		Solid(g, material, solid);
		return g;
	}

	static void Solid(GameObject g, string material, bool collider)
	{
		g.AddComponent<Renderer>().material = Material(material);
		// Without a collider the object only renders, and raycasts pass through it.
		if (!collider) return;
		BoxCollider box = g.AddComponent<BoxCollider>();
		// A box of height 2 centered at y = 1 spans from the pivot up to y = 2.
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(1, 2, 1);
	}

	static GameObject Entity(string name, bool packable, params EntityViewState[] views)
	{
		// The entity's material has the same name as the entity itself.
		GameObject g = Prefab(name, name);
		g.AddComponent<Entity>();
		g.AddComponent<EntityState>();
		g.AddComponent<EntityControl>().packable = packable;
		g.AddComponent<EntityView>().viewStates = views;
		// The Animation component is there for the views made by Animations.
		g.AddComponent<Animation>();
		return g;
	}

	static GameObject Teleport(GameObject entity, string requiredState)
	{
		EntityTeleport teleport = entity.AddComponent<EntityTeleport>();
		teleport.targetScene = "island";
		teleport.requiredStateName = requiredState;
		return entity;
	}

	static EntityViewState View(string state, string start, string wait, string end)
	{
		return new EntityViewState { stateName = state, updateMaterials = true,
			startMaterial = start == null ? null : Material(start), waitMaterial = wait == null ? null : Material(wait), endMaterial = end == null ? null : Material(end) };
	}

	static EntityViewState Animations(string state, string clip)
	{
		AnimationClip animation = new AnimationClip { name = clip };
		// The same clip is used for the start, wait and end of the state.
		return new EntityViewState { stateName = state, updateAnimations = true, startAnimation = animation, waitAnimation = animation, endAnimation = animation };
	}

	/// <summary>A scene prefab: its ground on the ground layer and the spawn point.</summary>
	static AssetType Scene(string name)
	{
		GameObject scene = Engine.Prefab(name);
		GameObject ground = new GameObject("Ground") { layer = GroundLayer };
		ground.transform.parent = scene.transform;
		// Solid is called without a collider, so the wide box below replaces the 1x2x1 one.
		Solid(ground, name + "_ground", false);
		BoxCollider box = ground.AddComponent<BoxCollider>();
		box.center = new Vector3(0, -0.5f, 0);
		// A box 1 unit high centered at y = -0.5 has its top face at y = 0. It is 200 units wide,
		// so it reaches 100 units each way from the scene's origin.
		box.size = new Vector3(200, 1, 200);
		// The spawn point sits at the scene's origin and is the point named in Game.Start's
		// "scene,SpawnPoint" change.
		new GameObject("SpawnPoint").transform.parent = scene.transform;
		return Asset("scenes/" + name + ".prefab", scene);
	}
}
