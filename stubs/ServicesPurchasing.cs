// Stand-in for UnityEngine.Purchasing (in-app billing). The store answers every purchase as unpaid
// (OnPurchaseFailed); only a test's own call to FakeStore.ApproveNext() lets the next one go through.
using System;
using System.Collections.Generic;
using Services;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}
	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public string localizedTitle;
		public string localizedDescription;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection
	{
		readonly List<Product> _all = new List<Product>();
		internal void Add(Product p) { _all.Add(p); }
		public Product WithID(string id) { return _all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new FakeStore(listener);
			foreach (var d in builder.definitions)
				store.products.Add(new Product {
					definition = d,
					availableToPurchase = true,
					// The stand-in store has no console: its catalog names each product by its id.
					metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = "Store item " + d.id, localizedPriceString = "$0.99" },
				});
			// Initialization always succeeds, one frame later, and every product is marked as
			// available to purchase.
			ServiceRunner.Later(() => listener.OnInitialized(store, store));
		}
	}

	// The billing stand-in: store controller, extension provider and Apple extensions in one.
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		/// <summary>
		/// Static, so one ApproveNext call covers the next purchase made through any store
		/// instance.
		/// </summary>
		static bool _approveNext;
		readonly IStoreListener _listener;
		readonly ProductCollection _products = new ProductCollection();

		internal FakeStore(IStoreListener listener) { _listener = listener; }

		// Test hook: the next purchase is paid and delivered through ProcessPurchase.
		public static void ApproveNext() { _approveNext = true; }

		public ProductCollection products { get { return _products; } }

		public void InitiatePurchase(Product product)
		{
			bool paid = _approveNext;
			_approveNext = false;
			ServiceRunner.Later(() => {
				if (paid) {
					Debug.Log("Store: purchase " + product.definition.id + " paid");
					_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				} else {
					Debug.Log("Store: purchase " + product.definition.id + " failed (unpaid)");
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			});
		}

		/// <summary>
		/// Answers every extension request with this same store object, which implements only the
		/// Apple extension.
		/// </summary>
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		// The stand-in store offers no restore: it answers that nothing was restored.
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Store: restore failed");
			ServiceRunner.Later(() => callback(false));
		}
	}
}
