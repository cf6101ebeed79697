using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Entities: the entity types of the "entities" table, and loading, finding and destroying the
/// player's entities
/// </summary>
public class Entities : MonoBehaviour {

	public EntityType[] types;

	public static Entities instance;

	void Awake() {
		instance = this;
	}

	// Triggers

	/// <summary>
	/// EntityState.Drop broadcasts this: each drop item of the entity's current state rolls its
	/// chance (0-99 below it) and gives the player min to max of that item ("xp" is experience).
	/// </summary>
	void OnEntityDrop(GameObject entity) {
		EntityState state = entity.GetComponent<EntityState>();
		foreach (EntityDropItem dropItem in state.currentState.dropItems) {
			// A drop entry that failed to parse leaves a null slot.
			if (dropItem == null) continue;
			if (Random.Range(0, 100) < dropItem.chance) {
				PlayerItems.AddItem(dropItem.itemType, Random.Range(dropItem.minCount, dropItem.maxCount + 1));
			}
		}
	}

	// Methods

	// Entity type by name, null if none
	public static EntityType GetEntityType(string name) {
		foreach (EntityType type in instance.types) {
			if (type.name == name) return type;
		}
		return null;
	}

	/// <summary>
	/// Instantiates the prefab of the "asset" type; a player entity goes under PlayerEntities (which
	/// serializes its children), and the other fields of the data are applied when asked.
	/// </summary>
	public static GameObject LoadEntity(JSONObject data, bool playerEntity, bool loadParameters, bool logErrors) {
		string assetName = data.HasField("asset") ? data.GetField("asset").str : string.Empty;
		EntityType type = GetEntityType(assetName);
		if (type == null || !type.entityPrefab) {
			if (logErrors) Console.Error("Can't load entity " + assetName);
			return null;
		}
		// The clone is awakened here, and Entity.Awake strips "(Clone)" from its name.
		GameObject entityObject = (GameObject)Object.Instantiate(type.entityPrefab);
		if (playerEntity) entityObject.transform.parent = PlayerEntities.instance.transform;
		if (loadParameters) {
			Entity entity = entityObject.GetComponent<Entity>();
			if (entity) entity.LoadParameters(data);
		}
		return entityObject;
	}

	/// <summary>
	/// Unparented first, so the player's entities leave it out at once although the object lives
	/// until the end of the frame; saving then drops it from the serialized list.
	/// </summary>
	public static void DestroyEntity(GameObject entity, bool save) {
		if (!entity) return;
		entity.transform.parent = null;
		Object.Destroy(entity);
		if (save) PlayerEntities.Serialize();
	}

	// Live player entity by name
	public static Entity GetEntityByName(string name) {
		return PlayerEntities.GetEntityByName(name);
	}
}
