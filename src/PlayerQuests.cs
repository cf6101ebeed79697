/*
 * Tracks which quests the player has, their progress toward required entity states, and whether
 * each is completed. Quest types come from Quests.instance. CheckNewQuests adds each eligible one,
 * and UpdateQuestEntities counts entity state changes. CheckCompletedQuests only raises
 * QuestCompleteEvent for quests that meet their requirements, leaving completion to CompleteQuest.
 * The list is static and saved as a JSON array, and Unserialize hooks CheckCompletedQuests to
 * inventory changes so item requirements are rechecked.
 */
using System.Collections;
using UnityEngine;

public class PlayerQuest
{
	public QuestType questType;
	/// <summary>
	/// Holds PlayerQuestEntityProgress records, created on demand per entity name.
	/// </summary>
	public ArrayList entitiesProgress;
	public bool isNew = true;
	public bool completed;
	public int progress;
	
	public bool CanBeCompleted()
	{
		bool itemsCompleted = true;
		
		foreach(ItemPrice price in questType.requiredItems)
		{
			// GetItem returns a count-0 dummy for items not held, so a missing item fails the
			// count test.
			PlayerItem playerItem = PlayerItems.GetItem(price.typeName);
			
			if(playerItem != null)
			{
				if(price.count > playerItem.count)
				{
					itemsCompleted = false;
				}
			}
			else
			{
				itemsCompleted = false;
			}
		}
		
		bool entitiesCompleted = true;
		
		// A progress list shorter than the required entities means some are not counted yet.
		if(entitiesProgress.Count >= questType.requiredEntities.Length)
		{
			// When the list is long enough, every recorded entry must be completed; two required
			// entities with two completed records pass.
			foreach(PlayerQuestEntityProgress progress in entitiesProgress)
			{
				if(!progress.completed)
					entitiesCompleted = false;
			}
		}
		else if(questType.requiredEntities.Length > 0)
			entitiesCompleted = false;
		
		if(itemsCompleted && entitiesCompleted)
			return true;
		
		return false;
	}
	
	public PlayerQuestEntityProgress GetOrCreateEntityProgress(PlayerQuest playerQuest, string entityName)
	{
		PlayerQuestEntityProgress entityProgress = null;
		
		foreach(PlayerQuestEntityProgress p in entitiesProgress)
		{
			// Later matches overwrite earlier ones, so the last record for the name is returned.
			if(p.questEntity.entityName == entityName)
				entityProgress = p;
		}
		
		if(entityProgress == null)
		{
			entityProgress = new PlayerQuestEntityProgress();
			// Progress is keyed by entity name only, so two requirements on the same entity with
			// different states share one record.
			entityProgress.questEntity = playerQuest.questType.GetQuestEntity(entityName);
			entitiesProgress.Add(entityProgress);
		}
		
		return entityProgress;
	}
}

public class PlayerQuestEntityProgress
{
	public QuestEntity questEntity;
	public int progress;
	public bool completed;
}

public class PlayerQuests : MonoBehaviour
{
	public static event CallbackVoid QuestsUpdateEvent;
	public static event PlayerQuestUpdateHandler QuestCompleteEvent;
	
	public string serializedQuests;
	public static ArrayList playerQuests;
	
	public static PlayerQuests instance;
	
	void Awake()
	{
		instance = this;
		playerQuests = new ArrayList();
	}
	
	public static void CheckCompletedQuests()
	{
		foreach(PlayerQuest quest in playerQuests)
		{
			// Only raises the event; marking the quest completed and granting rewards is left to
			// CompleteQuest.
			if(!quest.completed && quest.CanBeCompleted())
				if(QuestCompleteEvent != null)
					QuestCompleteEvent(quest.questType.name);
		}
	}
	
	public static bool CheckNewQuests()
	{
		bool newQuestsExists = false;
		
		foreach(QuestType type in Quests.instance.types)
		{
			if(IsExists(type.name))
				continue;
			
			if(Player.instance.level < type.requiredLevel)
				continue;
		
			// requiredQuests is compared as one quest name, while requiredScenes is a substring
			// test against the loaded scene type's name.
			if(type.requiredQuests != string.Empty && !IsQuestCompleted(type.requiredQuests))
				continue;
			
			if(type.requiredScenes != string.Empty && !type.requiredScenes.Contains(Scenes.loadedSceneType.name))
				continue;
			
			AddQuest(type.name);
			newQuestsExists = true;
		}

		// Invoked without a null check, so a handler must be set.
		if(newQuestsExists)
			QuestsUpdateEvent();

		return newQuestsExists;
	}
	
