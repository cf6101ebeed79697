using UnityEngine;

/// <summary>
/// Entity type: one row of the "entities" table with its states
/// </summary>
[System.Serializable]
public class EntityType {

	public string name;
	public string category = string.Empty;
	public GameObject entityPrefab;
	public Texture2D icon;
	public ItemPrice[] price = new ItemPrice[0];
	public ItemRecipeType[] recipes = new ItemRecipeType[0];
	public string requiredScenes = string.Empty;
	public bool unpackable;
	public int spawnChance;
	public EntityStateType[] states;

}
