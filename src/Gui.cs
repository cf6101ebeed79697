using UnityEngine;

/// <summary>
/// The HUD: level and experience progress, and the buttons that open the inventory, quests, map and
/// mailbox windows. Shown while display is set and the load screen is hidden.
/// </summary>
public class Gui : MonoBehaviour {
	public static bool display = true;
	public static GUIStyle boxStyle;
	public GUIStyle box;
	public Texture2D agreeButtonTexture;
	public Texture2D modalBackground;
	public static Gui instance;
	
	string levelText = string.Empty;
	string experienceText = string.Empty;
	
	/// <summary>
	/// The player events are raised without a null check, so the handlers are subscribed here,
	/// once even when the scene is built again.
	/// </summary>
	void Awake() {
		instance = this;
		boxStyle = box;
		Player.ExperienceChangeEvent -= OnExperienceChange;
		Player.ExperienceChangeEvent += OnExperienceChange;
		Player.LevelUpEvent -= OnLevelUp;
		Player.LevelUpEvent += OnLevelUp;
	}
	
	/// <summary>
	/// Progress is shown in whole percents, full at the top level (where the next threshold is the
	/// last one reached).
	/// </summary>
	static void OnExperienceChange() {
		float progress = PlayerExperience.GetProgress(Player.instance.experience);
		if (!(progress < 1)) progress = 1;
		instance.levelText = Language.GetValue("LEVEL") + " " + Player.instance.level;
		instance.experienceText = Language.GetValue("EXPERIENCE") + " " + (int)(progress * 100 + 0.5f) + "%";
	}
	
	/// <summary>
	/// The profile's own level-up at load comes before any scene; quests are checked when the scene
	/// loads.
	/// </summary>
	static void OnLevelUp() {
		if (Scenes.loadedSceneType != null) PlayerQuests.CheckNewQuests();
	}
	
	void OnGUI() {
		if (!display || GuiLoadScreen.instance.enabled) return;
		GUILayout.BeginHorizontal(boxStyle);
		GUILayout.Label(levelText);
		GUILayout.Label(experienceText);
		if (GUILayout.Button(new GUIContent(Language.GetValue("INVENTORY"), GuiInventory.instance.wndIcon))) GuiInventory.instance.Display(true);
		if (GUILayout.Button(new GUIContent(Language.GetValue("QUESTS"), GuiQuests.instance.wndIcon))) GuiQuests.instance.Display(true);
		if (GUILayout.Button(new GUIContent(Language.GetValue("MAP"), GuiMap.instance.wndIcon))) GuiMap.Display();
		Texture2D mailIcon = Mailbox.isNew ? GuiMailbox.instance.mailNewIcon : GuiMailbox.instance.mailIcon;
		if (GUILayout.Button(new GUIContent(Language.GetValue("MAILBOX"), mailIcon))) GuiMailbox.instance.Display(true);
		GUILayout.EndHorizontal();
	}
}
