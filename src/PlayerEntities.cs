/*
 * Tracks entities placed by the player as children of this object and saves them into one JSON
 * array that spans all scenes. Serialize keeps saved entries from other scenes and replaces those
 * of the loaded scene with the live children. AddEntity serializes right after loading, so a new
 * entity is in the saved string at once.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class PlayerEntities : MonoBehaviour
{
	public string serializedEntities;
	
	public static bool serializeNow;
	
	public static PlayerEntities instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static Entity[] GetPlayerEntities()
	{
		return instance.transform.GetComponentsInChildren<Entity>();
	}
	
	public static Entity GetEntityByName(string entityName)
	{
		Entity[] entities = GetPlayerEntities();
		// Matches on the GameObject name and returns the first hit, or null.
		foreach(Entity entity in entities)
			if(entity.name == entityName)
				return entity;
		return null;
	}

	public static CallbackVoid OnEntityAddEvent = null;
	
	public static GameObject AddEntity(MonoBehaviour sender, JSONObject entityData)
	{
		GameObject entityObject = Entities.LoadEntity(entityData, true, true, true);
		
		// Serializing right after loading puts the new child into serializedEntities.
		Serialize();
		
		if(sender)
			sender.SendMessage("OnAddEntity", entityObject, SendMessageOptions.DontRequireReceiver);
		// Invoked without a null check, so a handler must be set.
		OnEntityAddEvent();
		return entityObject;
	}
	
	public static GameObject AddEntity(MonoBehaviour sender, string name, bool frozen = false)
	{
		JSONObject entityData = new JSONObject();
		entityData.AddField("asset", name);
			
		if(frozen)
			entityData.AddField("frozen", true);
		
		GameObject entityObject = AddEntity(sender, entityData);
		return entityObject;
	}
	
	public static JSONObject GetFullEntitiesList()
	{
		return new JSONObject(instance.serializedEntities);
	}
	
	public static string Serialize()
	{
		JSONObject json = new JSONObject(JSONObject.Type.ARRAY);
		
		JSONObject oldJson = new JSONObject(instance.serializedEntities);
		// Each saved entry needs a "scene" field. Entries from the loaded scene are dropped here
		// and rebuilt from the children below.
		foreach(JSONObject entityJson in oldJson.list)
		{
			if(entityJson.GetField("scene").str != Scenes.loadedSceneName)
				json.Add(entityJson);
		}
		
		Entity[] entities = GetPlayerEntities();
		foreach(Entity entity in entities)
		{
			json.Add(entity.Serialize(Scenes.loadedSceneName, true));
		}
		
		instance.serializedEntities = json.print();
		return instance.serializedEntities;
	}
}
