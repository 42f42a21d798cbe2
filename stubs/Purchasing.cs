// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing): the store initializes at once
// with the products it is given, and every purchase fails as unpaid (OnPurchaseFailed with
// PaymentDeclined). Only a test's call to StoreStandIn.PayNextPurchase() lets the next one pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { }

	// Payouts are not configured for any product here
	public class PayoutDefinition { }

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		public PayoutDefinition payout => null;

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }

		public Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Here initialization finishes at once, synchronously, and passes a null extension
			// provider; Unity initializes asynchronously and passes a provider.
			listener.OnInitialized(new StoreStandIn(listener, builder.products), null);
		}
	}

	public class StoreStandIn : IStoreController
	{
		static bool payNext;

		// For tests only: the next purchase is paid
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		readonly IStoreListener listener;
		readonly List<ProductDefinition> products;

		internal StoreStandIn(IStoreListener listener, List<ProductDefinition> products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(string productId)
		{
			Product product = new Product(products.Find(d => d.id == productId));
			if (!payNext)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}

			payNext = false;
			// The PurchaseProcessingResult the listener returns is ignored here, whereas Unity
			// keeps a Pending purchase open until it is confirmed.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
