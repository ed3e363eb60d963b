// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises with the products added; every purchase fails as unpaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Only Consumable is defined here; Unity IAP also has NonConsumable and Subscription.
	/// </summary>
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { }

	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		// what Unity's own fake store answers for every product
		public string localizedPriceString = "$0.01";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		/// <summary>
		/// Every product can be bought here; in Unity IAP this depends on the store's answer.
		/// </summary>
		public bool availableToPurchase = true;

		public Product(string id, ProductType type)
		{
			definition = new ProductDefinition { id = id, type = type };
		}
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}

	// Only a test builds one of these, to hand a completed purchase to ProcessPurchase itself.
	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public class StandardPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (products.WithID(id) == null)
				products.all.Add(new Product(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private class Extensions : IExtensionProvider { }

		private class StoreController : IStoreController
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				Debug.Log("Purchasing: purchase of " + product.definition.id + " answered unpaid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("Purchasing: initialized with " + builder.products.all.Count + " products");
			// OnInitialized is called at once, inside Initialize, with no store round trip; in
			// Unity IAP it arrives later, once the store replies.
			listener.OnInitialized(new StoreController { listener = listener, products = builder.products }, new Extensions());
		}
	}
}
