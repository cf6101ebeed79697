using System.Collections;
using UnityEngine;

public class GuiQuests : GuiWindow {
	public static ArrayList quests = new ArrayList();
	public GUIStyle rewardStyle;
	public static GuiQuests instance;

	void Awake() {
		instance = this;
	}
}
