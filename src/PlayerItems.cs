/*
 * Keeps the player's inventory as a list of PlayerItem stacks, one per item type name, and handles
 * adding, buying, crafting and removing items. Prices are ItemPrice lists that are checked with
 * IsEnough and paid through RemoveItem. Changes raise ItemsUpdatedEvent, usually after sorting by
 * localized name. The inventory is saved to and loaded from a JSON array of type, count and usage.
 */
using System.Collections;
using UnityEngine;

using Random = UnityEngine.Random;

[System.Serializable]
public class PlayerItem
{
	public ItemType type;
	/// <summary>
	/// Counts uses toward the next count decrease for items that have a maxUsage.
	/// </summary>
	public int usage;
	public int count = 1;
}

public class PlayerItems : MonoBehaviour
{
	public ArrayList playerItems;
	
	public string serializedItems;
	
	public static event PlayerItemsHandler ItemsUpdatedEvent;
	public static event PlayerItemBuyHandler ItemAddEvent;
	public static event PlayerItemBuyHandler ItemBuyEvent;
	public static event PlayerItemBuyHandler ItemCraftEvent;
	public static event CallbackVoid CoinsBuyEvent;
	
	public static PlayerItems instance;
	
	void Awake()
	{
		instance = this;
		playerItems = new ArrayList();
	}
	
	public static void OnItemsUpdate(bool sort = true)
	{
		if(sort)
			SortItems();
		// Invoked without a null check, so a handler must be set.
		ItemsUpdatedEvent();
	}
	
	public static void AddItem(string name, int count = 1)
	{
		ItemType type = Items.GetItemType(name);
		
		switch(name)
		{
		// The pseudo-item "xp" becomes player experience and never enters the inventory.
		case "xp":
			Player.AddExperience(count);
			return;
		}
		
		if(ItemAddEvent != null)
			ItemAddEvent(name, count);
		
		// An existing stack of the same name is increased in place. Otherwise a new stack is
		// appended and the event is raised without re-sorting.
		foreach(PlayerItem item in instance.playerItems)
		{
			if(item.type.name == name)
			{
				item.count += count;
				OnItemsUpdate();
				return;
			}
		}
		
		PlayerItem playerItem = new PlayerItem();
		playerItem.type = type;
		playerItem.count = count;
		instance.playerItems.Add(playerItem);
		
		ItemsUpdatedEvent();
	}
	
	public static bool BuyItem(MonoBehaviour sender, string name, int count = 1)
	{
		ItemType type = Items.GetItemType(name);
		// A failing CanBuyItem returns before any item is removed.
		if(!CanBuyItem(name))
			return false;
		
		foreach(ItemPrice price in type.price)
		{
			if(price.IsEnough())
				RemoveItem(price.typeName, price.count);
			else
				return false;
		}
		
		// Types with an entityType add nothing to the inventory here.
		if(type.entityType == null)
		{
			// Any name containing "coins" is added as count units of "coin", so buying
			// "coins_pack" once adds one coin and raises CoinsBuyEvent.
			if(name.Contains("coins"))
			{
				name = "coin";
				CoinsBuyEvent();
			}
			
			AddItem(name, count);
		}
		
		sender.SendMessage("OnBuyItem", name, SendMessageOptions.DontRequireReceiver);
		
		if(ItemBuyEvent != null)
			ItemBuyEvent(name, count);
		
		return true;
	}
	
	public static bool CanBuyItem(string name)
	{
		ItemType type = Items.GetItemType(name);
		
		foreach(ItemPrice price in type.price)
		{
			if(!price.IsEnough())
			{
				return false;
			}
		}
		
		return true;
	}
	
