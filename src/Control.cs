using UnityEngine;

/// <summary>
/// Control: a press on the world picks the entity under the pointer as the current target and acts
/// on it
/// </summary>
public class Control : MonoBehaviour {

	public static bool enableControl = true;
	public static bool enableTargetChange = true;
	public static bool enableCharacterMove = true;
	public static GameObject currentTarget;
	public static Entity currentTargetEntity;

	// The ground's layers, for points on the ground under the pointer
	public LayerMask groundMask;

	public static Control instance;

	// A new game starts with control on and no target
	void Awake() {
		instance = this;
		enableControl = enableTargetChange = enableCharacterMove = true;
		ChangeCurrentTarget(null);
	}

	void Update() {
		// Presses on GUI controls do not reach the world.
		if (!enableControl || GUIUtility.hotControl != 0) return;
		if (!Input.GetMouseButtonDown(0)) return;
		Camera cam = GameCamera.GetCurrent();
		if (!cam) return;
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) return;
		Entity entity = GetEntity(hit.collider.transform);
		if (!entity) return;
		if (enableTargetChange) ChangeCurrentTarget(entity.gameObject);
		entity.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		// A state with no running timer and enough required items succeeds; otherwise it is only
		// updated as an action (which offers the speed-up while a timer runs).
		EntityState state = entity.state;
		if (state && state.currentState != null) {
			if (!state.timerOn && state.IsEnoughItems()) {
				state.OnSuccess(state.currentState.requiredItems);
			} else {
				state.UpdateState(true, false);
			}
		}
	}

	// Methods

	public void ChangeCurrentTarget(GameObject target) {
		currentTarget = target;
		currentTargetEntity = target ? target.GetComponent<Entity>() : null;
	}

	// The entity of the object or of its nearest parent that has one
	static Entity GetEntity(Transform hitTransform) {
		for (Transform t = hitTransform; t != null; t = t.parent) {
			Entity entity = t.GetComponent<Entity>();
			if (entity) return entity;
		}
		return null;
	}
}
