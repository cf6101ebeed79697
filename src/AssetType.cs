using UnityEngine;

/// <summary>
/// One asset of the package: its path with extension ("entities/tree.prefab", "items/wood.png")
/// and the prefab or texture found there
/// </summary>
[System.Serializable]
public class AssetType {

	public string path;
	public GameObject prefab;
	public Texture2D texture;

}
