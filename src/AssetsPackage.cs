using UnityEngine;

/// <summary>
/// The scene's list of assets, looked up by path
/// </summary>
public class AssetsPackage : MonoBehaviour {

	public AssetType[] assets;

	public static AssetsPackage instance;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// The asset of exactly that path, extension included; null when absent.
	/// </summary>
	public static AssetType GetByPath(string path) {
		foreach (AssetType assetType in instance.assets) {
			if (assetType.path == path) return assetType;
		}
		return null;
	}
}
