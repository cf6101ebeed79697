using UnityEngine;

/// <summary>
/// Effects: prefabs of "fx/name.prefab" spawned in the world for a while
/// </summary>
public class Effects {

	// Spawns the effect at the position and destroys it after the seconds (0: it stays)
	public static void Spawn(string name, Vector3 position, float seconds) {
		AssetType asset = AssetsPackage.GetByPath("fx/" + name + ".prefab");
		if (asset == null || !asset.prefab) {
			Console.Log("Effect " + name + " not found");
			return;
		}
		Object effect = Object.Instantiate(asset.prefab, position, Quaternion.identity);
		if (seconds > 0) Object.Destroy(effect, seconds);
	}
}
