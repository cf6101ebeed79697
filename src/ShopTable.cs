using System.Collections;

/// <summary>
/// Shop table, loading it from the "shop" table. Its rows are read before the items exist and
/// their prices are set once items (and entity items) are loaded.
/// </summary>
public class ShopTable : TableBase {

	// Columns hashtable and the shop rows kept until LoadPrices
	private static Hashtable columns = new Hashtable();
	private static ArrayList rows = new ArrayList();

	// Constructor
	public ShopTable() {
		
	}

	// Method for shop table loading; a "name" row defines column indexes, and blank or "//" rows
	// are skipped
	public static void Load() {
		Console.Log("Load shop table");
		Table table = Tables.GetTable("shop");
		columns.Clear();
		rows.Clear();
		foreach (string tableRow in table.lines) {
			string[] tableRows = tableRow.Split('\t');
			string rowName = tableRows[0].Trim();
			if (rowName == string.Empty || rowName.Contains("//")) continue;
			if (rowName == "name") { // First row with columns names
				for (int i = 0; i < tableRows.Length; i++) {
					string colName = tableRows[i].Trim();
					if (colName == string.Empty) continue;
					if (columns.ContainsKey(colName)) {
						Console.Error("Can't add column " + colName);
					} else {
						columns.Add(colName, i);
					}
				}
				continue;
			}
			rows.Add(tableRows);
		}
	}

	// Sets the price of each named item type, regular or entity item; a row with a blank price
	// cell keeps the item's own price
	public static void LoadPrices() {
		foreach (string[] tableRows in rows) {
			string name = tableRows[0].Trim();
			ItemType itemType = Items.GetItemType(name);
			if (itemType == null) {
				Console.Error("Shop item " + name + " not found");
				continue;
			}
			string cellPrice = GetCell(tableRows, columns["price"], string.Empty);
			if (cellPrice != string.Empty) {
				itemType.price = GetPrices(cellPrice);
			}
		}
	}
}
