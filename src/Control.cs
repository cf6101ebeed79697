using UnityEngine;

public class Control : MonoBehaviour {
	public static bool enableControl = true;
	public static bool enableTargetChange = true;
	public static bool enableCharacterMove = true;
	public static GameObject currentTarget;
	public static Entity currentTargetEntity;
	public LayerMask groundMask;
	public static Control instance;

	void Awake() {
		instance = this;
	}

	public void ChangeCurrentTarget(GameObject target) {
	}
}
