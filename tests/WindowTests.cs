// The windows and the HUD, driven through their buttons: inventory, mailbox, map, quests, speed-up,
// load screen.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

public class WindowTests
{
	/// <summary>
	/// The screen text is split into lines with any trailing CR removed; Shows needs an exact line,
	/// while Line returns the first line containing the text, or -1.
	/// </summary>
	static string[] Lines() { return Engine.Screen().Split('\n').Select(line => line.TrimEnd('\r')).ToArray(); }
	static bool Shows(string line) { return Lines().Contains(line); }
	static int Line(string text) { return Array.FindIndex(Lines(), line => line.Contains(text)); }
	static int Count(string item) { return PlayerItems.GetItem(item).count; }
	/// <summary>
	/// Counts entity objects in the scene, including one still being placed.
	/// </summary>
	static int Entities(string name) { return Object.FindObjectsOfType(typeof(Entity)).Count(e => e.name == name); }

	[Fact]
	public void HudOpensEachWindow()
	{
		IslandScene.Start();
		foreach (string window in new[] { "Inventory", "Quests", "Mailbox" })
		{
			Assert.True(Engine.Click(window));
			// Window titles are shown indented by two spaces.
			Assert.True(Shows("  " + window));
			Assert.True(Engine.Click("X"));
			Engine.Step();
			Assert.False(Shows("  " + window));
		}
		Assert.True(Engine.Click("Map"));
		Assert.True(Shows("  {marker}"));
	}

	[Fact]
	public void HudFollowsExperienceAndLevelUpChecksQuests()
	{
		IslandScene.Start();
		Assert.True(Shows("Level 1") && Shows("Experience 0%"));
		Player.AddExperience(10);
		Engine.Step();
		// 10 of the 20 needed for level 2 shows as 50 percent.
		Assert.True(Shows("Level 1") && Shows("Experience 50%"));
		Assert.Null(PlayerQuests.GetPlayerQuest("GARDENER"));
		Player.AddExperience(10);
		Engine.Click("Quests");
		Assert.True(Shows("Level 2") && Shows("Experience 0%"));
		// Reaching level 2 resets the bar to 0 percent and adds Gardener to the quests window.
		Assert.True(Shows("  <b>Gardener</b>"));
	}

	[Fact]
	public void LoadScreenShowsItsStatusAndHidesTheGui()
	{
		IslandScene.Start();
		GuiInventory.instance.Display(true);
		GuiLoadScreen.Display(true);
		GuiLoadScreen.instance.SetStatus("LOADING_PROFILE");
		Engine.Step();
		Assert.True(Shows("Loading the profile"));
		// While the load screen shows, no other window text is drawn.
		Assert.DoesNotContain("Inventory", Engine.Screen());
	}

	[Fact]
	public void InventoryListsRemovableItemsAndSorts()
	{
		IslandScene.Start();
		PlayerItems.AddItem("wood", 3);
		PlayerItems.AddItem("bush");
		Engine.Click("Inventory");
		Assert.True(Shows("  [{axe}]"));
		Assert.DoesNotContain("{coin}", Engine.Screen());
		// Before sorting, the earlier-added wood is listed before bush; coin is never listed.
		Assert.True(Line("[3 {wood}]") < Line("[1 {bush}]"));
		Assert.True(Engine.Click("Sort"));
		Engine.Step();
		Assert.True(Line("[1 {bush}]") < Line("[3 {wood}]"));
	}

	[Theory]
	[InlineData("Yes")]
	[InlineData("No")]
	public void PackAllAsksFirst(string answer)
	{
		IslandScene.Start();
		Engine.Click("Inventory");
		Assert.True(Engine.Click("Pack all"));
		Assert.True(Engine.Click(answer));
		Engine.Wait(1);
		bool yes = answer == "Yes";
		foreach (string packable in new[] { "tree", "bush" })
		{
			Assert.Equal(yes ? 0 : 1, Entities(packable));
			Assert.Equal(yes ? 1 : 0, Count(packable));
		}
		Assert.Equal(1, Entities("dragon"));
		Assert.False(Shows("  [Yes {agree}]"));
		// Yes turns tree and bush into one item each and closes the inventory; No keeps
		// everything. The dragon stays either way, and the dialog is gone.
		Assert.Equal(!yes, Shows("  Inventory"));
	}

