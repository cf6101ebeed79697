using UnityEngine;

public class Gui : MonoBehaviour {
	public static bool display = true;
	public static GUIStyle boxStyle;
	public Texture2D agreeButtonTexture;
	public static Gui instance;

	void Awake() {
		instance = this;
	}
}
