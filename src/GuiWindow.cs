using UnityEngine;

public class GuiWindow : MonoBehaviour {
	public bool display;
	public Rect wndRect;
	public Texture2D wndIcon;
	public int wndId;

	public void Wnd(GUI.WindowFunction func, bool modal, bool closeButton) {
	}

	public void WndTitle(string key) {
	}

	public void EndWndScroll() {
	}

	public void Display(bool display) {
		this.display = display;
	}

	public bool CanDisplay() {
		return true;
	}

	public void ModalBackground(bool modal) {
	}

	public void SmallCloseButton(float size) {
	}
}
