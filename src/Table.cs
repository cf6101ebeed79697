/// <summary>
/// One loaded table: its whole text and its lines
/// </summary>
public class Table {

	public string text;
	public string[] lines;

	// Constructor. Lines are split on "\n" and lose a trailing "\r", so files saved with Windows
	// line ends read the same.
	public Table(string text) {
		this.text = text;
		lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			lines[i] = lines[i].TrimEnd('\r');
		}
	}
}
