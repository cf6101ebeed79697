using System.Collections;

public class Mailbox {
	public static bool isNew = false;

	public static IEnumerator SendMail(GuiQuest guiQuest) {
		yield break;
	}
}
