using UnityEngine;

/// <summary>
/// Base of the game's windows: a window drawn through GUI.Window while display is set and the load
/// screen is hidden, with an optional modal background and close button.
/// </summary>
public class GuiWindow : MonoBehaviour {
	public bool display;
	public Rect wndRect;
	public Texture2D wndIcon;
	public int wndId;
	
	/// <summary>
	/// The title is left empty: WndTitle draws it inside the window. The close button comes before
	/// the window's own content.
	/// </summary>
	public void Wnd(GUI.WindowFunction func, bool modal, bool closeButton) {
		if (!display || !CanDisplay()) return;
		GuiScale.Scale();
		ModalBackground(modal);
		wndRect = GUI.Window(wndId, wndRect, delegate(int id) {
			if (closeButton) SmallCloseButton(30);
			func(id);
		}, "");
	}
	
	// The translated title with the window's icon
	public void WndTitle(string key) {
		GUILayout.BeginHorizontal();
		if (wndIcon) GUILayout.Label(wndIcon);
		GUILayout.Label(Language.GetValue(key));
		GUILayout.EndHorizontal();
	}
	
	// Ends the window's content: the window can be dragged by any free part of it
	public void EndWndScroll() {
		GUI.DragWindow();
	}
	
	public void Display(bool display) {
		this.display = display;
	}
	
	/// <summary>
	/// No window shows while the load screen does.
	/// </summary>
	public bool CanDisplay() {
		return !GuiLoadScreen.instance.enabled;
	}
	
	// A modal window darkens the screen behind it
	public void ModalBackground(bool modal) {
		if (modal) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Gui.instance.modalBackground);
	}
	
	// A square button at the window's top right corner that closes it
	public void SmallCloseButton(float size) {
		if (GUI.Button(new Rect(wndRect.width - size, 0, size, size), "X")) display = false;
	}
}
