/*
 * Builds quest types from the tab-separated "quests" table into Quests.instance.types. It finds
 * columns through a header row that starts with "name", the same way the item table does. Each row
 * sets the icon, picture, requirements and rewards. Required entities are parsed by
 * GetRequiredEntities and item lists by GetPrices.
 */
using System.Collections;

public class QuestsTable : TableBase
{
	public static void Load()
	{
		Console.Log("Load quests table");
		
		Table table = Tables.GetTable("quests");
		Hashtable colIndex = new Hashtable();
		
		ArrayList questTypes = new ArrayList();
		
		foreach(string line in table.lines)
		{
			string[] col = line.Split('\t');
			string name = col[0];
			
			if(name == string.Empty || name.Contains("//"))
				continue;
			
			if(name == "name")
			{
				for(int i=0; i<col.Length; i++)
					colIndex.Add(col[i], i);
			}
			else
			{
				QuestType type = new QuestType();
				type.name = name;
				type.requiredEntities = new QuestEntity[0];
				type.requiredItems = new ItemPrice[0];
				type.rewardItems = new ItemPrice[0];
				if (type != null)
				{
					// Any name containing "MAIL_" is flagged as mail.
					if(type.name.Contains("MAIL_"))
						type.isMail = true;
					
					// Icon and picture cells are full asset paths, and a missing picture reuses
					// the icon.
					AssetType questIcon = AssetsPackage.GetByPath(GetCell(col, colIndex["icon"], type.name));
					if(questIcon != null)
						type.icon = questIcon.texture;
					
					questIcon = AssetsPackage.GetByPath(GetCell(col, colIndex["picture"], string.Empty));
					if(questIcon != null)
						type.picture = questIcon.texture;
					else
						type.picture = type.icon;
					
					// No try block wraps this row, so a non-boolean display or a non-numeric
					// required_level throws out of Load.
					type.display = bool.Parse(GetCell(col, colIndex["display"], "TRUE"));
					type.requiredLevel = int.Parse(GetCell(col, colIndex["required_level"], "0"));
					type.requiredQuests = GetCell(col, colIndex["required_quests"], string.Empty);
					type.requiredScenes = GetCell(col, colIndex["required_scenes"], string.Empty);
					
					type.requiredEntities = GetRequiredEntities(GetCell(col, colIndex["required_entities"], string.Empty));
					
					string requiredItemsCell = GetCell(col, colIndex["required_items"], string.Empty);
					if(requiredItemsCell != string.Empty)
						type.requiredItems = GetPrices(requiredItemsCell);
					
					string rewardItemsCell = GetCell(col, colIndex["reward_items"], string.Empty);
					if(rewardItemsCell != string.Empty)
						type.rewardItems = GetPrices(rewardItemsCell);
					
					questTypes.Add(type);
				}
			}
		}
		
		Quests.instance.types = new QuestType[questTypes.Count];
		for(int i=0; i<questTypes.Count; i++)
		{
			Quests.instance.types[i] = questTypes[i] as QuestType;
		}
	}
	
	/// <summary>
	/// Parses comma-separated "name:count:state" entries. "tree:3:cut" gives tree, 3 and cut, while
	/// "rock" gives count 1 and a null state. A blank cell gives an empty array, and a non-numeric
	/// count throws.
	/// </summary>
	public static QuestEntity[] GetRequiredEntities(string cell)
	{
		if(cell.Trim() == string.Empty)
			return new QuestEntity[0];
		
		string[] names = cell.Split(',');
		QuestEntity[] entities = new QuestEntity[names.Length];
		
		int i = 0;
		foreach(string s in names)
		{
			string[] nc = s.Trim().Split(':');
			QuestEntity entity = new QuestEntity();
			entity.entityName = nc[0];
			entity.count = 1;
			if(nc.Length > 1)
				entity.count = int.Parse(nc[1]);
			if(nc.Length > 2)
				entity.stateName = nc[2];
			entities[i] = entity;
			i++;
		}
		
		return entities;
	}
}
