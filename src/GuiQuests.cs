using System.Collections;
using UnityEngine;

/// <summary>
/// Quests window: the open quests with their rewards, and a complete button for those that can be
/// completed. Mail quests are listed by the mailbox instead. quests holds every open, displayed
/// quest, mail ones too, rebuilt whenever the player's quests change.
/// </summary>
public class GuiQuests : GuiWindow {
	public static ArrayList quests = new ArrayList();
	public GUIStyle rewardStyle;
	
	Vector2 scroll;
	
	public static GuiQuests instance;
	
	/// <summary>
	/// QuestsUpdateEvent is raised without a null check; the handlers are subscribed once even
	/// when the scene is built again.
	/// </summary>
	void Awake() {
		instance = this;
		PlayerQuests.QuestsUpdateEvent -= OnQuestsUpdate;
		PlayerQuests.QuestsUpdateEvent += OnQuestsUpdate;
		PlayerQuests.QuestCompleteEvent -= OnQuestComplete;
		PlayerQuests.QuestCompleteEvent += OnQuestComplete;
	}
	
	/// <summary>
	/// A new list replaces the old one, so a window walking the old list is not disturbed.
	/// </summary>
	static void OnQuestsUpdate() {
		ArrayList list = new ArrayList();
		foreach (PlayerQuest playerQuest in PlayerQuests.playerQuests) {
			if (playerQuest.completed || !playerQuest.questType.display) continue;
			GuiQuest guiQuest = new GuiQuest();
			guiQuest.playerQuest = playerQuest;
			guiQuest.icon = playerQuest.questType.icon;
			guiQuest.title = Language.GetValue("QUEST_"+playerQuest.questType.name+"_TITLE");
			guiQuest.text = Language.GetValue("QUEST_"+playerQuest.questType.name);
			guiQuest.canBeCompleted = playerQuest.CanBeCompleted();
			list.Add(guiQuest);
		}
		quests = list;
		Mailbox.CheckNewMail();
	}
	
	// Only marks the entry: the quest is completed by the player's click
	static void OnQuestComplete(string questName) {
		foreach (GuiQuest guiQuest in quests) {
			if (guiQuest.playerQuest.questType.name == questName) guiQuest.canBeCompleted = true;
		}
	}
	
	void OnGUI() {
		Wnd(OnWnd, false, true);
	}
	
	void OnWnd(int windowID) {
		WndTitle("QUESTS");
		GUILayout.BeginVertical();
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		
		PlayerQuest completeQuest = null;
		foreach (GuiQuest guiQuest in quests) {
			if (guiQuest.playerQuest.questType.isMail) continue;
			GUILayout.BeginVertical(Gui.boxStyle);
			GUILayout.BeginHorizontal();
			GUILayout.Label(guiQuest.icon);
			GUILayout.BeginVertical();
			GUILayout.Label("<b>"+guiQuest.title+"</b>");
			GUILayout.Label(guiQuest.text);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label(Language.GetValue("QUEST_REWARDS"), rewardStyle);
			foreach (ItemPrice item in guiQuest.playerQuest.questType.rewardItems) {
				GUILayout.Label(item.GetContent(), rewardStyle);
			}
			GUILayout.FlexibleSpace();
			if (guiQuest.canBeCompleted && GUILayout.Button(new GUIContent(Language.GetValue("COMPLETE_QUEST"), Gui.instance.agreeButtonTexture))) {
				completeQuest = guiQuest.playerQuest;
			}
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		
		EndWndScroll();
		
		// Completing rebuilds the list, so it waits until the list has been drawn.
		if (completeQuest != null) PlayerQuests.CompleteQuest(completeQuest);
	}
}
