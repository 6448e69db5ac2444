using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store front for real-money products. C_PRODUCTS are the bone packs (bought by Item.productIndex),
/// NC_PRODUCTS the one-time products (0 "starter_pack", 1 "skill_cell"). A finished purchase is
/// announced through OnPurchaseConsumable or OnPurchaseNonConsumable by the product's type.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener {

	public static PurchaseManager instance;

	public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
	public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

	[Header("Products")]
	public string[] C_PRODUCTS = new string[0];
	public string[] NC_PRODUCTS = new string[0];

	IStoreController storeController;
	IExtensionProvider storeExtensions;

	void Awake () {
		instance = this;
	}

	void Start () {
		if (!Ready ()) {
			InitializePurchasing ();
		}
	}

	void InitializePurchasing () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		foreach (string id in C_PRODUCTS) {
			builder.AddProduct (id, ProductType.Consumable);
		}
		foreach (string id in NC_PRODUCTS) {
			builder.AddProduct (id, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// True once the store has answered the initialization.
	/// </summary>
	public bool Ready () {
		return storeController != null && storeExtensions != null;
	}

	/// <summary>
	/// A product counts as bought while the store keeps a receipt for it. False before the store
	/// is ready and for ids it does not know.
	/// </summary>
	public static bool CheckBuyState (string id) {
		if (instance == null || !instance.Ready ()) {
			return false;
		}
		Product product = instance.storeController.products.WithID (id);
		return product != null && product.hasReceipt;
	}

	public string GetProductPrice (string id) {
		if (!Ready ()) {
			return "";
		}
		Product product = storeController.products.WithID (id);
		return product != null ? product.metadata.localizedPriceString : "";
	}

	public void BuyConsumable (int index) {
		BuyProduct (C_PRODUCTS, index);
	}

	public void BuyNonConsumable (int index) {
		BuyProduct (NC_PRODUCTS, index);
	}

	void BuyProduct (string[] ids, int index) {
		if (!Ready ()) {
			Debug.Log ("PurchaseManager: the store is not ready");
			return;
		}
		storeController.InitiatePurchase (storeController.products.WithID (ids [index]));
	}

	/// <summary>
	/// Apple stores restore through their extension; Google Play hands the receipts back when the
	/// store initializes, so CheckBuyState already sees them there.
	/// </summary>
	public void RestorePurchases () {
		if (!Ready ()) {
			Debug.Log ("PurchaseManager: the store is not ready");
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			storeExtensions.GetExtension<IAppleExtensions> ().RestoreTransactions (result => {
				Debug.Log ("PurchaseManager: restore finished: " + result);
			});
		} else {
			Debug.Log ("PurchaseManager: purchases come back with the store's receipts on " + Application.platform);
		}
	}

	#region IStoreListener

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		storeController = controller;
		storeExtensions = extensions;
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log ("PurchaseManager: the store failed to initialize: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		if (args.purchasedProduct.definition.type == ProductType.Consumable) {
			if (OnPurchaseConsumable != null) {
				OnPurchaseConsumable (args);
			}
		} else if (OnPurchaseNonConsumable != null) {
			OnPurchaseNonConsumable (args);
		}
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Only logged: the loader popup that is open tells the player after its own timeout.
	/// </summary>
	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		string id = product != null ? product.definition.id : "(none)";
		Debug.Log ("PurchaseManager: purchase of " + id + " failed: " + failureReason);
	}

	#endregion
}