	public static bool CraftItem(MonoBehaviour sender, ItemRecipeType recipeType, bool addItems = true)
	{
		// Craft prices are removed with no IsEnough check, so the caller must confirm them first.
		foreach(ItemPrice price in recipeType.item.GetItemType().craftPrice)
		{
			RemoveItem(price.typeName, price.count);
		}
		
		if(addItems && recipeType.item.GetItemType().entityType == null)
		{
			AddItem(recipeType.item.GetItemType().name, recipeType.item.count);
		}
		
		sender.SendMessage("OnBuyItem", recipeType.item.GetItemType().name, SendMessageOptions.DontRequireReceiver);
		
		if(ItemCraftEvent != null)
			ItemCraftEvent(recipeType.item.GetItemType().name, recipeType.item.count);
		
		return true;
	}
	
	public static PlayerItem GetItem(string name, bool returnDummy = true)
	{
		foreach(PlayerItem item in instance.playerItems)
		{
			if(item.type != null && item.type.name == name)
			{
				return item;
			}
		}
		
		// The dummy has count 0 and is not stored, so callers can read count without a null check.
		if(returnDummy)
		{
			PlayerItem dummyItem = new PlayerItem();
			dummyItem.type = Items.GetItemType(name);
			dummyItem.count = 0;
			return dummyItem;
		}
		
		return null;
	}
	
	public static void RemoveItem(string name, int rate = 1)
	{
		foreach(PlayerItem item in instance.playerItems)
		{
			if(item.type.name == name)
			{
				bool removeItem = false;
				bool removeCount = true;
				
				// With a maxUsage, each call adds rate to usage but lowers count by at most one,
				// and only when usage reaches maxUsage. With maxUsage 3 and usage 1, a call keeps
				// the count; the next reaches 3, resets usage to 0 and takes one.
				if(item.type.maxUsage != 0)
				{
					item.usage += rate;
					rate = 1;
					
					if(item.usage >= item.type.maxUsage)
						item.usage = 0;
					else
						removeCount = false;
				}
				
				if(removeCount)
				{
					item.count -= rate;
					
					// notRemovable stacks stay in the list at zero or below.
					if(!item.type.notRemovable)
						if(item.count <= 0)
							removeItem = true;
				}
				
				// Removing inside the foreach is followed at once by return, so the enumerator is
				// not advanced again.
				if(removeItem)
					instance.playerItems.Remove(item);
				
				OnItemsUpdate();
				return;
			}
		}
	}
	
	public class PlayerItemComparer : IComparer 
	{
		int IComparer.Compare(object item1, object item2)  
		{
			PlayerItem i1 = item1 as PlayerItem;
			PlayerItem i2 = item2 as PlayerItem;
			// Orders stacks by their localized names, ignoring case.
			return new CaseInsensitiveComparer().Compare(Language.GetValue(i1.type.name), Language.GetValue(i2.type.name));
		}
	}
	
	public static void SortItems()
	{
		instance.playerItems.Sort(new PlayerItemComparer());
	}
	
	/// <summary>
	/// Type names missing from the item table are dropped from the saved list.
	/// </summary>
	public static void Unserialize()
	{
		instance.playerItems.Clear();
		
		JSONObject json = new JSONObject(instance.serializedItems);
		
		foreach(JSONObject itemJson in json.list)
		{
			PlayerItem item = new PlayerItem();
			item.type = Items.GetItemType(itemJson.GetField("type").str);
			if(item.type == null)
				continue;
			item.count = (int)itemJson.GetField("count").n;
			if(itemJson.HasField("usage"))
				item.usage = (int)itemJson.GetField("usage").n;
			instance.playerItems.Add(item);
		}
		
		// false skips sorting, which keeps the saved order.
		OnItemsUpdate(false);
	}
	
	public static string Serialize()
	{
		JSONObject json = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(PlayerItem item in instance.playerItems)
		{
			JSONObject itemJson = new JSONObject(JSONObject.Type.OBJECT);
			
			itemJson.AddField("type", item.type.name);
			itemJson.AddField("count", item.count);
			itemJson.AddField("usage", item.usage);
			
			json.Add(itemJson);
		}
		
		instance.serializedItems = json.print();
		return instance.serializedItems;
	}
}
