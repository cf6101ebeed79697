/// <summary>
/// Entities table, loading it from the "entities" table
/// </summary>
public class EntitiesTable : TableBase {

	// Constructor
	public EntitiesTable() {
		
	}

	// Method for tables and entities loading
	public static void Load() {
		// Loading entities table
		Console.Log("Load entities table");
		// Each line in table.lines is split on tabs, and the first cell decides whether it is a
		// comment, the header, a state row or an entity row.
		Table table = Tables.GetTable("entities");
		// Columns hashtable and entities list
		System.Collections.Hashtable columns = new System.Collections.Hashtable();
		// Gets one EntityType per entity row, in table order, and is copied into
		// Entities.instance.types at the end.
		System.Collections.ArrayList entitiesList = new System.Collections.ArrayList();
		// stateRow, lastRow and entityType carry over between rows, so a "-state" row adds a state
		// to the type built from the most recent entity row.
		bool stateRow = false;
		string lastRow = string.Empty;
		EntityType entityType = null;
		foreach (string tableRow in table.lines) {
			string[] cells = tableRow.Split('\t');
			string rowName = cells[0];
			stateRow = false;
			// Skipped rows don't update lastRow, so comments can sit between an entity row and its
			// state rows.
			if (rowName == string.Empty || rowName.Contains("//")) continue;
			if (rowName == "-state") {
				// lastRow keeps the entity's name, so several consecutive "-state" rows all attach
				// to the same type.
				rowName = lastRow;
				stateRow = true;
			} else
			if (rowName == "name") { // First row with columns names. Read columns and put them to hashtable
				// Load columns
				for (int i = 0; i < cells.Length; i++) {
					string colName = cells[i].Trim();
					try {
						// Blank header cells are not recorded. A duplicate name makes
						// Hashtable.Add throw; the error is logged and the first index is kept.
						// The header row has to come before data rows, because later lookups use
						// these indices.
						if (colName != string.Empty) columns.Add(colName, i);
					} catch {
						Console.Error("Can't add column " + colName);
					}
				}
				// Continue because names row
				continue;
			}
			// New item type?
			if (!stateRow) {
				// price and recipes start as empty arrays rather than null.
				entityType = new EntityType();
				entityType.name = rowName;
				entityType.price = new ItemPrice[0];
				entityType.recipes = new ItemRecipeType[0];
			}
			if (entityType != null) {
				// Set entity type common params
				if (!stateRow) {
					// The prefab cell defaults to the entity's own name, and the path becomes
					// "entities/<cell>.prefab".
					string cellPrefab = GetCell(cells, columns["prefab"], entityType.name);
					AssetType assetType = AssetsPackage.GetByPath("entities/" + cellPrefab + ".prefab");
					if (assetType != null) {
						entityType.entityPrefab = assetType.prefab;
					} else {
						Console.Error("Entity " + entityType.name + " prefab not found");
					}

					// The icon is tried in order as "items/<icon>.png", then the raw cell value,
					// then "items/entities/<icon>.png". If none is found, icon stays unset and
					// nothing is logged.
					string cellIcon = GetCell(cells, columns["icon"], entityType.name);
					assetType = AssetsPackage.GetByPath("items/" + cellIcon + ".png");
					if (assetType == null) {
						assetType = AssetsPackage.GetByPath(cellIcon);
						// The last fallback looks in "items/entities/".
						if (assetType == null) assetType = AssetsPackage.GetByPath("items/entities/" + cellIcon + ".png");
					}
					if (assetType != null) {
						entityType.icon = assetType.texture;
					}

					entityType.requiredScenes = GetCell(cells, columns["required_scenes"], string.Empty);
					// bool.Parse accepts only "true" or "false", in any case; other text throws
					// out of Load.
					entityType.unpackable = bool.Parse(GetCell(cells, columns["unpackable"], "FALSE"));

					// Recipes
					string cellRecipes = GetCell(cells, columns["recipes"], string.Empty);
					if (cellRecipes != string.Empty) {
						entityType.recipes = GetRecipes(cellRecipes);
					}

					// Spawn chance (if not sets -1)
					int cellSpawnChance = int.Parse(GetCell(cells, columns["spawn_chance"], "-1"));
					if (cellSpawnChance != -1) {
						entityType.spawnChance = cellSpawnChance;
					}
				}

				// Set entity state params
				string cellState = GetCell(cells, columns["state"], string.Empty);
				// A row with an empty state cell adds no state.
				if (cellState != string.Empty) {
					if (stateRow && entityType.states != null) {
						// The existing states are copied into an array one longer, leaving the
						// last slot for the new state. Example: with 2 states, slots 0 and 1 are
						// copied and slot 2 is filled below.
						EntityStateType[] entityStates = new EntityStateType[entityType.states.Length + 1];
						int entityStatesIndex = 0;
						foreach (EntityStateType stateType in entityType.states) {
							entityStates[entityStatesIndex] = stateType;
							entityStatesIndex++;
						}
						entityType.states = entityStates;
					} else {
						// An entity row starts a fresh one-element array, so its own state always
						// comes first.
						entityType.states = new EntityStateType[1]; // current size
					}
					entityType.states[entityType.states.Length - 1] = GetEntityState(entityType, cells, columns);
				}

				// Add type to list
				if (!stateRow) entitiesList.Add(entityType);
			}
			lastRow = rowName;
		}
		
		// Convert entities list to array
		Entities.instance.types = new EntityType[entitiesList.Count];
		for (int i = 0; i < entitiesList.Count; i++) {
			Entities.instance.types[i] = entitiesList[i] as EntityType;
		}
	}

