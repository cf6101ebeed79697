/*
 * Checks that Mage.Init turns a set of small in-memory tables into game types. Init resets the
 * engine and sets the system language first, builds a Game object holding Mage, Tables fed by
 * tab-separated text, an AssetsPackage and the table components, then runs Mage.Init as a
 * coroutine and steps once. The test then reads entities, items, shop prices, quests, experience
 * and language values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Mage.Init on small tables of the test's own ('|' stands for a tab)
public class TablesTests
{
	/// <summary>
	/// The prefabs and icons are compared by reference with the parsed types.
	/// </summary>
	static GameObject well = Engine.Prefab("well"), cabin = Engine.Prefab("cabin");
	static Texture2D plankIcon = new Texture2D(8, 8), hutIcon = new Texture2D(8, 8);

	/// <summary>
	/// Rows are joined with CRLF, so the parser must handle Windows line endings.
	/// </summary>
	static TextAsset Text(string name, params string[] rows) { return new TextAsset(string.Join("\r\n", rows).Replace('|', '\t')) { name = name }; }

	static void Init(SystemLanguage language)
	{
		Engine.Reset();
		// The language is set before loading, since the language column is chosen when Init runs.
		Application.systemLanguage = language;
		Engine.Load(() => {
			GameObject g = new GameObject("Game");
			g.AddComponent<Mage>();
			// In entities, a -state row adds a state to the entity above; the comment row and the
			// blank row are skipped.
			g.AddComponent<Tables>().tables = new[] {
				Text("language", "key|English|french", "hello|Hello|Bonjour", "two_lines|One<nl>Two|Un<nl>Deux"),
				Text("entities", "name|prefab|icon|state|next_state|timer|timer_items|required_items|drop_items|max_drops|recipes|unpackable",
					"// a comment", "well||plank|dry|full|30|coin:2||||plank:2:3, bucket|TRUE",
					"-state|||full|dry|||bucket:2|water:1:3:50,xp:5|4", "-state|||broken", "", "hut|cabin||idle"),
				Text("shop", "name|price", "hut|coin:5:1:3,plank:2", "plank|coin:4"),
				Text("items", "name|category|price|max_usage|not_removable|craft_price", "coin|money|||TRUE", "bucket|tools|coin:3|5||plank:2", "plank|wood|coin:1"),
				Text("quests", "name|required_level|required_quests|required_scenes|required_entities|required_items|reward_items|display",
					"FIRST_WELL|0|||well:2:full, hut|bucket|coin:10,xp:5", "MAIL_PLANKS|3|FIRST_WELL|main,island||plank:4|coin:20|FALSE"),
				Text("experience", "level|experience", "1|0", "2|10", "3|40") };
			// well names its prefab by row name and its icon by the icon column; hut uses the
			// prefab column and, having no icon, falls back to items/entities/hut.png.
			g.AddComponent<AssetsPackage>().assets = new[] {
				new AssetType { path = "entities/well.prefab", prefab = well }, new AssetType { path = "entities/cabin.prefab", prefab = cabin },
				new AssetType { path = "items/plank.png", texture = plankIcon }, new AssetType { path = "items/entities/hut.png", texture = hutIcon } };
			foreach (System.Type t in new[] { typeof(Language), typeof(Entities), typeof(Items), typeof(Quests), typeof(PlayerExperience) }) g.AddComponent(t);
		});
		Mage.instance.StartCoroutine(Mage.Init());
		Engine.Step();
	}

	/// <summary>
	/// By default, a price is expected to have no level limits: 0 to int.MaxValue.
	/// </summary>
	static void Price(ItemPrice p, string name, int count, int min = 0, int max = int.MaxValue) { Assert.Equal((name, count, min, max), (p.typeName, p.count, p.minLevel, p.maxLevel)); }

	[Fact]
	public void MageInitLoadsEveryTable()
	{
		try
		{
			Init(SystemLanguage.French);
			Assert.Empty(Debug.errors);

			// Prefabs and icons by name or column (the last icon fallback: items/entities/), states in order
			Assert.Equal(new[] { "well", "hut" }, Entities.instance.types.Select(t => t.name));
			EntityType w = Entities.GetEntityType("well"), hut = Entities.GetEntityType("hut");
			Assert.Equal((well, cabin, plankIcon, hutIcon, true, false), (w.entityPrefab, hut.entityPrefab, w.icon, hut.icon, w.unpackable, hut.unpackable));
			Assert.Equal(new[] { "dry", "full", "broken" }, w.states.Select(s => s.name));
			Assert.Equal("idle", hut.states.Single().name);
			EntityStateType dry = w.states[0], full = w.states[1];
			// full's empty timer cell gives 0.
			Assert.Equal(("full", 30, "dry", 0, 4), (dry.nextState, dry.timer, full.nextState, full.timer, full.maxDrops));
			Price(dry.timerItems.Single(), "coin", 2);
			Price(full.requiredItems.Single(), "bucket", 2);
			// water:1:3:50 reads as min 1, max 3, chance 50; xp:5 gives min = max = 5 and chance
			// 100.
			Assert.Equal(new[] { ("water", 1, 3, 50), ("xp", 5, 5, 100) }, full.dropItems.Select(d => (d.itemType, d.minCount, d.maxCount, d.chance)));
			// plank:2:3 reads as required level 2 and count 3; a bare bucket means level 0 and
			// count 1.
			Assert.Equal(new[] { ("plank", 2, 3), ("bucket", 0, 1) }, w.recipes.Select(r => (r.item.typeName, r.requiredLevel, r.item.count)));

			// Items, then the shop's prices over them and on the entity items
			Assert.Equal(new[] { "coin", "bucket", "plank" }, Items.instance.types.Select(t => t.name));
			ItemType coin = Items.GetItemType("coin"), bucket = Items.GetItemType("bucket"), plank = Items.GetItemType("plank"), hutItem = Items.GetItemType("hut");
			Assert.Equal((true, 0, false, 5, 0), (coin.notRemovable, coin.price.Length, bucket.notRemovable, bucket.maxUsage, plank.craftPrice.Length));
			Price(bucket.price.Single(), "coin", 3);
			Price(bucket.craftPrice.Single(), "plank", 2);
			// The shop's coin:4 replaces plank's coin:1 from the items table.
			Price(plank.price.Single(), "coin", 4);
			Assert.Equal((hut, 2), (hutItem.entityType, hutItem.price.Length));
			// The shop row turns hut into an item; coin:5:1:3 reads as count 5, levels 1 to 3.
			Price(hutItem.price[0], "coin", 5, 1, 3);
			Price(hutItem.price[1], "plank", 2);

			QuestType first = Quests.GetQuestType("FIRST_WELL"), mail = Quests.GetQuestType("MAIL_PLANKS");
			// well:2:full gives count 2 in state full; a bare hut gives count 1 and no state.
			Assert.Equal(new[] { ("well", 2, "full"), ("hut", 1, null) }, first.requiredEntities.Select(e => (e.entityName, e.count, e.stateName)));
			Price(first.requiredItems.Single(), "bucket", 1);
			Assert.Equal(new[] { ("coin", 10), ("xp", 5) }, first.rewardItems.Select(p => (p.typeName, p.count)));
			Assert.Equal((false, true, 0), (first.isMail, first.display, first.requiredLevel));
			Assert.Equal((true, false, 3, "FIRST_WELL", "main,island"), (mail.isMail, mail.display, mail.requiredLevel, mail.requiredQuests, mail.requiredScenes));

			Assert.Equal(new[] { 0, 10, 40 }, PlayerExperience.instance.types.Select(t => t.experience));

			// The system language's column (header case ignored), else the default one
			Assert.Equal(("French", "Bonjour", "Un\nDeux"), (Language.instance.currentLanguage, Language.GetValue("hello"), Language.GetValue("TWO_LINES")));
			Init(SystemLanguage.German);
			Assert.Equal(("English", "Hello"), (Language.instance.currentLanguage, Language.GetValue("hello")));
		}
		finally
		{
			// Restores the static language for the tests that follow.
			Application.systemLanguage = SystemLanguage.English;
		}
	}
}
