using UnityEngine;

public class GuiDialog : MonoBehaviour {
	public delegate void YesNoCallback(bool answer);

	public static void YesNoDialog(string title, string text, Texture2D icon, YesNoCallback callback) {
	}
}
