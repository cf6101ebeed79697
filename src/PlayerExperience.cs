using UnityEngine;

[System.Serializable]
public class ExperienceType
{
	public int experience = 100;
}

public class PlayerExperience : MonoBehaviour
{
	public ExperienceType[] types;
	
	public static PlayerExperience instance;
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Level is the index of the first threshold above the experience, e.g. thresholds 100, 250
	/// with 120 XP give level 1; experience at or beyond the last threshold gives the top level, 2.
	/// </summary>
	public static int GetLevel(int experience)
	{
		int level = instance.types.Length;
		for (int i=0; i<instance.types.Length; i++)
		{
			if(instance.types[i].experience > experience)
			{
				level = i;
				break;
			}
		}
		
		if(level > instance.types.Length)
			level = instance.types.Length+1;
		
		return level;
	}
	
	/// <summary>
	/// Fraction of the way from the current level's threshold to the next, e.g. 175 XP between 100
	/// and 250 gives 0.5.
	/// </summary>
	public static float GetProgress(int experience)
	{
		int level = GetLevel(experience);
		
		int minExp = 0;
		if(level > 0)
			minExp = instance.types[level-1].experience;
		int maxExp = instance.types[instance.types.Length-1].experience;
		if(level < instance.types.Length)
			maxExp = instance.types[level].experience;
		
		float exp = maxExp - minExp;
		float currExp = experience - minExp;
		float progress = currExp / exp;
		
		return progress;
	}
}
