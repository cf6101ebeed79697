using System.Collections;
using UnityEngine;

/// <summary>
/// Mail quests: the new mail flag, and sending a mail quest's required items for its reward.
/// </summary>
public class Mailbox {
	public static bool isNew = false;
	
	/// <summary>
	/// Called when the quest list is rebuilt: an open mail quest not yet seen in the mailbox sets
	/// the flag; opening the mailbox clears both.
	/// </summary>
	public static void CheckNewMail() {
		foreach (GuiQuest guiQuest in GuiQuests.quests) {
			if (guiQuest.playerQuest.questType.isMail && !guiQuest.playerQuest.completed && guiQuest.playerQuest.isNew) isNew = true;
		}
	}
	
	/// <summary>
	/// Started from the mailbox window, which only offers it when the items are there. The quest is
	/// completed at the end of the frame, once the window has walked the quest list.
	/// </summary>
	public static IEnumerator SendMail(GuiQuest guiQuest) {
		foreach (ItemPrice item in guiQuest.playerQuest.questType.requiredItems) {
			PlayerItems.RemoveItem(item.typeName, item.count);
		}
		yield return new WaitForEndOfFrame();
		PlayerQuests.CompleteQuest(guiQuest.playerQuest);
	}
}