	[Fact]
	public void PlacedEntityTakesItsItemOnlyOnConfirm()
	{
		IslandScene.Start();
		PlayerItems.AddItem("bush", 2);
		Engine.Click("Inventory");
		Assert.True(Engine.Click("bush"));
		// Clicking the item spawns a bush to place beside the existing one.
		Assert.Equal(2, Entities("bush"));
		Assert.True(Engine.Click("Confirm"));
		Engine.Step();
		// The item is taken only on confirm: 2 becomes 1.
		Assert.Equal(1, Count("bush"));
		Assert.False(Shows("[Cancel]"));

		Engine.Click("Inventory");
		Assert.True(Engine.Click("bush"));
		Assert.Equal(3, Entities("bush"));
		Assert.True(Engine.Click("Cancel"));
		Engine.Step();
		// Cancel removes the placed bush and keeps the item count.
		Assert.Equal(2, Entities("bush"));
		Assert.Equal(1, Count("bush"));
	}

	[Fact]
	public void MailIsSentWithItsItemsForItsReward()
	{
		IslandScene.Start();
		// The mail_new icon shows until the mailbox has been opened.
		Assert.True(Shows("[Mailbox {mail_new}]"));
		Engine.Click("Mailbox");
		Assert.False(Engine.Click("Send"));
		Assert.True(Shows("[Mailbox {mail}]"));
		PlayerItems.AddItem("wood", 2);
		Assert.True(Engine.Click("Send"));
		Assert.True(PlayerQuests.IsQuestCompleted("MAIL_WOOD"));
		Assert.Equal(0, Count("wood"));
		Assert.Equal(30, Count("coin"));
		// Sending takes the 2 wood and pays 20 coins, 10 + 20 = 30, and 10 experience.
		Assert.Equal(10, Player.instance.experience);
		Engine.Click("Mailbox");
		Assert.True(Shows("  Mailbox"));
		Assert.DoesNotContain("Wood for the village", Engine.Screen());
	}

	[Fact]
	public void MailboxShowsOnlyOnMain()
	{
		IslandScene.Start();
		Console.Exec("ChangeScene island,SpawnPoint");
		Engine.Click("Mailbox");
		Assert.False(Shows("  Mailbox"));
	}

	[Fact]
	public void MapLocksIslandsThenTheDragonFlies()
	{
		IslandScene.Start();
		Engine.Click("Map");
		Assert.Contains("Coming soon {map_volcano}] (disabled)", Engine.Screen());
		Assert.Contains("Required level 2 {map_island}] (disabled)", Engine.Screen());
		Player.AddExperience(20);
		Engine.Step();
		// At level 2, the island's lock changes from the level to the quest.
		Assert.Contains("Finish a quest first {map_island}] (disabled)", Engine.Screen());
		Assert.False(Engine.Click("Forest island"));
		PlayerQuests.CompleteQuest(PlayerQuests.GetPlayerQuest("GROW_TREE"));
		Engine.Step();
		Assert.True(Shows("  [<size=18>Forest island</size> {map_island}]"));
		Assert.True(Engine.Click("Forest island"));
		Engine.Step();
		Assert.Equal("island", Scenes.loadedSceneName);
		// After travelling, the map is closed.
		Assert.False(Shows("  {marker}"));
	}

	[Fact]
	public void SpeedUpEndsTheTimerForItsItems()
	{
		IslandScene.Start();
		Engine.Step();
		EntityState tree = GameObject.Find("tree").GetComponent<EntityState>();
		Assert.False(Engine.Click("Speed up"));
		IslandScene.Tap("tree");
		Assert.True(Shows("[Speed up 1 Coins]"));
		Assert.True(Engine.Click("Speed up"));
		Engine.Wait(1);
		// The speed up costs 1 coin: 10 becomes 9.
		Assert.Equal(9, Count("coin"));
		Assert.Equal("grown", tree.currentState.name);
	}

	[Fact]
	public void SpeedUpNeedsItsItems()
	{
		IslandScene.Start();
		PlayerItems.RemoveItem("coin", 10);
		Engine.Step();
		IslandScene.Tap("tree");
		Assert.True(Shows("[Speed up 1 Coins] (disabled)"));
		Assert.False(Engine.Click("Speed up"));
		// With 0 coins the button is disabled, and the tree stays small.
		Assert.Equal("small", GameObject.Find("tree").GetComponent<EntityState>().currentState.name);
	}

	[Fact]
	public void QuestsWindowCompletesAQuestOnItsButton()
	{
		IslandScene.Start();
		Engine.Step();
		IslandScene.Tap("tree");
		Engine.Click("Speed up");
		Engine.Wait(1);
		Assert.False(PlayerQuests.IsQuestCompleted("GROW_TREE"));
		Engine.Click("Quests");
		Assert.True(Engine.Click("Complete"));
		Assert.True(PlayerQuests.IsQuestCompleted("GROW_TREE"));
		// 10 coins, minus 1 for the speed up, plus 10 as the reward, gives 19.
		Assert.Equal(19, Count("coin"));
		Engine.Step();
		Assert.False(Shows("  <b>A tree of your own</b>"));
	}
}
