/// <summary>
/// Base of the table loaders: reading cells and price lists from tab separated rows
/// </summary>
public class TableBase {

	// Constructor
	public TableBase() {
		
	}

	/// <summary>
	/// The trimmed cell at colIndex (an int from the columns hashtable). The default is returned
	/// when the column is absent (null index), the row is too short or the cell is empty.
	/// </summary>
	public static string GetCell(string[] row, object colIndex, string defaultValue) {
		if (colIndex == null) return defaultValue;
		int index = (int)colIndex;
		if (index >= row.Length) return defaultValue;
		string cell = row[index].Trim();
		if (cell == string.Empty) return defaultValue;
		return cell;
	}

	/// <summary>
	/// Each comma-separated entry reads "item:count:minLevel:maxLevel"; "coin:5" means count 5 at
	/// any level, and "coin" alone means count 1. A blank cell gives an empty array.
	/// </summary>
	public static ItemPrice[] GetPrices(string cell) {
		if (cell.Trim() == string.Empty) return new ItemPrice[0];
		string[] tableCells = cell.Split(',');
		ItemPrice[] result = new ItemPrice[tableCells.Length];
		int i = 0;
		foreach (string tableCell in tableCells) {
			string[] priceCells = tableCell.Trim().Split(':');
			ItemPrice price = new ItemPrice();
			price.typeName = priceCells[0].Trim();
			price.count = 1;
			price.minLevel = 0;
			// No upper level bound unless given, so the price applies at every level
			price.maxLevel = int.MaxValue;
			if (priceCells.Length > 1) price.count = int.Parse(priceCells[1]);
			if (priceCells.Length > 2) price.minLevel = int.Parse(priceCells[2]);
			if (priceCells.Length > 3) price.maxLevel = int.Parse(priceCells[3]);

			result[i] = price;
			i++;
		}
		return result;
	}
}
