using UnityEngine;

public class GuiScale {
	public static void Scale() {
	}
}