	public static PlayerQuest AddQuest(string questName)
	{
		// Duplicates and unknown quest names both return null.
		if(IsExists(questName))
			return null;
		
		QuestType type = Quests.GetQuestType(questName);
		if(type != null)
		{
			PlayerQuest playerQuest = new PlayerQuest();
			playerQuest.questType = type;
			playerQuest.entitiesProgress = new ArrayList();
			playerQuests.Add(playerQuest);
			
			return playerQuest;
		}
		
		return null;
	}
	
	public static void CompleteQuest(PlayerQuest playerQuest, bool addReward = true)
	{
		// A quest that is already completed returns at once, so its rewards are granted only once.
		if(playerQuest.completed)
			return;
		
		playerQuest.completed = true;
		
		if(addReward)
		{
			foreach(ItemPrice price in playerQuest.questType.rewardItems)
			{
				PlayerItems.AddItem(price.typeName, price.count);
			}
		}
		
		// CheckNewQuests raises QuestsUpdateEvent when it adds quests, so the event fires once
		// either way.
		if(!CheckNewQuests())
			QuestsUpdateEvent();
	}
	
	public static void UpdateQuestEntities(string entityName, string stateName)
	{
		foreach(PlayerQuest playerQuest in playerQuests)
		{
			foreach(QuestEntity questEntity in playerQuest.questType.requiredEntities)
			{
				// Both name and state must match. A requirement written without a state has a null
				// stateName, so it only matches a null stateName.
				if(questEntity.entityName == entityName && questEntity.stateName == stateName)
				{
					PlayerQuestEntityProgress entityProgress = playerQuest.GetOrCreateEntityProgress(playerQuest, entityName);
					entityProgress.progress++;
					// With count 3, the third matching change marks the record completed, and
					// later changes keep counting.
					if(entityProgress.progress >= questEntity.count)
						entityProgress.completed = true;
				}
			}
		}
		
		CheckCompletedQuests();
	}
	
	public static PlayerQuest GetPlayerQuest(string questName)
	{
		foreach(PlayerQuest quest in playerQuests)
		{
			if(quest.questType.name == questName)
				return quest;
		}
		return null;
	}
	
	public static bool IsExists(string questName)
	{
		foreach(PlayerQuest quest in playerQuests)
		{
			if(quest.questType.name == questName)
				return true;
		}
		return false;
	}
	
	public static bool IsQuestCompleted(string questName)
	{
		foreach(PlayerQuest quest in playerQuests)
		{
			if(quest.questType.name == questName && quest.completed)
				return true;
		}
		return false;
	}
	
	public static void Unserialize()
	{
		playerQuests.Clear();
		
		JSONObject json = new JSONObject(instance.serializedQuests);
		
		foreach(JSONObject questJson in json.list)
		{
			// Saved quests whose type no longer exists are skipped, as AddQuest returns null for
			// them.
			PlayerQuest quest = AddQuest(questJson.GetField("type").str);
			
			if(quest == null)
				continue;
				
			quest.isNew = questJson.GetField("new").b;
			quest.completed = questJson.GetField("completed").b;
			
			if(questJson.HasField("entities"))
			{
				ArrayList entitiesProgress = questJson.GetField("entities").list;
				foreach(JSONObject entityProgress in entitiesProgress)
				{
					PlayerQuestEntityProgress p = quest.GetOrCreateEntityProgress(quest, entityProgress.GetField("entity").str);
					p.progress = (int)entityProgress.GetField("progress").n;
					p.completed = entityProgress.GetField("completed").b;
				}
			}
		}
		
		// Quests that became eligible since the save are added here.
		if(!CheckNewQuests())
			QuestsUpdateEvent();
		
		// Removed first, so loading profiles again keeps a single handler.
		PlayerItems.ItemsUpdatedEvent -= CheckCompletedQuests;
		PlayerItems.ItemsUpdatedEvent += CheckCompletedQuests;
	}
	
	public static string Serialize()
	{
		JSONObject json = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(PlayerQuest quest in playerQuests)
		{
			JSONObject questJson = new JSONObject(JSONObject.Type.OBJECT);
			
			questJson.AddField("type", quest.questType.name);
			questJson.AddField("completed", quest.completed);
			questJson.AddField("new", quest.isNew);
			
			if(quest.entitiesProgress != null)
			{
				JSONObject entitiesProgress = new JSONObject(JSONObject.Type.ARRAY);
				foreach(PlayerQuestEntityProgress entityProgress in quest.entitiesProgress)
				{
					JSONObject progressJson = new JSONObject(JSONObject.Type.OBJECT);
					progressJson.AddField("entity", entityProgress.questEntity.entityName);
					progressJson.AddField("progress", entityProgress.progress);
					progressJson.AddField("completed", entityProgress.completed);
					entitiesProgress.Add(progressJson);
				}
				questJson.AddField("entities", entitiesProgress);
			}
			
			json.Add(questJson);
		}
		
		instance.serializedQuests = json.print();
		return instance.serializedQuests;
	}
}
