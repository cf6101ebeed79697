using UnityEngine;

public class ControlMoveTarget : MonoBehaviour {
	public static bool isDrag = false;

	public static void Enable() {
	}
}
