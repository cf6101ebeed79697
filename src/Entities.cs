using UnityEngine;

public class Entities : MonoBehaviour {
	public EntityType[] types;
	public static Entities instance;

	void Awake() {
		instance = this;
	}

	public static EntityType GetEntityType(string name) {
		return null;
	}

	public static GameObject LoadEntity(JSONObject data, bool a, bool b, bool c) {
		return null;
	}

	public static void DestroyEntity(GameObject entity, bool save) {
	}

	public static Entity GetEntityByName(string name) {
		return null;
	}
}
