/*
 * Runs the start-up load: it waits for Tables.Load, then fills language, entity, shop, item, quest
 * and experience data in a fixed order.
 */
using System.Collections;
using UnityEngine;

public class Mage : MonoBehaviour
{
	public static Mage instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static IEnumerator Init()
	{
		yield return instance.StartCoroutine(Tables.Load());
		
		Language.Load();
		EntitiesTable.Load();
		ShopTable.Load();
		ItemsTable.Load();
		Items.LoadEntitiesItems();
		ShopTable.LoadPrices();
		QuestsTable.Load();
		ExperienceTable.Load();
	}
}
