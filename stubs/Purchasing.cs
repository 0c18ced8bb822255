// Stands in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase unpaid unless a test approved the next one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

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
	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable
	{
		public void Add(string id, string store) { }
		IEnumerator IEnumerable.GetEnumerator() { yield break; }
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true, hasReceipt;
	}

	public class ProductCollection
	{
		internal List<Product> mAll = new List<Product>();
		public Product WithID(string id) { return mAll.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public class ConfigurationBuilder
	{
		internal ProductCollection mProducts = new ProductCollection();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Store IDs are ignored, and the store-specific id is always the product id; Unity IAP
			// takes it from the IDs given for the current store.
			mProducts.mAll.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool sApproved;
		static UnityPurchasing() { EngineHost.Resetting += () => sApproved = false; }
		public static void ApproveNextPurchase() { sApproved = true; }
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("UnityPurchasing.Initialize");
			Store s = new Store { mListener = listener, products = builder.mProducts };
			EngineHost.Later(() => listener.OnInitialized(s, s));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener mListener;
			public ProductCollection products { get; internal set; }
			public T GetExtension<T>() { return (T)(object)this; }
			public void InitiatePurchase(Product p)
			{
				Debug.Log("InitiatePurchase " + p.definition.id);
				if (sApproved) { sApproved = false; EngineHost.Later(() => mListener.ProcessPurchase(new PurchaseEventArgs(p))); }
				else EngineHost.Later(() => mListener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined));
			}
			/// <summary>
			/// Restore always reports false on a later frame, whatever was bought.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback) { EngineHost.Later(() => callback(false)); }
		}
	}
}
