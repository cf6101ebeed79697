using UnityEngine;

/// <summary>
/// Game console: log output, and commands broadcast to the scene objects
/// </summary>
public class Console {

	// Log a message
	public static void Log(string message) {
		Debug.Log(message);
	}

	// Log an error
	public static void Error(string message) {
		Debug.LogError(message);
	}

	/// <summary>
	/// Sends the message to every root object and its children; objects without a receiver are
	/// skipped.
	/// </summary>
	public static void BroadcastToAll(string message, object arg) {
		Object[] objects = Object.FindObjectsOfType(typeof(GameObject));
		foreach (Object obj in objects) {
			GameObject gameObject = obj as GameObject;
			// Objects destroyed by an earlier receiver compare equal to null
			if (gameObject == null) continue;
			if (gameObject.transform.parent != null) continue;
			gameObject.BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Runs "Name args": the command name is broadcast to all with the rest of the line as its
	/// string argument, e.g. "ChangeScene main,SpawnPoint" calls ChangeScene("main,SpawnPoint").
	/// </summary>
	public static void Exec(string command) {
		command = command.Trim();
		string commandName = command;
		string commandArgs = string.Empty;
		int spaceIndex = command.IndexOf(' ');
		if (spaceIndex > 0) {
			commandName = command.Substring(0, spaceIndex);
			commandArgs = command.Substring(spaceIndex + 1).Trim();
		}
		Log("Exec " + commandName + " " + commandArgs);
		BroadcastToAll(commandName, commandArgs);
	}
}
