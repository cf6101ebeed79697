/*
 * Holds the player's experience, level, timestamps and a packed variable string, and converts them
 * to and from a JSON profile string. Level is recomputed from experience through PlayerExperience.
 * UpdateLevel raises ExperienceChangeEvent, and also LevelUpEvent when the level rises.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public string profile = "player";
	public string serializedProfile = string.Empty;
	
	public int experience = 0;
	public int level = 0;
	public int payments = 0;
	public string lastScene;
	public long lastGameTime;
	public long lastRewardsTime;
	public int lastRewardsDay;
	/// <summary>
	/// Packed as "name:value;" pairs, for example "gold:5;door:open;".
	/// </summary>
	public string vars;
	
	public static PlayerHandler ExperienceChangeEvent;
	public static PlayerHandler LevelUpEvent;
	
	public static Player instance;
	
	public void Awake()
	{
		instance = this;
	}
	
	public static int GetLevel()
	{
		return instance.level;
	}
	
	public static void UpdateLevel()
	{
		int oldLevel = instance.level;
		instance.level = PlayerExperience.GetLevel(instance.experience);
		// Both events are invoked without a null check, so each needs a subscriber before
		// experience changes.
		ExperienceChangeEvent();
		
		if(oldLevel < instance.level)
			LevelUpEvent();
	}
	
	public static void AddExperience(int amount)
	{
		instance.experience += amount;
		UpdateLevel();
	}
	
	public static long UpdateLastGameTime()
	{
		instance.lastGameTime = Clocks.time;
		return instance.lastGameTime;
	}
	
	public static void Unserialize()
	{
		JSONObject json = new JSONObject(instance.serializedProfile);
		
		// experience, level and scene are required fields. The later ones are optional and keep
		// their current values when absent.
		instance.experience = (int)json.GetField("experience").n;
		instance.level = (int)json.GetField("level").n;
		instance.lastScene = json.GetField("scene").str;
		if(json.HasField("payments"))
			instance.payments = (int)json.GetField("payments").n;
		if(json.HasField("last_game_time"))
			instance.lastGameTime = System.Int64.Parse(json.GetField("last_game_time").str);
		if(json.HasField("last_rewards_time"))
			instance.lastRewardsTime = System.Int64.Parse(json.GetField("last_rewards_time").str);
		if(json.HasField("last_rewards_day"))
			instance.lastRewardsDay = (int)json.GetField("last_rewards_day").n;
		if(json.HasField("vars"))
			instance.vars = json.GetField("vars").str;
		
		// Recomputing here replaces a stored level that disagrees with the stored experience, and
		// can raise LevelUpEvent.
		UpdateLevel();
	}
	
	public static string Serialize()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		
		json.AddField("experience", instance.experience);
		json.AddField("level", instance.level);
		json.AddField("scene", Scenes.loadedSceneName);
		json.AddField("payments", instance.payments);
		// Saving also stamps lastGameTime with the current Clocks.time.
		json.AddField("last_game_time", UpdateLastGameTime().ToString());
		json.AddField("last_rewards_time", instance.lastRewardsTime.ToString());
		json.AddField("last_rewards_day", instance.lastRewardsDay);
		json.AddField("vars", instance.vars);
		
		instance.serializedProfile = json.print();
		return instance.serializedProfile;
	}
	
	public string GetVar(string varName)
	{
		string[] name_values = vars.Split(';');
		foreach(string name_value in name_values)
		{
			string[] nv = name_value.Split(':');
			// The first pair whose name matches wins, and an unmatched name gives an empty string.
			if(nv[0] == varName)
				return nv[1];
		}
		return string.Empty;
	}
	
	public void SetVar(string varName, string varValue)
	{
		if(varName == string.Empty || varValue == string.Empty)
			return;
		
		// Deleting first keeps one pair per name, and the new pair goes to the end.
		DeleteVar(varName);
		vars += varName+":"+varValue+";";
	}
	
	public void DeleteVar(string varName)
	{
		string value = GetVar(varName);
		if(value != string.Empty)
			vars = (";"+vars).Replace(";"+varName+":"+value+";", ";").Substring(1);
	}
}
