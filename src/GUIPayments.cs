using UnityEngine;

/// <summary>
/// Payments component with empty Start and Update.
/// </summary>
public class GuiPayments : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
