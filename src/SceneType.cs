/// <summary>
/// Scene type: a scene's name, and whether it is the player's own location (where entity timers run
/// and entities can be packed)
/// </summary>
[System.Serializable]
public class SceneType {

	public string name;
	public bool playerLocation;

}
