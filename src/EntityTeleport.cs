/*
 * Handles clicks on an entity that sends the player to another scene. A click can require a given
 * state and can change state, either directly or through ChangeState. It then runs the ChangeScene
 * console command once. OnFly sets the target scene before reusing the click path.
 */
using UnityEngine;

public class EntityTeleport : MonoBehaviour {
	
	public string targetScene = "main";
	public string targetSpawnPoint = "SpawnPoint";
	public string requiredStateName;
	public bool silentChangeState = false;
	public float minClickDistance = 1;
	public string changeStateTo = string.Empty;

	private bool teleported = false;
	
	// Triggers
	public void OnClick() {
		// The teleported flag makes this act only once per instance.
		if (teleported || Scenes.loadNow || !Control.enableControl) return;
		EntityState entityState = gameObject.GetComponent<EntityState>();
		if (entityState) {
			if (requiredStateName != string.Empty && entityState.currentState.name != requiredStateName) return;
		}
		if (entityState && changeStateTo != string.Empty) {
			if (silentChangeState) {
				// The silent path sets the state directly, with no timer reset, broadcast or quest
				// update.
				entityState.currentState = entityState.GetStateByName(changeStateTo);
			} else {
				entityState.ChangeState(changeStateTo);
			}
		}
		teleported = true;
		Console.Log("Teleport to " + targetScene);
		// The command argument is "scene,spawnPoint".
		Console.Exec("ChangeScene " + targetScene + "," + targetSpawnPoint);
	}

	// GuiMap sends it to the dragon with the island to fly to
	public void OnFly(string scene) {
		// The scene passed in replaces targetScene before the usual click checks run.
		targetScene = scene;
		OnClick();
	}
}
