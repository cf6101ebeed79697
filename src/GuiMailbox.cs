/*
 * Draws the mailbox window, which lists every uncompleted mail quest with its title, text, icon,
 * required items and rewards, plus a send button. Drawing the window clears the mailbox's new flag
 * and the new flag of each quest shown. The send button is disabled unless the player holds every
 * required count. Sending starts the Mailbox.SendMail coroutine and hides the window.
 */
using UnityEngine;

public class GuiMailbox : GuiWindow {
	public Texture2D mailIcon;
    public Texture2D mailNewIcon;
    public GUIStyle mailStyle;
	
	Vector2 scroll;
	
	public static GuiMailbox instance;
	
	void Awake() {
		instance = this;
	}
	
	void OnGUI() {
		// Shown only when no scene is loaded or the loaded scene is "main". Anywhere else the
		// window is forced closed before it is drawn.
		if (Scenes.loadedScene != null && Scenes.loadedSceneName != "main") {display = false; return;}
		Wnd(OnWnd, false, true);
	}
	
	void OnWnd(int windowID) {
		WndTitle("MAILBOX");
		// Cleared on every frame the window draws, so opening the mailbox counts as reading it.
		Mailbox.isNew = false;
		GUILayout.BeginVertical();
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		
		foreach(GuiQuest guiQuest in GuiQuests.quests) {
			if (!guiQuest.playerQuest.questType.isMail || guiQuest.playerQuest.completed) continue;
			guiQuest.playerQuest.isNew = false;
			
			GUILayout.BeginVertical(Gui.boxStyle);
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label("<b>"+Language.GetValue("QUEST_"+guiQuest.playerQuest.questType.name+"_TITLE")+"</b>");
			GUILayout.Label(Language.GetValue("QUEST_"+guiQuest.playerQuest.questType.name));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label(guiQuest.playerQuest.questType.icon);
			GUILayout.BeginHorizontal(Gui.boxStyle, GUILayout.ExpandHeight(false));
			GUILayout.FlexibleSpace();
			bool canBeSend = true;
			foreach(ItemPrice item in guiQuest.playerQuest.questType.requiredItems) {
				string itemCount = item.GetPlayerItem().count.ToString();
				// A shortfall colors the held count red and blocks sending. For example, with 5
				// required and 3 held, the slot reads the red 3 followed by " / 5".
				if (item.count>item.GetPlayerItem().count) {itemCount = "<color=#B00000>"+itemCount+"</color>"; canBeSend = false;}
				itemCount+=" / "+item.count;
				GuiItemSlotElement.PlayerItem(this, item.GetItemType(), itemCount, true, item.GetPlayerItem());
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label(Language.GetValue("QUEST_REWARDS"), GuiQuests.instance.rewardStyle);
			foreach(ItemPrice item in guiQuest.playerQuest.questType.rewardItems) {
				string itemCount = item.count.ToString();
				// A reward whose requiredCraftQuest is this quest gets a recipe tag after its
				// count.
				if (item.GetItemType().requiredCraftQuest == guiQuest.playerQuest.questType.name) itemCount += " ("+Language.GetValue("RECIPE")+")";
				GUILayout.Label(new GUIContent(itemCount,item.GetItemType().icon), GuiQuests.instance.rewardStyle);
			}
			GUILayout.FlexibleSpace();
			// send report
			if (!canBeSend) GUI.enabled = false;
			if (GUILayout.Button(new GUIContent(Language.GetValue("SEND_MAIL"), Gui.instance.agreeButtonTexture))) {
				StartCoroutine(Mailbox.SendMail(guiQuest));
				display = false;
			}
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUI.enabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
}
