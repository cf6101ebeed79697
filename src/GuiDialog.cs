using UnityEngine;

/// <summary>
/// Modal yes/no dialog; title and text are language keys. The callback gets the answer once and the
/// dialog closes.
/// </summary>
public class GuiDialog : GuiWindow {
	public delegate void YesNoCallback(bool answer);
	
	string title;
	string text;
	Texture2D icon;
	YesNoCallback callback;
	
	public static GuiDialog instance;
	
	void Awake() {
		instance = this;
	}
	
	public static void YesNoDialog(string title, string text, Texture2D icon, YesNoCallback callback) {
		instance.title = title;
		instance.text = text;
		instance.icon = icon;
		instance.callback = callback;
		instance.Display(true);
	}
	
	void OnGUI() {
		Wnd(OnWnd, true, false);
	}
	
	void OnWnd(int windowID) {
		WndTitle(title);
		GUILayout.BeginHorizontal();
		if (icon) GUILayout.Label(icon);
		GUILayout.Label(Language.GetValue(text));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent(Language.GetValue("YES"), Gui.instance.agreeButtonTexture))) Answer(true);
		if (GUILayout.Button(Language.GetValue("NO"))) Answer(false);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		EndWndScroll();
	}
	
	// Closes first, so a callback may open another dialog
	void Answer(bool answer) {
		display = false;
		YesNoCallback answerCallback = callback;
		callback = null;
		if (answerCallback != null) answerCallback(answer);
	}
}
