using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's table text assets, loaded into tables by asset name ("entities", "items"...)
/// </summary>
public class Tables : MonoBehaviour {

	public TextAsset[] tables;

	private static Hashtable loadedTables = new Hashtable();

	public static Tables instance;

	void Awake() {
		instance = this;
	}

	// Builds a table from each text asset; a later asset of the same name replaces an earlier one
	public static IEnumerator Load() {
		Console.Log("Load tables");
		loadedTables.Clear();
		foreach (TextAsset asset in instance.tables) {
			loadedTables[asset.name] = new Table(asset.text);
		}
		yield break;
	}

	/// <summary>
	/// An unknown name gives an empty table (text ""), which loaders read as no rows.
	/// </summary>
	public static Table GetTable(string name) {
		if (loadedTables.ContainsKey(name)) {
			return loadedTables[name] as Table;
		}
		Console.Error("Table " + name + " not found");
		return new Table(string.Empty);
	}
}
