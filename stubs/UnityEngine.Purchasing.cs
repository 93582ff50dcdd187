// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing). It answers unpaid: every
// purchase is declined unless a test's own call has set approvePurchases; restores find nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }
	public enum PurchaseFailureReason { UserCancelled }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension {}
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IMicrosoftExtensions : IStoreExtension { void RestoreTransactions(); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public class ProductDefinition {
		public string id;
		public ProductType type;
	}

	public class ProductMetadata {
		public string localizedPriceString;
	}

	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection {
		internal List<Product> m_Products;
		public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	public class StoreID {
		public string store, id;
	}

	public class IDs : List<StoreID> {
		public void Add(string id, string store) { Add(new StoreID { id = id, store = store }); }
	}

	public class ProductCatalogItem {
		public string id, price;
		public ProductType type;
		public ICollection<StoreID> allStoreIDs = new List<StoreID>();
	}

	/// <summary>Read from Resources/IAPProductCatalog.json beside the program.</summary>
	public class ProductCatalog {
		public List<ProductCatalogItem> allProducts = new List<ProductCatalogItem>();

		public static ProductCatalog LoadDefaultCatalog() {
			var catalog = new ProductCatalog();
			string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "IAPProductCatalog.json"));
			foreach(JsonElement p in JsonDocument.Parse(json).RootElement.GetProperty("products").EnumerateArray()) {
				catalog.allProducts.Add(new ProductCatalogItem { id = p.GetProperty("id").GetString(), price = p.GetProperty("price").GetString(), type = Enum.Parse<ProductType>(p.GetProperty("type").GetString()) });
			}
			return catalog;
		}
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal List<ProductDefinition> m_Products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		/// <summary>
		/// This stub ignores the store-specific IDs, unlike Unity IAP, which keeps them per store.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null) {
			m_Products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing {
		/// <summary>Set only by a test's own call; a new start sets it back to false.</summary>
		public static bool approvePurchases;

		/// <summary>Builds the store's products from the builder, priced from the catalog.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();
			var products = builder.m_Products.Select(d => new Product {
				definition = d, availableToPurchase = true,
				metadata = new ProductMetadata { localizedPriceString = catalog.allProducts.Where(i => i.id == d.id).Select(i => i.price).FirstOrDefault() }
			});
			var store = new Store { m_Listener = listener, products = new ProductCollection { m_Products = products.ToList() } };
			// This stub calls OnInitialized before Initialize returns. Unity IAP reports
			// initialisation later, asynchronously.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions, IMicrosoftExtensions {
			internal IStoreListener m_Listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product) {
				if(approvePurchases) m_Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
			public void RestoreTransactions() {}
		}
	}
}
