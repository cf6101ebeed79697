[System.Serializable]
public class SceneType {
	public string name;
	public bool playerLocation;
}
