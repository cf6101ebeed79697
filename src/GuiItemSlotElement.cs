using UnityEngine;

public class GuiItemSlotElement : MonoBehaviour {
	public float slotWidth = 80;
	public static GuiItemSlotElement instance;

	void Awake() {
		instance = this;
	}

	public static void PlayerItem(MonoBehaviour sender, ItemType type, string count, bool showOnly, PlayerItem playerItem, bool use = false) {
	}
}
