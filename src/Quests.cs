/*
 * Holds the quest types built by QuestsTable and finds one by name, returning the first match or
 * null.
 */
using UnityEngine;

[System.Serializable]
public class QuestEntity
{
	public string entityName;
	public int count;
	public string stateName;
}

public class Quests : MonoBehaviour
{
	public QuestType[] types;
	
	public static Quests instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static QuestType GetQuestType(string questName)
	{
		foreach(QuestType type in instance.types)
		{
			if(type.name == questName)
				return type;
		}
		return null;
	}
}
