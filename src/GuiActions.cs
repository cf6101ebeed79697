using UnityEngine;

public class GuiActions : MonoBehaviour {
	public static event CallbackVoid ConfirmButtonHandler;
	public static event CallbackVoid CancelButtonHandler;

	public static void Display(bool display, bool confirm) {
	}

	public static void OnSpeedUpButton() {
	}
}
