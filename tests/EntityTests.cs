/*
 * Tests that drive the scene's entities the way play does and then read back their state, the
 * player's items and experience, and the saved entity data. The ways in are IslandScene.Start,
 * taps, drags, console messages and Engine.Step or Wait. Every test here begins with
 * IslandScene.Start, and several use EndTimer to force a running timer to finish. Results are
 * checked through the state's current name and timer, the drop count, the renderer and collider,
 * the loaded scene and PlayerEntities.Serialize.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Entities in the island scene of data/: their life, their view, teleports and their save.
public class EntityTests
{
	static Entity Get(string name) { return PlayerEntities.GetEntityByName(name); }
	/// <summary>
	/// Uses the one-argument GetItem; WithoutRequiredItemsNothingDrops relies on it giving a count
	/// of 0 for wood that is not held.
	/// </summary>
	static int Count(string item) { return PlayerItems.GetItem(item).count; }

	// The timer's deadline is put in the past rather than waiting real seconds.
	static void EndTimer(Entity entity)
	{
		entity.state.currentTimer = Clocks.time - 1;
		// The step lets the state see the passed deadline, so callers can assert the next state
		// straight after this returns.
		Engine.Step();
	}

	[Fact]
	public void TimerEndGoesToNextStateAndTellsQuests()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		// A fresh start already has a deadline ahead, so the tree's timer is running before any
		// tap.
		Assert.True(tree.state.currentTimer > Clocks.time);
		Engine.Step();
		IslandScene.Tap("tree");
		Engine.Wait(1);
		Assert.Equal("small", tree.state.currentState.name);
		EndTimer(tree);
		Assert.Equal("grown", tree.state.currentState.name);
		// Once the tree reaches grown, the test expects -1 in currentTimer rather than a new
		// deadline.
		Assert.Equal(-1, tree.state.currentTimer);
		Assert.True(PlayerQuests.GetPlayerQuest("GROW_TREE").CanBeCompleted());
	}

	[Fact]
	public void AxeTakesDropsUntilMaxThenStumpIsDestroyed()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		EndTimer(tree);
		IslandScene.Tap("tree");
		Assert.InRange(Count("wood"), 1, 3);
		Assert.Equal(10, Player.instance.experience);
		Assert.Equal(1, PlayerItems.GetItem("axe").usage);
		// One tap leaves the tree grown with one drop counted; the second tap moves it to stump,
		// so grown allows two drops here.
		Assert.Equal("grown", tree.state.currentState.name);
		Assert.Equal(1, tree.state.currentDrops);
		IslandScene.Tap("tree");
		// Each tap gives 1 to 3 wood, so two taps give 2 to 6, and experience rises by 10 per tap.
		Assert.InRange(Count("wood"), 2, 6);
		Assert.Equal(20, Player.instance.experience);
		Assert.Equal("stump", tree.state.currentState.name);
		EndTimer(tree);
		Engine.Wait(0.5f);
		Assert.Null(Get("tree"));
		// After the stump's timer and half a second, the entity is gone and so is its name from
		// the saved entities.
		Assert.DoesNotContain("\"tree\"", PlayerEntities.instance.serializedEntities);
	}

	[Fact]
	public void WithoutRequiredItemsNothingDrops()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		EndTimer(tree);
		// The default profile holds one axe with max usage 3, so three uses remove that unit and
		// the tap has no required item.
		PlayerItems.RemoveItem("axe", 3);
		IslandScene.Tap("tree");
		Assert.Equal(0, Count("wood"));
		Assert.Equal(0, tree.state.currentDrops);
		Assert.Equal("grown", tree.state.currentState.name);
	}

	[Fact]
	public void DropRollsChanceAndSkipsBrokenEntries()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		EndTimer(tree);
		tree.state.currentState.dropItems = new[] { null,
			new EntityDropItem { itemType = "wood", chance = 0 },
			new EntityDropItem { itemType = "xp", minCount = 1, maxCount = 2, chance = 100 } };
		// The null entry must be skipped, and chance 0 must never give wood. 500 drops of 1 or 2
		// xp give 500 to 1000; the range 501 to 999 demands that both counts occur.
		for (int i = 0; i < 500; i++) Console.BroadcastToAll("OnEntityDrop", tree.gameObject);
		Assert.Equal(0, Count("wood"));
		Assert.InRange(Player.instance.experience, 501, 999);
	}

	[Fact]
	public void PlacedEntityFollowsGroundAndWaitsFrozenUntilConfirmed()
	{
		IslandScene.Start();
		GameObject bush = PlayerEntities.AddEntity(GuiInventory.instance, "bush", true);
		// An entity added from the inventory becomes the control target, so the following drag
		// moves it.
		Assert.Same(bush, Control.currentTarget);
		IslandScene.Drag(100, 50);
		Assert.False(ControlMoveTarget.isDrag);
		Assert.NotEqual(Vector3.zero, bush.transform.position);
		// The drag ends with the entity off the origin and at height 0, on the ground.
		Assert.Equal(0, bush.transform.position.y, 3);
		Engine.Wait(1);
		EntityState state = bush.GetComponent<EntityState>();
		// A second later the timer is still 0: it does not start while the entity is being placed.
		Assert.Equal(0, state.currentTimer);
		GuiInventory.instance.OnConfirmButton();
		// Confirming sets a deadline ahead and releases the control target.
		Assert.True(state.currentTimer > Clocks.time);
		Assert.Null(Control.currentTarget);
	}

	[Fact]
	public void ViewPicksMaterialByTimerPhaseAndHidesOutsideItsState()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		Renderer renderer = tree.renderer;
		tree.state.currentTimer = Clocks.time + 4;
		Engine.Step();
		// With 4 seconds left the view shows the sprout material; with 1 second left, the small
		// one.
		Assert.Equal("tree_sprout", renderer.sharedMaterial.name);
		tree.state.currentTimer = Clocks.time + 1;
		Engine.Step();
		Assert.Equal("tree_small", renderer.sharedMaterial.name);
		EndTimer(tree);
		Assert.Equal("tree_grown", renderer.sharedMaterial.name);

		EntityView view = tree.GetComponent<EntityView>();
		view.visibleStateName = "small,stump";
		// grown is not in the comma list, so the update hides both the renderer and the collider.
		tree.state.OnStateUpdate();
		Assert.False(renderer.enabled);
		Assert.False(tree.collider.enabled);
		view.visibleStateName = "grown,stump";
		tree.state.OnStateUpdate();
		Assert.True(renderer.enabled);

		view.visibleChance = 50;
		// At 50 percent, the odds that 60 updates give only one outcome are 2 in 2^60, so both
		// values are expected.
		bool[] shown = Enumerable.Range(0, 60).Select(i => { tree.state.OnStateUpdate(); return renderer.enabled; }).ToArray();
		Assert.Contains(true, shown);
		Assert.Contains(false, shown);
	}

	[Fact]
	public void TeleportChangesSceneAndKeepsEachScenesEntities()
	{
		IslandScene.Start();
		GameObject islandPrefab = AssetsPackage.GetByPath("scenes/island.prefab").prefab;
		// The test expects the character at this position after the teleport, which ties child 1
		// to the arrival point.
		islandPrefab.transform.GetChild(1).localPosition = new Vector3(2, 0, 5);
		EndTimer(Get("tree"));
		Assert.True(IslandScene.Tap("teleport"));
		Assert.Equal("island", Scenes.loadedSceneName);
		Assert.Equal(new Vector3(2, 0, 5), PlayerCharacter.instance.character.transform.position);
		Assert.Equal(new[] { "dragon" }, PlayerEntities.GetPlayerEntities().Select(e => e.name));
		Assert.Equal(-1, Get("dragon").state.currentTimer);
		// The island holds only the dragon, yet the serialized data still names the tree left in
		// main.
		Assert.Contains("\"tree\"", PlayerEntities.Serialize());

		Console.Exec("ChangeScene main,SpawnPoint");
		Engine.Step();
		Assert.Equal(4, PlayerEntities.GetPlayerEntities().Length);
		Assert.Equal("grown", Get("tree").state.currentState.name);
		Assert.Equal(new Vector3(3, 0, 3), Get("tree").transform.position);
		// The dragon appears once for main and once for island in the saved list.
		Assert.Equal(2, new JSONObject(PlayerEntities.Serialize()).list.Cast<JSONObject>().Count(e => e.GetField("asset").str == "dragon"));
	}

	[Fact]
	public void DragonFliesToTheSceneItIsGiven()
	{
		IslandScene.Start();
		Entity dragon = Get("dragon");
		// Outside the fly state the message changes nothing; only after ChangeState("fly") does it
		// load the island.
		dragon.BroadcastMessage("OnFly", "island");
		Assert.Equal("main", Scenes.loadedSceneName);
		dragon.state.ChangeState("fly");
		dragon.BroadcastMessage("OnFly", "island");
		Assert.Equal("island", Scenes.loadedSceneName);
	}

	[Fact]
	public void SerializeAndLoadParametersAgree()
	{
		IslandScene.Start();
		Entity tree = Get("tree");
		tree.transform.eulerAngles = new Vector3(0, 90, 0);
		tree.state.currentDrops = 1;
		tree.SetVar("owner", "ann");
		tree.SetVar("owner", "bob");
		tree.SetVar("age", "3");
		// The second SetVar overwrites owner, and DeleteVar removes age, so vars keeps the form
		// name:value; with only owner:bob.
		tree.DeleteVar("age");
		Assert.Equal("bob", tree.GetVar("owner"));
		JSONObject json = tree.Serialize("main");
		Entity copy = Entities.LoadEntity(json, true, true, true).GetComponent<Entity>();
		// The loaded copy must serialize to the same text as the source.
		Assert.Equal(json.print(), copy.Serialize("main").print());
		Assert.Equal("owner:bob;", copy.vars);

		copy.control.rotations = new[] { new EntityControlRotation(), new EntityControlRotation {
			angles = new Vector3(0, 180, 0),
			colliders = new[] { new EntityControlCollider { colliderObject = copy.collider, center = new Vector3(1, 1, 0) } } } };
		JSONObject rotation = new JSONObject(JSONObject.Type.OBJECT);
		rotation.AddField("rotationId", 1);
		// rotationId 1 picks the second entry, applying its 180 degree yaw and its collider
		// centre.
		copy.LoadParameters(rotation);
		Assert.Equal(180, copy.transform.eulerAngles.y, 3);
		Assert.Equal(new Vector3(1, 1, 0), ((BoxCollider)copy.collider).center);
	}
}
