using UnityEngine;

public class PlayerCharacter : MonoBehaviour {
	public GameObject character;
	public string currentAction = string.Empty;
	public static PlayerCharacter instance;

	void Awake() {
		instance = this;
	}
}
