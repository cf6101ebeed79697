/*
 * Builds the item type list from the tab-separated "items" table and stores it in
 * Items.instance.types. A row whose first cell is "name" is the header and maps each column title
 * to its index. Later rows are read by those titles, so the header must come before any item row.
 * Rows with an empty first cell or one containing "//" are skipped, and each other row becomes one
 * ItemType whose prefab and textures are looked up in AssetsPackage.
 */
using System.Collections;
using UnityEngine;

public class ItemsTable : TableBase
{
	public static void Load()
	{
		Console.Log("Load items table");
		
		Table table = Tables.GetTable("items");
		Hashtable colIndex = new Hashtable();
		
		ArrayList itemTypes = new ArrayList();
		
		foreach(string line in table.lines)
		{
			string[] col = line.Split('\t');
			string name = col[0];
			
			if(name == string.Empty || name.Contains("//"))
				continue;
			
			if(name == "name")
			{
				// Hashtable.Add throws on a repeated title, so a second header row or a duplicated
				// column name stops the load.
				for(int i=0; i<col.Length; i++)
					colIndex.Add(col[i], i);
			}
			else
			{
				ItemType type = new ItemType();
				type.name = name;
				type.price = new ItemPrice[0];
				if (type != null)
				{
					// A failing parse, such as int.Parse on a non-numeric required_buy_level, is
					// logged, and the item is still added with the fields set before the failure
					// and defaults for the rest.
					try
					{
						type.category = GetCell(col, colIndex["category"], string.Empty);
					
						// The prefab and icon cells are passed the item name as their fallback, so
						// an item "axe" with empty cells looks up items/axe.prefab, then
						// items/axe.png, then items/axe.psd.
						AssetType itemPrefab = AssetsPackage.GetByPath("items/"+GetCell(col, colIndex["prefab"], type.name)+".prefab");
						if(itemPrefab != null)
							type.itemPrefab = itemPrefab.prefab;
						
						AssetType itemIcon = AssetsPackage.GetByPath("items/"+GetCell(col, colIndex["icon"], type.name)+".png");
						if(itemIcon == null)
							itemIcon = AssetsPackage.GetByPath("items/"+GetCell(col, colIndex["icon"], type.name)+".psd");
						if(itemIcon != null)
							type.icon = itemIcon.texture;
						
						// Unlike the icon, the help_icon cell is used as a full asset path, with
						// no folder or extension added.
						itemIcon = AssetsPackage.GetByPath(GetCell(col, colIndex["help_icon"], string.Empty));
						if(itemIcon != null)
							type.helpIcon = itemIcon.texture;
						
						type.requiredScenes = GetCell(col, colIndex["required_scenes"], string.Empty);
						type.requiredBuyLevel = int.Parse(GetCell(col, colIndex["required_buy_level"], "0"));
						type.requiredBuyQuest = GetCell(col, colIndex["required_buy_quest"], string.Empty);
						type.requiredCraftQuest = GetCell(col, colIndex["required_craft_quest"], string.Empty);
						
						// The price array keeps its empty default when the cell is blank, so code
						// that loops over prices needs no extra check.
						string priceCell = GetCell(col, colIndex["price"], string.Empty);
						if(priceCell != string.Empty)
							type.price = GetPrices(priceCell);
						
						type.maxUsage = int.Parse(GetCell(col, colIndex["max_usage"], "0"));
						type.notRemovable = bool.Parse(GetCell(col, colIndex["not_removable"], "FALSE"));
						
						string craftPriceCell = GetCell(col, colIndex["craft_price"], string.Empty);
						if(craftPriceCell != string.Empty)
							type.craftPrice = GetPrices(craftPriceCell);
						
						type.drop = bool.Parse(GetCell(col, colIndex["drop"], "TRUE"));
					}
					catch
					{
						Console.Error("Item "+type.name+" parse error");
					}
					
					itemTypes.Add(type);
				}
			}
		}
		
		Items.instance.types = new ItemType[itemTypes.Count];
		for(int i=0; i<itemTypes.Count; i++)
		{
			Items.instance.types[i] = itemTypes[i] as ItemType;
		}
	}
}
