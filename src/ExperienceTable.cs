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
		foreach (string tableRow in table.lines) {
			string[] cells = tableRow.Split('\t');
			string rowName = cells[0];
			
			if (rowName == string.Empty || rowName.Contains("//")) continue;
			if (rowName == "level") { // First row with columns names. Read columns and put them to hashtable
				// Load columns
				for (int i = 0; i < cells.Length; i++) {
					// Unlike the entities table, this does not trim names and throws on a
					// duplicate column.
					columns.Add(cells[i], i);
				}
			} else {
				try {
					// A missing cell adds -1.
					experienceList.Add(int.Parse(GetCell(cells, columns["experience"], "-1")));
				} catch {
					// A row that fails to parse keeps its level's place with -1, so later levels
					// don't shift.
					Console.Error("Experience row " + rowName + " parse error");
					experienceList.Add(-1);
				}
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
