using UnityEngine;
using UnityEngine.Purchasing;
using PlayerData = DataController.PlayerData;

/// <summary>
/// The four coin packs sold through the app store, with the store's prices.
/// </summary>
public class MyIAPurchaser : MonoBehaviour, IStoreListener
{
	public static string productID_0 = "coins_pack_0";
	public static string productID_1 = "coins_pack_1";
	public static string productID_2 = "coins_pack_2";
	public static string productID_3 = "coins_pack_3";

	/// <summary>
	/// Coins of each pack, in product order.
	/// </summary>
	[SerializeField]
	private int[] coins;
	[SerializeField]
	private TopBarController topBar;

	/// <summary>
	/// One price text per pack, as the store gives them.
	/// </summary>
	public string[] prices = new string[4];

	private IStoreController controller;

	private void Start()
	{
		UnityPurchasing.Initialize(this, productID_0, productID_1, productID_2, productID_3);
	}

	public void OnInitialized(IStoreController controller)
	{
		this.controller = controller;
		for (int i = 0; i < prices.Length; i++)
		{
			prices[i] = controller.products[i].localizedPriceString;
		}
	}

	public void BuyProduct(string productId)
	{
		controller.InitiatePurchase(productId);
	}

	public void RestorePurchases()
	{
		controller.RestoreTransactions(result => Debug.Log("Restore purchases: " + result));
	}

	public void ProcessPurchase(Product product)
	{
		int oldMoney = PlayerData.Money;
		PlayerData.AddMoney(coins[System.Array.FindIndex(controller.products, p => p.id == product.id)]);
		topBar.AnimateMoney(oldMoney);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase of " + product.id + " failed: " + reason);
	}
}
