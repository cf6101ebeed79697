using UnityEngine;

/// <summary>
/// Full-screen loading overlay shown or hidden by enabling the component, so OnGUI runs only while
/// displayed.
/// </summary>
public class GuiLoadScreen : MonoBehaviour {

	public Texture2D background;
	public Texture2D loadScreen;
	public Texture2D logo;
	public Rect logoRect;
	public GUIStyle statusStyle;
	public static GuiLoadScreen instance;
	
	string status = string.Empty;
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
	}
	
	public static void Display(bool display = true) {
		instance.enabled = display;
	}
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), background); 
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), loadScreen, ScaleMode.ScaleToFit);
		// The logo is centred horizontally; only logoRect's y, width and height are used.
		GUI.DrawTexture(new Rect(Screen.width/2-logoRect.width/2, logoRect.y, logoRect.width, logoRect.height), logo, ScaleMode.ScaleToFit);
		// The status is a language key, shown as the key itself until the language table loads.
		if (status != string.Empty) GUI.Label(new Rect(0, Screen.height-60, Screen.width, 30), Language.GetValue(status), statusStyle);
	}
	
	// Kept for OnGUI, which draws it at the bottom of the screen
	public void SetStatus(string newStatus) {
		status = newStatus;
	}
}
