using UnityEngine;

/// <summary>
/// Quest type: one row of the "quests" table
/// </summary>
[System.Serializable]
public class QuestType
{
	public string name;
	public bool isMail;
	public Texture2D icon;
	public Texture2D picture;
	public bool display = true;
	public int requiredLevel;
	public string requiredQuests = string.Empty;
	public string requiredScenes = string.Empty;
	public QuestEntity[] requiredEntities = new QuestEntity[0];
	public ItemPrice[] requiredItems = new ItemPrice[0];
	public ItemPrice[] rewardItems = new ItemPrice[0];
	
	/// <summary>
	/// The required entity of that name, or null when the quest does not need it.
	/// </summary>
	public QuestEntity GetQuestEntity(string entityName)
	{
		foreach(QuestEntity questEntity in requiredEntities)
		{
			if(questEntity.entityName == entityName)
				return questEntity;
		}
		return null;
	}
}
