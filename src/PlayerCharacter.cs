using UnityEngine;

/// <summary>
/// Player character: its model object, placed at the spawn point on each scene change, and its
/// current action ("sit" holds the follow camera)
/// </summary>
public class PlayerCharacter : MonoBehaviour {

	public GameObject character;
	public string currentAction = string.Empty;

	public static PlayerCharacter instance;

	void Awake() {
		instance = this;
	}
}
