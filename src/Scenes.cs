using UnityEngine;

public class Scenes : MonoBehaviour {
	public static SceneType loadedSceneType;
	public static string loadedSceneName = string.Empty;
	public static GameObject loadedScene;
	public static bool loadNow = false;
	public static Scenes instance;

	void Awake() {
		instance = this;
	}
}
