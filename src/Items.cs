/*
 * Item data types live here: recipes, item types, and prices that cache their item type, player
 * item and GUI content. The Items singleton holds the table item types plus one item type built
 * from each entity type, so entities can be held and sold as items. GetItemType searches the table
 * types first, then the entity ones, so it expects LoadEntitiesItems to have run after
 * Entities.instance.types was filled.
 */
using UnityEngine;

[System.Serializable]
public class ItemRecipeType {
	
	public ItemPrice item;
	public int requiredLevel;
	
}

// Item type class
[System.Serializable]
public class ItemType : ItemTypeBase {
	
	public GameObject itemPrefab;
	public int maxUsage;
	public bool notRemovable;
	[System.NonSerialized]
	public EntityType entityType;
	
	/// <summary>
	/// Uses the item's own prefab, or the default prefab textured with the icon. Either way the
	/// instance gets the type name.
	/// </summary>
	public GameObject InstantiateItem() {
		GameObject result = null;
		if (itemPrefab != null) {
			result = (GameObject)Object.Instantiate(itemPrefab);
		} else {
			result = (GameObject)Object.Instantiate(Items.instance.defaultPrefab);
			result.gameObject.renderer.material.mainTexture = icon;
		}
		result.name = name;
		return result;
	}
}

[System.Serializable]
public class ItemPrice {
	
	public string typeName;
	public int count;
	public int minLevel;
	public int maxLevel;
	
	// Cached item type
	private ItemType itemType;
	private PlayerItem playerItem;
	private GUIContent content;
	
	public ItemType GetItemType() {
		// A found type is cached. A missing one is looked up again and logged on every call.
		if (itemType == null) {
			itemType = Items.GetItemType(typeName);
		}
		if (itemType != null) {
			return itemType;
		} else {
			Console.Error("Item type " + typeName + " not found");
		}
		return null;
	}
	
	public PlayerItem GetPlayerItem() {
		// Once the cached player item's count drops to 0, it is looked up again with false, and
		// the cache changes only if that lookup finds one.
		if (playerItem == null) {
			playerItem = PlayerItems.GetItem(GetItemType().name, true);
		} else
		if (playerItem.count == 0) {
			PlayerItem tmpItem = PlayerItems.GetItem(GetItemType().name, false);
			if (tmpItem != null) playerItem = tmpItem;
		}
		return playerItem;
	}
	
	/// <summary>
	/// For usage-limited items, the result is true when the required count is below the remaining
	/// uses or the player holds more than one. Example: maxUsage 10, usage 8 and count 2 need a
	/// second item.
	/// </summary>
	public bool IsEnough() {
		playerItem = GetPlayerItem();
		if (playerItem != null) {
			if (playerItem.count == 0) return false;
			if (playerItem.type.maxUsage != 0) {
				float currentItemCount = playerItem.type.maxUsage - playerItem.usage;
				if (count < currentItemCount) return true;
				if (playerItem.count > 1) return true;
			} else if (playerItem.count >= count) {
				return true;
			}
		}
		return false;
	}

	public GUIContent GetContent() {
		if (content == null) {
			// The text is built once, so later changes to count don't show in the cached content.
			content = new GUIContent(count.ToString(), GetItemType().icon);
		}
		if (content != null) {
			return content;
		}
		return null;
	}
}

public class Items : MonoBehaviour {

	public GameObject defaultPrefab;
	public ItemType[] types;
	private ItemType[] entitiesTypes;
	
	public static Items instance;

	private void Awake() {
		instance = this;
	}

	// Additional entities

	public static void LoadEntitiesItems() {
		// One item type per entity type, in the same order, with drop set and empty quest
		// requirements.
		instance.entitiesTypes = new ItemType[Entities.instance.types.Length];
		for (int i = 0; i < Entities.instance.types.Length; i++) {
			EntityType entityType = Entities.instance.types[i];
			ItemType itemType = new ItemType();
			itemType.name = entityType.name;
			itemType.category = entityType.category;
			itemType.icon = entityType.icon;
			itemType.price = entityType.price;
			itemType.entityType = entityType;
			itemType.requiredScenes = entityType.requiredScenes;
			itemType.requiredBuyQuest = string.Empty;
			itemType.requiredCraftQuest = string.Empty;
			itemType.drop = true;
			instance.entitiesTypes[i] = itemType;
		}
	}

	// Get item type by name
	public static ItemType GetItemType(string name) {
		// Table types come first, so a table item that shares an entity's name is the one
		// returned.
		foreach (ItemType itemType in instance.types) {
			if (itemType.name == name) return itemType;
		}
		foreach (ItemType itemType in instance.entitiesTypes) {
			if (itemType.name == name) return itemType;
		}
		return null;
	}
}