	/// <summary>
	/// Builds one state from a row by header name. Numeric cells default to "0", int.Parse throws
	/// on non-numeric text, and action_delay is read as a whole number.
	/// </summary>
	public static EntityStateType GetEntityState(EntityType entityType, string[] row, System.Collections.Hashtable columns) {
		EntityStateType result = new EntityStateType();

		result.name = GetCell(row, columns["state"], string.Empty);
		result.nextState = GetCell(row, columns["next_state"], string.Empty);
		result.timer = int.Parse(GetCell(row, columns["timer"], "0"));
		result.timerItems = GetPrices(GetCell(row, columns["timer_items"], string.Empty));
		result.requiredItems = GetPrices(GetCell(row, columns["required_items"], string.Empty));
		result.dropItems = GetDrop(GetCell(row, columns["drop_items"], string.Empty));
		result.maxDrops = int.Parse(GetCell(row, columns["max_drops"], "0"));
		result.action = GetCell(row, columns["action"], string.Empty);
		result.actionDelay = int.Parse(GetCell(row, columns["action_delay"], "0"));

		// Action icon
		string cellActionIcon = GetCell(row, columns["action_icon"], string.Empty);
		if (cellActionIcon != string.Empty) {
			// The action icon is looked up by its raw path, with no folder prefix.
			AssetType assetType = AssetsPackage.GetByPath(cellActionIcon);
			if (assetType != null) {
				result.actionIcon = assetType.texture;
			}
		}

		result.fxName = GetCell(row, columns["fx"], string.Empty);

		return result;
	}

	/// <summary>
	/// Parses comma-separated "type:min:max:chance" entries. "wood:2:5:50" gives min 2, max 5 and
	/// chance 50. "wood:3" gives min 3, max 3 and chance 100. "wood" gives min and max 1 from the
	/// field defaults, with chance 100.
	/// </summary>
	public static EntityDropItem[] GetDrop(string cell) {
		if (cell.Trim() == string.Empty) return new EntityDropItem[0];
		string[] cells = cell.Split(',');
		EntityDropItem[] result = new EntityDropItem[cells.Length];
		int i = 0;
		foreach (string cellValue in cells) {
			string[] priceCells = cellValue.Trim().Split(':');

			try{
			EntityDropItem dropItem = new EntityDropItem();
			dropItem.itemType = priceCells[0];
			if (priceCells.Length > 1) dropItem.minCount = int.Parse(priceCells[1]);
			if (priceCells.Length > 2) dropItem.maxCount = int.Parse(priceCells[2]);
			else dropItem.maxCount = dropItem.minCount;
			if (priceCells.Length > 3) dropItem.chance = int.Parse(priceCells[3]);
			else dropItem.chance = 100;

			result[i] = dropItem;
			} catch {
				// On a parse error the slot stays null, but i still advances, so the result always
				// has one slot per comma-separated entry.
				Console.Error("Get drop error at cell " + cell);
			}

			i++;
		}
		return result;
	}

	/// <summary>
	/// Parses comma-separated "item:level:count" entries. "axe:3" gives required level 3 and count
	/// 1, and a missing level stays 0. There is no catch here, so a bad number throws to the
	/// caller.
	/// </summary>
	public static ItemRecipeType[] GetRecipes(string cell) {
		if (cell.Trim() == string.Empty) return new ItemRecipeType[0];
		string[] tableCells = cell.Split(',');
		ItemRecipeType[] result = new ItemRecipeType[tableCells.Length];
		int i = 0;
		foreach (string tableCell in tableCells) {
			string[] priceCells = tableCell.Trim().Split(':');
			ItemRecipeType recipeType = new ItemRecipeType();
			recipeType.item = new ItemPrice();
			recipeType.item.typeName = priceCells[0];
			recipeType.item.count = 1;
			if (priceCells.Length > 1) recipeType.requiredLevel = int.Parse(priceCells[1]);
			if (priceCells.Length > 2) recipeType.item.count = int.Parse(priceCells[2]);

			result[i] = recipeType;
			i++;
		}
		return result;
	}
}
