// Stand-in for the Unity IAP billing plug-in (UnityEngine.Purchasing), the store itself: written for this project, not the plug-in's code.
// No money can change hands here, so every purchase is declined unless a test sets paysForTests.
using System;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason reason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		// Only a test sets this: then purchases go through as paid.
		public static bool paysForTests = false;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new ProductCollection(builder.products);
			Debug.Log("[billing] initialized with " + builder.products.Count + " products");
			listener.OnInitialized(new Store(listener, products), new Extensions());
		}

		class Store : IStoreController
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; private set; }
			public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				string id = product.definition.id;
				if (!paysForTests) {
					Debug.Log("[billing] purchase " + id + ": failed, payment declined (unpaid)");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				} else {
					Debug.Log("[billing] purchase " + id + ": paid (test)");
					PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
					Debug.Log("[billing] purchase " + id + ": processed, " + result);
				}
			}
		}

		class Extensions : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T>() { return this is T ? (T)(object)this : default(T); }
			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("[billing] restore transactions: nothing to restore");
				if (callback != null) callback(false);
			}
		}
	}
}
