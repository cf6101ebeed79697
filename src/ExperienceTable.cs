/// <summary>
/// Experience table, loading it from the "experience" table
/// </summary>
public class ExperienceTable : TableBase {

	// Constructor
	public ExperienceTable() {
		
	}

	// Method for experience table loading
	public static void Load() {
		// Loading experience table
		Console.Log("Load experience table");
		Table table = Tables.GetTable("experience");
		// Columns hashtable and experience list
		System.Collections.Hashtable columns = new System.Collections.Hashtable();
		System.Collections.Generic.List<int> experienceList = new System.Collections.Generic.List<int>();
		int rowIndex = 0;
		foreach (string tableRow in table.lines) {
			string[] tableRows = tableRow.Split('\t');
			string rowName = tableRows[0];
			
			if (rowName == string.Empty || rowName.Contains("//")) continue;
			if (rowName == "level") { // First row with columns names. Read columns and put them to hashtable
				// Load columns
				for (int i = 0; i < tableRows.Length; i++) {
					// Unlike the entities table, this does not trim names and throws on a
					// duplicate column.
					columns.Add(tableRows[i], i);
				}
			} else {
				try {
					// A missing cell adds -1.
					experienceList.Add(int.Parse(GetCell(tableRows, columns["experience"], "-1")));
				} catch {
					// A row that fails to parse keeps its level's place with -1, so later levels
					// don't shift.
					Console.Error("Experience row " + rowName + " parse error");
					experienceList.Add(-1);
				}
				rowIndex++;
			}
		}

		PlayerExperience.instance.types = new ExperienceType[experienceList.Count];
		for (int i = 0; i < experienceList.Count; i++) {
			ExperienceType experienceType = new ExperienceType();
			experienceType.experience = experienceList[i];
			PlayerExperience.instance.types[i] = experienceType;
		}
	}
}
