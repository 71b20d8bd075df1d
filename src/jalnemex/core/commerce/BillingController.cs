/*
 * Turns the store billing service's JSON answers into typed results. Each request calls
 * StoreBilling synchronously. A null answer becomes the ItemUnavailable error code. Any other
 * answer is parsed with JsonUtility into ProductDetails or TransactionDetails and passed to the
 * matching event.
 */
using System;
using Services;
using UnityEngine;

namespace jalnemex.core.commerce
{
    /// <summary>
    /// The game's billing over the store's billing service. Every answer comes back through
    /// Callbacks, during the call that asked for it.
    /// </summary>
    public class BillingController
    {
        public class BillingCallbacks
        {
            public event Action<string, ITransactionDetails> OnProductPurchased;
            public event Action<int> OnBillingError;
            public event Action<string, IProductDetails> OnProductDetailsFetched;

            internal void ProductPurchased(string productId, ITransactionDetails details)
            {
                // Raising an event that has no handlers would throw a NullReferenceException, so
                // each raiser checks for subscribers first.
                if (OnProductPurchased != null)
                    OnProductPurchased(productId, details);
            }

            internal void BillingError(int code)
            {
                if (OnBillingError != null)
                    OnBillingError(code);
            }

            internal void ProductDetailsFetched(string productId, IProductDetails details)
            {
                if (OnProductDetailsFetched != null)
                    OnProductDetailsFetched(productId, details);
            }
        }

        /// <summary>
        /// Readonly, so handlers attached here stay attached for as long as the controller exists.
        /// </summary>
        public readonly BillingCallbacks Callbacks = new BillingCallbacks();

        public void GetProductDetails(string productId)
        {
            string json = StoreBilling.GetProductDetails(productId);
            // StoreBilling gives null for a null or unknown product ID, so both cases end up as
            // the same error code.
            if (json == null)
            {
                Callbacks.BillingError(StoreBilling.ItemUnavailable);
                return;
            }
            Callbacks.ProductDetailsFetched(productId, JsonUtility.FromJson<ProductDetails>(json));
        }

        public void PurchaseConsumable(string productId)
        {
            string json = StoreBilling.Purchase(productId);
            if (json == null)
            {
                Callbacks.BillingError(StoreBilling.ItemUnavailable);
                return;
            }
            // A purchase that comes back unpaid is still reported through OnProductPurchased.
            // Handlers must check IsTrasactionValid, which is true only when purchaseState parsed
            // as 0. A missing key leaves the field at its default of -1, which counts as unpaid.
            Callbacks.ProductPurchased(productId, JsonUtility.FromJson<TransactionDetails>(json));
        }
    }
}
