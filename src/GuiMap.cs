/*
 * Draws the world map as a modal, draggable window with one button per island scene. GuiMapButton
 * holds each button's texture, rect, target scene and unlock rules. Buttons for other scenes are
 * disabled when they are marked coming soon, the player's level is too low, or a required quest is
 * not completed. Clicking another island marks it completed, advances the dragon's state and
 * broadcasts OnFly with the scene name. Display opens the map, and in the main scene it clears the
 * completed flags.
 */
using UnityEngine;

[System.Serializable]
public class GuiMapButton {
	public Texture2D texture;
	public Rect rect;
	public string scene;
	public int requiredLevel;
	public string requiredQuestName;
	
	[System.NonSerialized]
	public PlayerQuest requiredQuest;
	/// <summary>
	/// Set when the player flies to this island. It is cleared by ResetIslands whenever the map
	/// opens in the main scene.
	/// </summary>
	public bool completed;
	public bool enabled = true;
}

public class GuiMap : GuiWindow {
	public GUIStyle wndSkin;
	public GUIStyle buttonStyle;
	public GuiMapButton[] buttons;
	public Texture2D playerMarkerTexture;
	Rect markerRect;
	
	public static GuiMap instance;
	bool updateMarker = true;
	
	void Awake () {
		instance = this;
	}
	
	public static void Display() {
		instance.display = true;
		instance.updateMarker = true;
		// Keeps the window from opening past the left screen edge.
		if (instance.wndRect.x < 0) instance.wndRect.x = 0;
		ResetIslands();
	}
	
	static void ResetIslands() {
		if (Scenes.loadedSceneType.name == "main") {
			foreach (GuiMapButton button in instance.buttons) {
				button.completed = false;
			}
		}
	}
	
	void OnGUI() {if (!display || !CanDisplay()) return;
		// The map closes whenever the quest window is open.
		if (GuiQuests.instance.display) display = false;
		
		GuiScale.Scale();
		
		ModalBackground(true);
		
		wndRect = GUI.Window(wndId, wndRect, OnWnd, "",wndSkin);
	}
	
	void OnWnd(int windowID) {
		SmallCloseButton(30);
		// Saved here and restored after each button, so one locked island does not disable the
		// buttons after it.
		bool startEnabled = GUI.enabled;
		foreach(GuiMapButton button in buttons) {
			string scene = "<size=18>"+Language.GetValue(button.scene)+"</size>";
			if (Scenes.loadedSceneType.name != button.scene) {
				if (!button.enabled) {
					scene += "\n "+Language.GetValue("COMING_SOON");
					GUI.enabled = false;
				} else {
					// A completed island skips the level and quest checks and stays clickable.
					if (button.completed) {
						scene += "\n "+Language.GetValue("ISLAND_COMPLETED");
					} else if (button.requiredLevel>Player.instance.level) {
						scene += "\n "+Language.GetValue("REQUIRED_LEVEL")+" "+button.requiredLevel;
						GUI.enabled = false;
					} else { 
						if (button.requiredQuestName != string.Empty) {
							bool completed = false;
							// Retried on each draw while the lookup returns null, then cached.
							if (button.requiredQuest == null) {
								button.requiredQuest = PlayerQuests.GetPlayerQuest(button.requiredQuestName);
							}
							if (button.requiredQuest != null) {
								if (button.requiredQuest.completed) completed = true;
							}
							if (!completed) {
								scene += "\n "+Language.GetValue("REQUIRED_QUEST");
								GUI.enabled = false;
							}
						}
						
						
					}
				}
			}
			if (GUI.Button(button.rect, new GUIContent(scene, button.texture), buttonStyle)) {
				if (Scenes.loadedSceneType.name == button.scene) {
					display = false;
				} else {
					button.completed = true;
					Entity dragon = Entities.GetEntityByName("dragon");
					dragon.state.NextState();
					dragon.BroadcastMessage("OnFly", button.scene);
					display = false;
				}
			}
			GUI.enabled = startEnabled;
			
			
			
			if (Scenes.loadedSceneType.name == button.scene) {
				// The marker position is computed once per Display. For a button at x 100 that is
				// 80 wide with a 20-pixel marker, the marker's x is 100 + 40 − 10 = 130.
				if (updateMarker == true) {
					markerRect = new Rect(button.rect.x+button.rect.width/2-playerMarkerTexture.width/2, button.rect.y+button.rect.height/2-playerMarkerTexture.height/2, playerMarkerTexture.width, playerMarkerTexture.height);
					updateMarker = false;
				}
				GUI.Label(markerRect, playerMarkerTexture);
			}
		}
		
		GUI.DragWindow();
	}
}
