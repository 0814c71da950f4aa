// Stand-in for the Plugin.InAppBilling package (not served here): a store that lists the asked
// subscriptions and answers every purchase unpaid. Only a test's own call may set a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TormeVia.Tests")]

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseError
    {
        AppStoreUnavailable, BillingUnavailable, DeveloperError, ServiceUnavailable, ItemUnavailable,
        InvalidProduct, ProductRequestFailed, UserCancelled, RestoreFailed, GeneralError,
        PaymentInvalid, PaymentNotAllowed
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public PurchaseError PurchaseError { get; }
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString()) { PurchaseError = error; }
    }
}

namespace Plugin.InAppBilling
{
    public class InAppBilling
    {
        /// <summary>What the next purchase answers; null (unpaid) unless a test sets one.</summary>
        internal InAppBillingPurchase NextPurchase { get; set; }

        /// <summary>
        /// Connecting always succeeds here; the real plugin can fail to connect.
        /// </summary>
        public Task<bool> ConnectAsync(ItemType itemType) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        /// <summary>
        /// Every asked id comes back as a product with only its id set, and itemType is ignored,
        /// unlike the plugin, which returns only products the store knows, with names and prices.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
            Task.FromResult(productIds.Select(id => new InAppBillingProduct { ProductId = id }));

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            var purchase = NextPurchase;
            NextPurchase = null;
            if (purchase != null) purchase.ProductId = productId;
            return Task.FromResult(purchase);
        }
    }

    public static class CrossInAppBilling
    {
        public static bool IsSupported => true;
        public static InAppBilling Current { get; } = new InAppBilling();
    }
}
