using UnityEngine;

/// <summary>
/// Scales the GUI, laid out for a 1024x768 screen, to the real screen.
/// </summary>
public class GuiScale {
	const float width = 1024;
	const float height = 768;
	
	public static void Scale() {
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / width, Screen.height / height, 1));
	}
}
