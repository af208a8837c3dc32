/*
 * Wraps Unity IAP for the store item and reports results to BuyDataManager and to the game's
 * indicator, dialogs and sounds. InitializePurchasing registers the product and starts
 * initialization. The store controller and extension provider are static, so every instance shares
 * them once set. A buy or restore stores a completion action, shows the busy indicator and hands
 * off to the store. ProcessPurchase, OnPurchaseFailed and the restore callback then route into
 * EndWork, which hides the indicator and runs the action once.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener {
	protected MainController _main;
	protected BuyDataManager _owner;
	protected Action _complete;

	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// Unknown types give an empty string here and in GetProductID.
	/// </summary>
	protected string GetID(StoreType type){
		string id = string.Empty;
		switch (type) {
		case StoreType.BIG_COIN:
			id = "bigcoin";
			break;
		}
		return id;
	}

	protected string GetProductID(StoreType type){
		string id = string.Empty;
		switch (type) {
		case StoreType.BIG_COIN:
			id = "jp.obrerio.timelocker.bigcoin";
			break;
		}
		return id;
	}

	/// <summary>
	/// Returns null until both store objects have arrived through OnInitialized.
	/// </summary>
	public Product GetProduct (StoreType type) {
		if (!IsInitialized())
		{
			return null;
		}
		return m_StoreController.products.WithID(GetProductID (type));
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void InitializePurchasing(BuyDataManager owner) 
	{
		_owner = owner;
		_main = MainController.Instance;
		// When the store is already set up, only the owner and main references are refreshed.
		if(IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(GetProductID(StoreType.BIG_COIN), ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public void BuyProductID(StoreType type, Action complete)
	{
		_complete = complete;
		if(!IsInitialized())
		{
			EndWork (false);
			return;
		}
		_main.Indicator.Show ();
		Product product = GetProduct (type);
		if (product != null && product.availableToPurchase) {
			m_StoreController.InitiatePurchase (product);
		}
	}

	//プロダクトIDによる判定
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// The ordinal comparison matches the product id exactly. Any other id is still returned as
		// Complete, so the store finishes that transaction with nothing granted here.
		if(string.Equals(args.purchasedProduct.definition.id, GetProductID (StoreType.BIG_COIN), StringComparison.Ordinal))
		{
			// Bought also saves the game, so the purchase is stored before the store machine
			// closes and the success dialog appears.
			_owner.Bought (StoreType.BIG_COIN);
			_main.PlayerMaker.ForceCloseStore (StoreType.BIG_COIN);
			EndWork (true);
			_main.Dialog.StartRun ("SUCCESFUL", null, true);
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		EndWork (false);
		_main.Dialog.StartRun ("FAILED", null, true);
	}

	//リストア
	public void RestorePurchases(Action complete)
	{
		_complete = complete;
		if (!IsInitialized ()) {
			EndWork (false);
			return;
		}

		_main.Indicator.Show ();

		// Restoring runs only on iOS and macOS players; every other platform goes straight to the
		// failure dialog.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				if(result == false)
				{
					EndWork(false);
					_main.Dialog.StartRun ("FAILED", null, true);
					//回復失敗
					return;
				}else{
					// A successful restore ends without the success sound. The restored item
					// itself arrives through ProcessPurchase.
					EndWork(false);
				}
			});
		}else{
			//回復不能
			EndWork(false);
			_main.Dialog.StartRun ("FAILED", null, true);
		}
	}

	protected void EndWork(bool succes){
		_main.Indicator.Hide ();
		if (_complete != null) {
			_complete ();
			// Cleared after the call so a later EndWork cannot run the same action twice.
			_complete = null;
		}
		if (succes) {
			_main.SoundMaker.PlaySE (_main.SoundMaker.seContinue, 0.6f, 1.2f, false, 1f, false);
		}
	}
}
