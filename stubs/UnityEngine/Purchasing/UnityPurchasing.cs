// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid; purchases fail, restoring finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		ProductUnavailable
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
				? AppleAppStore.Name : GooglePlay.Name;
			List<Product> products = new List<Product>();
			foreach (ConfigurationBuilder.Registered registered in builder.products)
			{
				string storeId = registered.storeIDs.ForStore(store, registered.id);
				products.Add(new Product(new ProductDefinition(registered.id, storeId)));
			}
			if (products.Count == 0)
			{
				Console.WriteLine("[store] " + store + ": no products available");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Console.WriteLine("[store] " + store + " connected with " + products.Count + " products");
			// The listener is called before Initialize returns, while Unity IAP reports the result
			// later and asynchronously; likewise InitiatePurchase here runs the listener's
			// callbacks inside the call.
			listener.OnInitialized(new StoreController(store, listener, new ProductCollection(products)), new ExtensionProvider());
		}

		private class StoreController : IStoreController
		{
			private readonly string store;
			private readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			public StoreController(string store, IStoreListener listener, ProductCollection products)
			{
				this.store = store;
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null)
				{
					Console.WriteLine("[store] purchase of no product ignored");
					return;
				}
				if (!products.Contains(product))
				{
					Console.WriteLine("[store] " + product.definition.storeSpecificId + " is not in the catalogue");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!StoreStandIn.TakePayment())
				{
					Console.WriteLine("[store] " + store + ": purchase of " + product.definition.storeSpecificId + " declined, no payment");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				Console.WriteLine("[store] " + store + ": purchase of " + product.definition.storeSpecificId + " paid");
				PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
				// A pending purchase is only logged here; Unity IAP keeps it and hands it to
				// ProcessPurchase again on a later start until the game confirms it.
				if (result == PurchaseProcessingResult.Pending)
				{
					Console.WriteLine("[store] " + product.definition.storeSpecificId + " left pending by the game");
				}
			}
		}

		private class ExtensionProvider : IExtensionProvider
		{
			private readonly AppleExtensions apple = new AppleExtensions();

			public T GetExtension<T>() where T : IStoreExtension
			{
				if (apple is T extension)
				{
					return extension;
				}
				throw new ArgumentException("No binding for type " + typeof(T));
			}
		}

		private class AppleExtensions : IAppleExtensions
		{
			// The account has bought nothing, so the restore succeeds with nothing to hand back.
			public void RestoreTransactions(Action<bool> callback)
			{
				Console.WriteLine("[store] restore: no purchases to restore");
				if (callback != null)
				{
					callback(true);
				}
			}
		}
	}
}
