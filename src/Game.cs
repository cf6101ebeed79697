using System.Collections;
using UnityEngine;

/// <summary>
/// The start: loads the tables and the profile behind the load screen, and saves the profile on quit.
/// </summary>
public class Game : MonoBehaviour
{
	public string profileName = "player";
	
	public static Game instance;
	
	/// <summary>
	/// An added entity saves the profile; the handler is subscribed once even when the scene is
	/// built again.
	/// </summary>
	void Awake()
	{
		instance = this;
		PlayerEntities.OnEntityAddEvent -= Profile.Save;
		PlayerEntities.OnEntityAddEvent += Profile.Save;
	}
	
	/// <summary>
	/// The player comes first, since it names the last scene; quests load before items, so the
	/// items update finds the quests' handler subscribed.
	/// </summary>
	IEnumerator Start()
	{
		GuiLoadScreen.Display(true);
		GuiLoadScreen.instance.SetStatus("LOADING_TABLES");
		yield return StartCoroutine(Mage.Init());
		
		GuiLoadScreen.instance.SetStatus("LOADING_PROFILE");
		Profile.Load(profileName);
		Player.Unserialize();
		string scene = Player.instance.lastScene;
		if(scene == string.Empty)
			scene = "main";
		Scenes.instance.ChangeScene(scene+",SpawnPoint");
		PlayerQuests.Unserialize();
		PlayerItems.Unserialize();
		
		GuiLoadScreen.Display(false);
	}
	
	void OnApplicationQuit()
	{
		Profile.Save();
	}
}
