using UnityEngine;

/// <summary>
/// Sits on the purchase panel; its buy button asks the store for the full game.
/// </summary>
public class ShopController : MonoBehaviour
{
	public enum PurchaseType
	{
		fullgame
	}

	public delegate void PurchaseEventHandler (PurchaseType purchase, bool success);
	public static event PurchaseEventHandler PurchaseEvent;

	public void BuyFullGamePressed()
	{
		bool success = Store.RequestPurchase(PurchaseType.fullgame.ToString());
		if (success)
		{
			StateController.SavePurchase(PurchaseType.fullgame);
		}
		if (PurchaseEvent != null)
		{
			PurchaseEvent(PurchaseType.fullgame, success);
		}
	}
}
