using UnityEngine;

/// <summary>
/// One item slot of the inventory and mailbox windows: the item's icon with its count.
/// </summary>
public class GuiItemSlotElement : MonoBehaviour {
	public float slotWidth = 80;
	public GUIStyle slotStyle;
	public static GuiItemSlotElement instance;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// A showOnly slot is a label; otherwise a button, and a usable entity item starts its placement:
	/// AddEntity sends OnAddEntity to the sender. The item is taken only when the placement is
	/// confirmed.
	/// </summary>
	public static void PlayerItem(MonoBehaviour sender, ItemType type, string count, bool showOnly, PlayerItem playerItem, bool use = false) {
		GUIContent content = new GUIContent(count, type.icon);
		if (showOnly) {
			GUILayout.Label(content, instance.slotStyle, GUILayout.Width(instance.slotWidth));
			return;
		}
		if (GUILayout.Button(content, instance.slotStyle, GUILayout.Width(instance.slotWidth))) {
			if (use && type.entityType != null) PlayerEntities.AddEntity(sender, type.name, true);
		}
	}
}
