using UnityEngine;

/// <summary>
/// Item type base: the fields shared by the "items" table rows and the entity items
/// </summary>
[System.Serializable]
public class ItemTypeBase {

	public string name;
	public string category = string.Empty;
	public Texture2D icon;
	public Texture2D helpIcon;
	public string requiredScenes = string.Empty;
	public int requiredBuyLevel;
	public string requiredBuyQuest = string.Empty;
	public string requiredCraftQuest = string.Empty;
	public ItemPrice[] price = new ItemPrice[0];
	public ItemPrice[] craftPrice = new ItemPrice[0];
	public bool drop = true;

}
