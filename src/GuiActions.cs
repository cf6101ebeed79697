using UnityEngine;

/// <summary>
/// Action buttons over the scene: confirm and cancel of a placement, and the speed-up of the
/// current target's timer paid with its state's timer items.
/// </summary>
public class GuiActions : MonoBehaviour {
	public static event CallbackVoid ConfirmButtonHandler;
	public static event CallbackVoid CancelButtonHandler;
	
	bool displayButtons;
	bool confirmButton;
	EntityState speedUpState;
	
	public static GuiActions instance;
	
	void Awake() {
		instance = this;
	}
	
	// Shows or hides the cancel button, and the confirm button beside it when confirm is set
	public static void Display(bool display, bool confirm) {
		instance.displayButtons = display;
		instance.confirmButton = confirm;
	}
	
	/// <summary>
	/// Offered for the current target's state when it has a running timer with a price.
	/// </summary>
	public static void OnSpeedUpButton() {
		Entity entity = Control.currentTargetEntity;
		if (entity == null || entity.state == null) return;
		if (entity.state.currentState.timerItems.Length == 0) return;
		instance.speedUpState = entity.state;
	}
	
	void OnGUI() {
		if (GuiLoadScreen.instance.enabled) return;
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (displayButtons) {
			bool confirm = confirmButton && GUILayout.Button(new GUIContent(Language.GetValue("CONFIRM"), Gui.instance.agreeButtonTexture));
			bool cancel = GUILayout.Button(Language.GetValue("CANCEL"));
			// The buttons hide before the event, so a handler may show them again.
			if (confirm || cancel) {
				Display(false, false);
				if (confirm) {
					if (ConfirmButtonHandler != null) ConfirmButtonHandler();
				} else {
					if (CancelButtonHandler != null) CancelButtonHandler();
				}
			}
		}
		SpeedUpButton();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// The button goes when its timer ends or the target changes; it is disabled while the player
	/// lacks a timer item. Its second line lists the price, e.g. "1 Coins".
	/// </summary>
	void SpeedUpButton() {
		if (speedUpState == null) return;
		if (!speedUpState.timerOn || Control.currentTargetEntity == null || Control.currentTargetEntity.state != speedUpState) {
			speedUpState = null;
			return;
		}
		ItemPrice[] timerItems = speedUpState.currentState.timerItems;
		string price = string.Empty;
		bool enough = true;
		foreach (ItemPrice item in timerItems) {
			if (price != string.Empty) price += ", ";
			price += item.count + " " + Language.GetValue(item.typeName);
			if (!item.IsEnough()) enough = false;
		}
		GUI.enabled = enough;
		if (GUILayout.Button(Language.GetValue("SPEED_UP") + "\n" + price)) {
			EntityState state = speedUpState;
			speedUpState = null;
			state.OnSuccess(timerItems);
		}
		GUI.enabled = true;
	}
}
