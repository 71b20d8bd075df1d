// Stand-in for the app store's billing service: a small product table; a purchase answers unpaid unless a test sets PaysPurchases.
using System.Collections.Generic;
using System.Text.Json;

namespace Services
{
    public static class StoreBilling
    {
        /// <summary>The store's answer for a product it does not sell.</summary>
        public const int ItemUnavailable = 4;

        /// <summary>
        /// Whether a purchase is paid. Only a test's own call may set it: the game, the host,
        /// settings and data never do.
        /// </summary>
        public static bool PaysPurchases;

        private static readonly Dictionary<string, (string Title, string Description, long Micros)> Products =
            new Dictionary<string, (string, string, long)>
        {
            { "co.dalvonor.fearless.prod01", ("Remove ads", "No more ads between races", 1990000) },
            { "co.dalvonor.fearless.offer01", ("Starter pack", "A new rider and 25,000 coins", 2990000) },
            { "co.dalvonor.fearless.offer02", ("All riders", "Unlocks every rider", 4990000) },
            { "co.dalvonor.fearless.offer03", ("All riders and coins", "Every rider and 150,000 coins", 9990000) },
            { "co.dalvonor.fearless.offer04", ("150,000 coins", "A chest of 150,000 coins", 4990000) },
            { "co.dalvonor.fearless.offer05", ("50,000 coins", "A bag of 50,000 coins", 1990000) },
            { "co.dalvonor.fearless.offer06", ("200,000 coins", "A vault of 200,000 coins", 5990000) }
        };

        /// <summary>The product's details as store JSON, or null when the store does not sell it.</summary>
        public static string GetProductDetails(string productId)
        {
            (string Title, string Description, long Micros) product;
            if (productId == null || !Products.TryGetValue(productId, out product))
                return null;
            return JsonSerializer.Serialize(new
            {
                productId,
                type = "inapp",
                price = "$" + (product.Micros / 1000000m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                price_amount_micros = product.Micros,
                price_currency_code = "USD",
                title = product.Title,
                description = product.Description
            });
        }

        /// <summary>
        /// The purchase as store JSON (purchaseState 0 paid, 1 not paid), or null when the store does
        /// not sell the product.
        /// </summary>
        public static string Purchase(string productId)
        {
            if (productId == null || !Products.ContainsKey(productId))
                return null;
            return JsonSerializer.Serialize(new { productId, purchaseState = PaysPurchases ? 0 : 1 });
        }
    }
}
