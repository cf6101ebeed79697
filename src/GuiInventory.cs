/*
 * Draws the inventory window and handles placing an inventory item in the world. OnWnd lays out
 * the player's removable items as slots in rows that wrap to the window width, and adds a sort
 * button and a pack-all button. OnAddEntity hides the window, moves the entity to the character,
 * makes it the locked current target for moving, and subscribes OnConfirmButton and OnCancelButton
 * to the action buttons. Confirm uses up one item and unfreezes the entity, while cancel destroys
 * it. Both unlock targeting and unsubscribe the two handlers.
 */
using UnityEngine;

public class GuiInventory : GuiWindow {

	Vector2 scroll;
	public static GuiInventory instance;
	
	void Awake() {
		instance = this;
	}
	
	void OnGUI () {
		Wnd(OnWnd, false, true);
	}
	
	void OnWnd(int windowID) {
		WndTitle("INVENTORY");
		if (!Gui.display) display = false;
		
		//*** LIST ***
		GUILayout.BeginVertical();
	
		//scrollList
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		
		float _currentXPos = 0;
		PlayerItem playerItem;
		string itemCount;
		for (int i = 0; i < PlayerItems.instance.playerItems.Count; i++) {
			playerItem = (PlayerItem)PlayerItems.instance.playerItems[i];
			if (playerItem.type.notRemovable) continue;
			itemCount = playerItem.count.ToString();
			// Items with a nonzero maxUsage show no count on their slot.
			if (playerItem.type.maxUsage != 0) itemCount = string.Empty;
			GuiItemSlotElement.PlayerItem(this, playerItem.type, itemCount, false, playerItem, true);
			_currentXPos += GuiItemSlotElement.instance.slotWidth;
			// Wraps the row when the next slot would pass the window width minus a 40-pixel
			// margin. With a width of 500 and slots 100 wide, the row wraps once x reaches 400
			// (400 > 360), so four slots fit per row.
			if (_currentXPos > wndRect.width - GuiItemSlotElement.instance.slotWidth - 40) {
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				_currentXPos = 0;
			}
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if (GUILayout.Button(Language.GetValue("INVENTORY_SORT"), GUILayout.MaxWidth(220f))) PlayerItems.SortItems();
		
		// Appears only when a scene type is loaded and it is a player location. The window stays
		// hidden while the dialog waits for an answer.
		if (Scenes.loadedSceneType != null && Scenes.loadedSceneType.playerLocation && GUILayout.Button(Language.GetValue("DIALOG_INVENTORY_PACK_TITLE"), GUILayout.MaxWidth(220f))) {
			GuiDialog.YesNoDialog("DIALOG_INVENTORY_PACK_TITLE", "DIALOG_INVENTORY_PACK", wndIcon, OnPackAllEntities);
			display = false;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
	
		EndWndScroll();
	}
	
	public void OnAddEntity(GameObject entity) {
		display = false;
		entity.transform.position = PlayerCharacter.instance.character.transform.position;
		Control.instance.ChangeCurrentTarget(entity);
		Control.enableTargetChange = false;
		ControlMoveTarget.Enable();
		// Both handlers unsubscribe themselves in confirm and cancel, so each placement's
		// subscription ends with its outcome.
		GuiActions.ConfirmButtonHandler += OnConfirmButton;
		GuiActions.CancelButtonHandler += OnCancelButton;
		GuiActions.Display(true,true);
	}
	
	public void OnConfirmButton() {
		// The target's name is used as the item key, so one item with the entity's name is
		// removed.
		PlayerItems.RemoveItem(Control.currentTarget.name, 1);
		if (Control.currentTargetEntity.state) {
			Control.currentTargetEntity.state.frozen = false;
			Control.currentTargetEntity.state.UpdateState(false, false);
		}
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnCancelButton() {
		Entities.DestroyEntity(Control.currentTarget, true);
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnPackAllEntities(bool answer) {
		if (answer) {
			foreach(Entity playerEntity in PlayerEntities.GetPlayerEntities()) {
				if (playerEntity.control.packable) 
					playerEntity.Pack();
			}
		} else {
			// Declining reopens the window, which was hidden when the dialog opened.
			Display(true);
		}
	}
}
