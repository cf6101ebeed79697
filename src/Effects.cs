using UnityEngine;

public class Effects {
	public static void Spawn(string name, Vector3 position, float seconds) {
	}
}
