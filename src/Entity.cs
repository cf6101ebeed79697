/*
 * Each placed entity uses this component to set itself up and to save and restore its state. On
 * Awake it strips "(Clone)" from its name, finds its EntityType by that name and gets its
 * EntityControl and EntityState components. On Start it moves to a named spawn point.
 * LoadParameters and Serialize read and write the same JSON keys for the transform, the rotation
 * id, the state-machine fields and the vars string. Pack and Destroy hand removal to a coroutine
 * that waits until allowDestroy is true.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Entity
/// </summary>
public class Entity : MonoBehaviour {

	[System.NonSerialized]
	public EntityType type;
	[System.NonSerialized]
	public EntityControl control;
	[System.NonSerialized]
	public EntityState state;
	/// <summary>
	/// Holds variables as concatenated "name:value;" entries, for example "a:1;b:2;".
	/// </summary>
	public string vars = string.Empty;
	
	// Target spawn point name. Set it from entity collider (EntityTeleport for example)
	public string spawnPointName;
	
	// Sets to false by restore sync. Sets to true when all messages are received
	[System.NonSerialized]
	public bool allowDestroy = true;

	// Triggers

	// Awake
	public void Awake() {
		// Stripping the suffix makes the name match the type name used by the lookup here, by
		// Serialize's "asset" field and by PlayerItems.AddItem in Pack.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		type = Entities.GetEntityType(gameObject.name);
		control = GetComponent<EntityControl>();
		state = GetComponent<EntityState>();
	}

	// Start
	public void Start() {
		// Set entity to spawn point
		SetToSpawnPoint();
	}

	// Methods

	// Set entity to spawn point
	public void SetToSpawnPoint() {
		// When no object with that name is found, the entity keeps its current position and
		// rotation.
		GameObject spawnPoint = GameObject.Find(spawnPointName);
		if (spawnPoint) {
			transform.position = spawnPoint.transform.position;
			transform.eulerAngles = spawnPoint.transform.eulerAngles;
		}
	}

	// Pack entity
	public void Pack() {
		PlayerItems.AddItem(gameObject.name, 1);
		Destroy();
	}

	// Destroy
	public void Destroy() {
		StartCoroutine(YieldDestroy());
	}

	public IEnumerator YieldDestroy() {
		// Checks again at the end of each frame, so removal happens on the first frame after
		// allowDestroy becomes true.
		while (!allowDestroy) {
			yield return new WaitForEndOfFrame();
		}
		DestroyNow();
	}

	public void DestroyNow() {
		// Components on this object get OnEntityDestroy before Entities.DestroyEntity runs.
		gameObject.SendMessage("OnEntityDestroy", SendMessageOptions.DontRequireReceiver);
		Entities.DestroyEntity(gameObject, true);
	}

	// Load entity parameters from json structure
	public void LoadParameters(JSONObject data) {
		if (data.HasField("positionX")) {
			// Only positionX is checked, so the Y and Z fields are expected to be present with it.
			transform.position = new Vector3(data.GetField("positionX").n, data.GetField("positionY").n, data.GetField("positionZ").n);
		}
		if (data.HasField("rotationX")) {
			transform.eulerAngles = new Vector3(data.GetField("rotationX").n, data.GetField("rotationY").n, data.GetField("rotationZ").n);
		}
		if (data.HasField("rotationId")) {
			if (control) {
				// The rotation id is applied after the raw angles, so OnRotation in EntityControl
				// sets the final orientation.
				control.rotationId = (int)data.GetField("rotationId").n;
				transform.SendMessage("OnRotation", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (state) {
			if (data.HasField("state")) {
				state.currentState = state.GetStateByName(data.GetField("state").str);
			}
			if (data.HasField("timer")) {
				// The timer is a long, so it is stored as a string; Serialize writes it with
				// ToString.
				state.currentTimer = long.Parse(data.GetField("timer").str);
			}
			if (data.HasField("drops")) {
				state.currentDrops = (int)data.GetField("drops").n;
			}
			if (data.HasField("frozen")) {
				state.frozen = data.GetField("frozen").b;
			}
			// Outside player-location scenes the timer is set to -1, which CheckTimerStatus treats
			// as off. UpdateState then re-evaluates the state without an action.
			if (!Scenes.loadedSceneType.playerLocation) {
				state.currentTimer = -1;
			}
			state.UpdateState(false, false);
		}
		if (data.HasField("vars")) {
			vars = data.GetField("vars").str;
		}
	}

	// Serialize entity to json object
	public JSONObject Serialize(string sceneName, bool runtime = true) {
		JSONObject result = new JSONObject(JSONObject.Type.OBJECT);

		result.AddField("scene", sceneName);
		result.AddField("asset", gameObject.name);
		result.AddField("positionX", transform.position.x);
		result.AddField("positionY", transform.position.y);
		result.AddField("positionZ", transform.position.z);
		result.AddField("rotationX", transform.eulerAngles.x);
		result.AddField("rotationY", transform.eulerAngles.y);
		result.AddField("rotationZ", transform.eulerAngles.z);
		if (control) result.AddField("rotationId", control.rotationId);
		if (state) {
			// This expects currentState to be set, which EntityState.Awake does.
			result.AddField("state", state.currentState.name);
			result.AddField("timer", state.currentTimer.ToString());
			result.AddField("drops", state.currentDrops);
			result.AddField("frozen", state.frozen);
		}
		
		result.AddField("vars", vars);

		return result;
	}

	// Entity variables
	public string GetVar(string varName) {
		// Returns the value of the first entry whose name matches, or empty. Example: in
		// "a:1;b:2;", GetVar("b") returns "2".
		string[] cells = vars.Split(';');
		foreach (string cell in cells) {
			string[] colValue = cell.Split(':');
			if (colValue[0] == varName) {
				return colValue[1];
			}
		}
		return string.Empty;
	}

	public void SetVar(string varName, string varValue) {
		// Empty names and empty values are ignored, so an empty value can't be stored.
		if (varName == string.Empty || varValue == string.Empty) return;
		// The old entry is deleted before the new one is appended, so each name appears once, at
		// the end.
		DeleteVar(varName);
		vars += varName + ":" + varValue + ";";
	}

	public void DeleteVar(string varName) {
		string currentValue = GetVar(varName);
		// Example: vars "a:1;b:2;" and DeleteVar("b") give ";a:1;b:2;", then ";a:1;", then "a:1;".
		if (currentValue != string.Empty) {
			// Removes only the whole "key:value;" entry that GetVar found, not one ending in it.
			vars = (";" + vars).Replace(";" + varName + ":" + currentValue + ";", ";").Substring(1);
		}
	}
}
