// Stand-in for Unity IAP (UnityEngine.Purchasing). Its store, Stores.Store, lists the products the
// game adds, each with one plain price; no one pays here, so a purchase is declined and a restore
// gives nothing back. Only a test's own call can make it pay (Store.Pays) or stay silent (Store.Silent).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>
    /// The store answers with every product the builder added and never calls OnInitializeFailed,
    /// unlike Unity IAP, where initialization can fail.
    /// </summary>
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = storeSpecificId = id;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string price)
        {
            localizedPriceString = price;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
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
        void InitiatePurchase(string productId);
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

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored and storeSpecificId always equals id, whereas a Unity
            // IAP ProductDefinition keeps the type and can have a separate store id.
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers on the next frame with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Stores.Store store = new Stores.Store(listener, builder.m_Products);
            // The module passed to ConfigurationBuilder.Instance is ignored, and initialization
            // always succeeds on the next frame.
            Host.Later(() => listener.OnInitialized(store, store));
        }
    }
}

namespace Stores
{
    public class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>The one price each product has here.</summary>
        public const string Price = "$0.99";

        /// <summary>Set only by a test's own call: purchases are paid.</summary>
        public static bool Pays;

        /// <summary>Set only by a test's own call: the store never answers.</summary>
        public static bool Silent;

        private readonly IStoreListener m_Listener;

        internal Store(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_Listener = listener;
            // Every product gets the same fixed price string, while Unity IAP fills the metadata
            // from the store.
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d, new ProductMetadata(Price))).ToArray());
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = Array.Find(products.all, p => p.definition.id == productId);
            if (Silent)
            {
                return;
            }
            Host.Later(() =>
            {
                if (Pays)
                {
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (!Silent)
            {
                Host.Later(() => callback(false));
            }
        }
    }
}
