using UnityEngine;

/// <summary>
/// Payments component: counts each coin purchase in the player's payments. CoinsBuyEvent is raised
/// without a null check; the handler is subscribed once even when the scene is built again.
/// </summary>
public class GuiPayments : MonoBehaviour {
	
	void Start () {
		PlayerItems.CoinsBuyEvent -= OnCoinsBuy;
		PlayerItems.CoinsBuyEvent += OnCoinsBuy;
	}
	
	void Update () {
	}
	
	static void OnCoinsBuy() {
		Player.instance.payments++;
	}
}
