using UnityEngine;

/// <summary>
/// Scenes: loads a scene prefab ("scenes/name.prefab") with the player's entities saved for it
/// </summary>
public class Scenes : MonoBehaviour {

	public SceneType[] types;

	public static SceneType loadedSceneType;
	public static string loadedSceneName = string.Empty;
	public static GameObject loadedScene;
	public static bool loadNow = false;

	public static Scenes instance;

	// A new game starts with no scene loaded
	void Awake() {
		instance = this;
		loadedSceneType = null;
		loadedSceneName = string.Empty;
		loadedScene = null;
		loadNow = false;
	}

	// Commands

	/// <summary>
	/// "scene,spawnPoint" (Console.Exec "ChangeScene main,SpawnPoint"): saves the old scene's
	/// entities, clears it, loads the new scene and its saved entities, and puts the player
	/// character at the spawn point.
	/// </summary>
	public void ChangeScene(string sceneAndSpawnPoint) {
		string[] args = sceneAndSpawnPoint.Split(',');
		string sceneName = args[0].Trim();
		string spawnPointName = args.Length > 1 ? args[1].Trim() : "SpawnPoint";
		SceneType sceneType = GetSceneType(sceneName);
		AssetType asset = AssetsPackage.GetByPath("scenes/" + sceneName + ".prefab");
		if (sceneType == null || asset == null || !asset.prefab) {
			Console.Error("Scene " + sceneName + " not found");
			return;
		}
		Console.Log("Load scene " + sceneName);
		loadNow = true;

		// Clear the old scene, keeping its entities in the saved text
		if (loadedScene) {
			PlayerEntities.Serialize();
			foreach (Entity entity in PlayerEntities.GetPlayerEntities()) {
				Entities.DestroyEntity(entity.gameObject, false);
			}
			Destroy(loadedScene);
		}

		// The scene type is set first: entities read it while loading their parameters.
		loadedSceneName = sceneName;
		loadedSceneType = sceneType;
		loadedScene = (GameObject)Object.Instantiate(asset.prefab);

		// Restore the entities saved for this scene
		foreach (JSONObject entityJson in PlayerEntities.GetFullEntitiesList().list) {
			if (entityJson.GetField("scene").str == sceneName) {
				Entities.LoadEntity(entityJson, true, true, true);
			}
		}

		// The old scene lives until the end of the frame, so the spawn point is looked for in the
		// new one only.
		Transform spawnPoint = FindChild(loadedScene.transform, spawnPointName);
		if (spawnPoint != null) {
			PlayerCharacter.instance.character.transform.position = spawnPoint.position;
			PlayerCharacter.instance.character.transform.eulerAngles = spawnPoint.eulerAngles;
		}

		PlayerQuests.CheckNewQuests();
		loadNow = false;
	}

	// Methods

	SceneType GetSceneType(string sceneName) {
		foreach (SceneType sceneType in types) {
			if (sceneType.name == sceneName) return sceneType;
		}
		return null;
	}

	// Child (at any depth) of that name
	static Transform FindChild(Transform parent, string childName) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == childName) return child;
			Transform found = FindChild(child, childName);
			if (found != null) return found;
		}
		return null;
	}
}
