/*
 * Tests that run the whole game through IslandScene.Start and then work on the player state it
 * loads. They cover table loading, saving and reloading the profile through a temporary file,
 * language lookups, levels from thresholds, items, and quests. Several tests change statics such
 * as the system language, LevelUpEvent or QuestCompleteEvent, and put them back in finally blocks.
 * Data the tables lack is added to the type arrays within the test itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game as the program runs it (IslandScene.Start: data/ tables, default profile coin 10 and axe 1,
// thresholds 0 20 50 100 200, quests GROW_TREE, GARDENER at level 2, MAIL_WOOD).
public class GameTests
{
	static int Count(string item) { return PlayerItems.GetItem(item).count; }
	/// <summary>
	/// Passing false makes GetItem return null for an item not held, which this turns into false.
	/// </summary>
	static bool Held(string item) { return PlayerItems.GetItem(item, false) != null; }

	[Fact]
	public void StartLoadsTablesThenTheProfileAndItsScene()
	{
		IslandScene.Start();
		Assert.False(GuiLoadScreen.instance.enabled);
		// Types keep the table's row order; the spawned entities follow another order, so the
		// later check sorts the names first.
		Assert.Equal(new[] { "tree", "bush", "dragon", "teleport" }, Entities.instance.types.Select(t => t.name));
		Assert.Equal(5, Items.GetItemType("bush").price.Single().count);
		Assert.Equal(3, Quests.instance.types.Length);
		Assert.Equal(5, PlayerExperience.instance.types.Length);
		Assert.Equal("Axe", Language.GetValue("axe"));

		Assert.Equal("main", Scenes.loadedSceneName);
		Entity[] entities = PlayerEntities.GetPlayerEntities();
		Assert.Equal(new[] { "bush", "dragon", "teleport", "tree" }, entities.Select(e => e.name).OrderBy(n => n));
		Assert.All(entities, e => Assert.Same(PlayerEntities.instance.transform, e.transform.parent));
		Assert.Equal("(3.0, 0.0, 3.0)", Entities.GetEntityByName("tree").transform.position.ToString());
		// The default profile starts the player at level 1 with 10 coins and one axe.
		Assert.Equal((10, 1, 1), (Count("coin"), Count("axe"), Player.instance.level));
		Assert.True(PlayerQuests.IsExists("GROW_TREE"));
		// Start must log no errors at all.
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void ProfileIsSavedLoadedAndDeletedThroughPlayerPrefs()
	{
		// A fresh temporary file is used for every run; each Start(path) reuses it, so the second
		// start reads what Save wrote, and finally deletes it even when an assert fails.
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		try
		{
			IslandScene.Start(path);
			PlayerItems.AddItem("wood", 2);
			Player.AddExperience(25);
			Entities.GetEntityByName("tree").transform.position = new Vector3(6, 0, 6);
			Profile.Save();

			IslandScene.Start(path);
			// 25 experience lies between the thresholds 20 and 50, which gives level 2.
			Assert.Equal((2, 25, 2), (Count("wood"), Player.instance.experience, Player.instance.level));
			Assert.Equal("(6.0, 0.0, 6.0)", Entities.GetEntityByName("tree").transform.position.ToString());

			// Quitting saves, the last scene too
			PlayerItems.AddItem("wood");
			Scenes.instance.ChangeScene("island,SpawnPoint");
			// Quitting without an explicit Save must still keep the third wood and the island as
			// the last scene.
			Engine.Quit();
			IslandScene.Start(path);
			Assert.Equal(3, Count("wood"));
			Assert.Equal("island", Scenes.loadedSceneName);

			Profile.Delete(Player.instance.profile);
			// Once deleted, the profile no longer loads, and items, profile and quests fall back
			// to the default texts, with quests empty.
			Assert.False(Profile.Load(Player.instance.profile));
			Assert.Equal(Profile.instance.defaultItems.text, PlayerItems.instance.serializedItems);
			Assert.Equal(Profile.instance.defaultProfile.text, Player.instance.serializedProfile);
			Assert.Equal("", PlayerQuests.instance.serializedQuests);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void LanguageFallsBackToTheDefaultAndGetValueCoversBlankSpaceAndArgument()
	{
		// German has no column in the language table, so English is expected; finally restores
		// English for the tests that follow.
		Application.systemLanguage = SystemLanguage.German;
		try
		{
			IslandScene.Start();
			Assert.Equal("English", Language.instance.currentLanguage);
			Assert.Equal("Axe", Language.GetValue("axe"));
			Assert.Equal("NO_SUCH_KEY", Language.GetValue("no_such_key"));
			Language.values["BLANK"] = "  ";
			Language.values["NOTHING"] = "<space>";
			Language.values["GREETING"] = "Hello %a, %a";
			// Keys are matched in upper case. A value that is only spaces yields the key itself,
			// <space> yields an empty string, and %a is replaced at every place only when an
			// argument is given.
			Assert.Equal("BLANK", Language.GetValue("blank"));
			Assert.Equal("", Language.GetValue("nothing"));
			Assert.Equal("Hello Ann, Ann", Language.GetValue("greeting", "Ann"));
			Assert.Equal("Hello %a, %a", Language.GetValue("greeting"));
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void LevelsFollowThresholdsAndRaiseLevelUp()
	{
		IslandScene.Start();
		int[] experience = { 0, 19, 20, 199, 200, 5000 };
		// 19 stays at level 1 and 20 reaches 2; 199 is below 200, so it gives 4; 5000 is capped at
		// the last level, 5.
		Assert.Equal(new[] { 1, 1, 2, 4, 5, 5 }, experience.Select(PlayerExperience.GetLevel));
		// Level 2 spans 20 to 50, so 35 gives (35 - 20) / 30 = 0.5; 100 starts level 4, so its
		// progress is 0.
		Assert.Equal(0.5f, PlayerExperience.GetProgress(35), 4);
		Assert.Equal(0f, PlayerExperience.GetProgress(100), 4);

		int levelUps = 0;
		PlayerHandler onLevelUp = () => levelUps++;
		Player.LevelUpEvent += onLevelUp;
		try
		{
			Player.AddExperience(19);
			Assert.Equal((1, 0), (Player.instance.level, levelUps));
			Player.AddExperience(1);
			Assert.Equal((2, 1), (Player.instance.level, levelUps));
			// Going from 20 to 520 passes 50, 100 and 200, yet the counter rises only by one, to
			// 2.
			Player.AddExperience(500);
			Assert.Equal((5, 2), (Player.instance.level, levelUps));
		}
		finally
		{
			Player.LevelUpEvent -= onLevelUp;
		}
	}

	[Fact]
	public void ItemsAreAddedBoughtCraftedSpentSortedAndSaved()
	{
		IslandScene.Start();
		MonoBehaviour sender = PlayerItems.instance;
		PlayerItems.AddItem("wood", 2);
		PlayerItems.AddItem("wood");
		PlayerItems.AddItem("xp", 7);
		// Two additions of wood share one entry, and xp goes into experience rather than into the
		// inventory.
		Assert.Single(PlayerItems.instance.playerItems.Cast<PlayerItem>(), i => i.type.name == "wood");
		Assert.Equal((3, 7), (Count("wood"), Player.instance.experience));
		Assert.False(Held("xp"));

		// The axe costs coin:3; the bush, an entity, coin:5 from the shop and stays out of the inventory
		Assert.True(PlayerItems.BuyItem(sender, "axe"));
		Assert.True(PlayerItems.BuyItem(sender, "bush"));
		Assert.False(Held("bush"));
		Assert.False(PlayerItems.BuyItem(sender, "axe"));
		// Coins go from 10 to 7 after the axe and to 2 after the bush; 2 is below the axe's price
		// of 3, so the second purchase fails.
		Assert.Equal((2, 2), (Count("coin"), Count("axe")));

		// A coins pack gives "coin" and counts as a payment (no such item in data/: added here)
		Items.instance.types = Items.instance.types.Append(new ItemType { name = "coins_50" }).ToArray();
		int payments = Player.instance.payments;
		Assert.True(PlayerItems.BuyItem(sender, "coins_50", 50));
		// The pack adds its count, 2 + 50 = 52, and raises payments by one instead of being held.
		Assert.Equal((52, payments + 1), (Count("coin"), Player.instance.payments));
		Assert.False(Held("coins_50"));

		// Crafting pays the craft price (a plank: wood:2); an entity is not added
		PlayerItems.CraftItem(sender, new ItemRecipeType { item = new ItemPrice { typeName = "plank", count = 1 } });
		// The plank costs wood:2, so wood goes from 3 to 1.
		Assert.Equal((1, 1), (Count("wood"), Count("plank")));
		PlayerItems.CraftItem(sender, new ItemRecipeType { item = new ItemPrice { typeName = "tree", count = 1 } });
		Assert.False(Held("tree"));

		// The axe (max usage 3) loses one unit per three uses; wood goes at 0, coin (not removable) stays
		PlayerItems.RemoveItem("axe", 2);
		Assert.Equal((2, 2), (Count("axe"), PlayerItems.GetItem("axe").usage));
		PlayerItems.RemoveItem("axe");
		// Two uses raise usage to 2 on the same unit; the third reaches 3, which removes one axe
		// and resets usage to 0.
		Assert.Equal((1, 0), (Count("axe"), PlayerItems.GetItem("axe").usage));
		PlayerItems.RemoveItem("wood");
		PlayerItems.RemoveItem("coin", 52);
		Assert.False(Held("wood"));
		// Removing the last wood drops its entry, but coin keeps an entry at 0.
		Assert.Equal(0, PlayerItems.GetItem("coin", false).count);

		// Sorted by translated name: Axe, Bush, Coins, Plank, Wood
		PlayerItems.AddItem("wood");
		PlayerItems.AddItem("bush");
		PlayerItems.SortItems();
		Assert.Equal(new[] { "axe", "bush", "coin", "plank", "wood" }, PlayerItems.instance.playerItems.Cast<PlayerItem>().Select(i => i.type.name));

		PlayerItems.RemoveItem("axe");
		string saved = PlayerItems.Serialize();
		PlayerItems.AddItem("wood", 5);
		PlayerItems.RemoveItem("axe", 2);
		PlayerItems.instance.serializedItems = saved;
		PlayerItems.Unserialize();
		// The save holds wood 1, axe 1 with usage 1 and five entries, so the later changes are
		// undone by Unserialize.
		Assert.Equal((1, 1, 1, 5), (Count("wood"), Count("axe"), PlayerItems.GetItem("axe").usage, PlayerItems.instance.playerItems.Count));

		// A saved item no longer in the item table is dropped, so adding and saving still work
		PlayerItems.instance.serializedItems = saved.Replace("\"wood\"", "\"gone\"");
		PlayerItems.Unserialize();
		PlayerItems.AddItem("wood");
		Assert.DoesNotContain("gone", PlayerItems.Serialize());

		// Items made from the default prefab keep their own icons
		GameObject wood = Items.GetItemType("wood").InstantiateItem(), axe = Items.GetItemType("axe").InstantiateItem();
		// Both items come from the same default prefab but must show their own textures.
		Assert.Equal(("wood", "axe"), (wood.renderer.sharedMaterial.mainTexture.name, axe.renderer.sharedMaterial.mainTexture.name));
	}

	[Fact]
	public void QuestsUnlockProgressCompleteOnceAndAreSaved()
	{
		IslandScene.Start();
		// A quest after GROW_TREE on the island (data/ has none such: added here)
		Quests.instance.types = Quests.instance.types.Append(new QuestType { name = "ISLAND_BUSHES", requiredQuests = "GROW_TREE", requiredScenes = "island",
			requiredEntities = new[] { new QuestEntity { entityName = "bush", count = 2, stateName = "ripe" },
				new QuestEntity { entityName = "tree", count = 1, stateName = "grown" } } }).ToArray();
		HashSet<string> completable = new HashSet<string>();
		PlayerQuestUpdateHandler onComplete = name => completable.Add(name);
		PlayerQuests.QuestCompleteEvent += onComplete;
		try
		{
			Scenes.instance.ChangeScene("island,SpawnPoint");
			// On the island, while GROW_TREE is still open, the quest is not given.
			Assert.False(PlayerQuests.IsExists("ISLAND_BUSHES"));
			Scenes.instance.ChangeScene("main,SpawnPoint");

			PlayerQuest tree = PlayerQuests.GetPlayerQuest("GROW_TREE");
			PlayerQuests.UpdateQuestEntities("tree", "small");
			Assert.False(tree.CanBeCompleted());
			// Only the grown state counts for GROW_TREE; small changes nothing.
			PlayerQuests.UpdateQuestEntities("tree", "grown");
			Assert.True(tree.CanBeCompleted());
			Assert.Contains("GROW_TREE", completable);

			// Required items: an items update reports the mail quest
			Assert.False(PlayerQuests.GetPlayerQuest("MAIL_WOOD").CanBeCompleted());
			PlayerItems.AddItem("wood", 2);
			Assert.Contains("MAIL_WOOD", completable);

			PlayerQuests.CompleteQuest(tree);
			PlayerQuests.CompleteQuest(tree);
			// Completing twice pays once: 10 + 10 = 20 coins and 10 experience.
			Assert.Equal((20, 10), (Count("coin"), Player.instance.experience));
			Assert.True(PlayerQuests.IsQuestCompleted("GROW_TREE"));
			Assert.False(PlayerQuests.IsExists("ISLAND_BUSHES"));
			Scenes.instance.ChangeScene("island,SpawnPoint");
			Assert.True(PlayerQuests.IsExists("ISLAND_BUSHES"));

			// Level 2 (20 xp) unlocks GARDENER
			Assert.False(PlayerQuests.IsExists("GARDENER"));
			// 10 experience plus 10 reaches the threshold of 20, which is level 2.
			Player.AddExperience(10);
			Assert.True(PlayerQuests.IsExists("GARDENER"));

			PlayerQuests.UpdateQuestEntities("bush", "ripe");
			string saved = PlayerQuests.Serialize();
			PlayerQuests.UpdateQuestEntities("bush", "ripe");
			PlayerQuests.instance.serializedQuests = saved;
			// The second ripe bush came after the save, so restoring brings progress back to 1 and
			// keeps GROW_TREE completed.
			PlayerQuests.Unserialize();
			PlayerQuest bushes = PlayerQuests.GetPlayerQuest("ISLAND_BUSHES");
			Assert.True(PlayerQuests.IsQuestCompleted("GROW_TREE"));
			Assert.Equal(1, bushes.entitiesProgress.Cast<PlayerQuestEntityProgress>().Single().progress);
			Assert.False(bushes.CanBeCompleted());
			PlayerQuests.UpdateQuestEntities("bush", "ripe");
			// The tree, the other entity it needs, is not counted yet
			Assert.False(bushes.CanBeCompleted());
			PlayerQuests.UpdateQuestEntities("tree", "grown");
			// Both entity needs must be met before the quest can be completed.
			Assert.True(bushes.CanBeCompleted());
		}
		finally
		{
			PlayerQuests.QuestCompleteEvent -= onComplete;
		}
	}
}
