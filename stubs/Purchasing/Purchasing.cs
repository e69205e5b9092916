// Stands in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. Every purchase
// fails as declined and no product has a receipt, except one purchase that a test lets through
// with StandardPurchasingModule.ApproveNextPurchase().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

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

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	/// <summary>Store ids of one product: id, then the stores it has that id in.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class StandardPurchasingModule
	{
		internal const string Store = "GooglePlay";
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		internal static bool approveNext;
		public static StandardPurchasingModule Instance() => instance;
		/// <summary>Test only: the next purchase is paid (once).</summary>
		public static void ApproveNextPurchase() => approveNext = true;
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder() { }
		public static ConfigurationBuilder Instance(StandardPurchasingModule first) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The product type is dropped in this stub; Unity IAP's ProductDefinition keeps it as
			// type.
			products.Add(new ProductDefinition(id, storeIDs?.For(StandardPurchasingModule.Store) ?? id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		internal ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		internal ProductMetadata(string price) { localizedPriceString = price; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Every product can always be bought here, whereas in Unity IAP this depends on what the
		/// store reports.
		/// </summary>
		public bool availableToPurchase => true;
		public string receipt { get; internal set; }
		public bool hasReceipt => !string.IsNullOrEmpty(receipt);
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
	}

	public class ProductCollection
	{
		readonly Product[] all;
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		/// <summary>The store knows every product asked for; its price tiers are $0.99, $1.99, ...
		/// in the order the products were added.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, new ProductCollection(builder.products.Select((d, i) => new Product(d, new ProductMetadata("$" + i + ".99"))).ToArray()));
			// OnInitialized is called before Initialize returns and never fails, whereas Unity IAP
			// calls back later, once the store has answered.
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; }
		public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public void InitiatePurchase(Product product)
		{
			if (!StandardPurchasingModule.approveNext)
			{
				Debug.Log("[Store] purchase of " + product.definition.storeSpecificId + " declined: unpaid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			StandardPurchasingModule.approveNext = false;
			product.receipt = "{\"Store\":\"" + StandardPurchasingModule.Store + "\",\"TransactionID\":\"" + Guid.NewGuid() + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
			Debug.Log("[Store] purchase of " + product.definition.storeSpecificId + " approved");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

		/// <summary>Nothing is sent again: a paid product keeps its receipt.</summary>
		public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
	}
}
