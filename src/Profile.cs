/*
 * Saves and loads the four serialized player strings in PlayerPrefs under a per-profile key
 * prefix, falling back to bundled TextAsset defaults. Load only fills the strings, and each
 * owner's Unserialize reads them into live state.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
	public static string prefix = "profile_";
	
	public TextAsset defaultProfile;
	public TextAsset defaultEntities;
	public TextAsset defaultItems;
	
	public static Profile instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static bool Load(string profileName)
	{
		Player.instance.profile = profileName;
		// For profile "slot1" the keys become "profile_slot1_profile", "profile_slot1_entities"
		// and so on, and Save writes under the same prefix.
		prefix = "profile_"+profileName+"_";
		
		Player.instance.serializedProfile = PlayerPrefs.GetString(prefix+"profile", instance.defaultProfile.text);
		PlayerEntities.instance.serializedEntities = PlayerPrefs.GetString(prefix+"entities", instance.defaultEntities.text);
		PlayerItems.instance.serializedItems = PlayerPrefs.GetString(prefix+"items", instance.defaultItems.text);
		// Quests have no default asset and load as an empty string.
		PlayerQuests.instance.serializedQuests = PlayerPrefs.GetString(prefix+"quests");
		
		// The result tells whether a saved profile existed, as opposed to defaults being used.
		if(PlayerPrefs.HasKey(prefix+"profile"))
			return true;
		
		return false;
	}
	
	public static void Delete(string profileName)
	{
		// Builds its own prefix, so deleting another profile leaves the current prefix unchanged.
		string profilePrefix = "profile_"+profileName+"_";
		PlayerPrefs.DeleteKey(profilePrefix+"profile");
		PlayerPrefs.DeleteKey(profilePrefix+"entities");
		PlayerPrefs.DeleteKey(profilePrefix+"items");
		PlayerPrefs.DeleteKey(profilePrefix+"quests");
	}
	
	public static void Save()
	{
		Console.Log("Save Profile");
		PlayerPrefs.SetString(prefix+"profile", Player.Serialize());
		PlayerPrefs.SetString(prefix+"entities", PlayerEntities.Serialize());
		PlayerPrefs.SetString(prefix+"items", PlayerItems.Serialize());
		PlayerPrefs.SetString(prefix+"quests", PlayerQuests.Serialize());
		PlayerPrefs.Save();
	}
}
