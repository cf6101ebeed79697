using UnityEngine;

/// <summary>
/// Moves the current target over the ground under the pointer while the button is held (placing a
/// new entity), until the target is cleared
/// </summary>
public class ControlMoveTarget : MonoBehaviour {

	public static bool isDrag = false;

	private static bool moveTarget = false;

	void Awake() {
		moveTarget = isDrag = false;
	}

	public static void Enable() {
		moveTarget = true;
	}

	void Update() {
		if (!moveTarget) return;
		if (!Control.currentTarget) {
			moveTarget = false;
			isDrag = false;
			return;
		}
		isDrag = Input.GetMouseButton(0);
		if (!isDrag) return;
		Camera cam = GameCamera.GetCurrent();
		if (!cam) return;
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane, (int)Control.instance.groundMask)) {
			Control.currentTarget.transform.position = hit.point;
		}
	}
}
