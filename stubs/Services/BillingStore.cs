// Stand-in for the app store's billing service (in-app products, their prices and purchases).
using System;
using System.Collections.Generic;

namespace Services
{
    /// <summary>
    /// Answers each product id it sells with a price from its own list. Every purchase answers
    /// unpaid, unless a test has called PayNextPurchase; the player never does.
    /// </summary>
    public static class BillingStore
    {
        static readonly Dictionary<string, string> priceList = new Dictionary<string, string>()
        {
            { "com.example.dinosim.cash10000", "$0.99" },
            { "com.example.dinosim.cash25000", "$1.99" },
            { "com.example.dinosim.cash50000", "$3.99" },
            { "com.example.dinosim.cash75000", "$5.99" },
            { "com.example.dinosim.cash100000", "$7.99" },
            { "com.example.dinosim.cash250000", "$19.99" },
            { "com.example.dinosim.noads", "$2.99" },
            { "com.example.dinosim.unlockalllevels", "$3.99" },
            { "com.example.dinosim.unlockalldinos", "$4.99" },
            { "com.example.dinosim.unlockall", "$6.99" },
            { "com.example.dinosim.unlockall_discount", "$3.49" },
            { "com.example.dinosim.dino2", "$1.99" },
            { "com.example.dinosim.dino6", "$2.99" },
        };

        static bool payNextPurchase;

        static BillingStore()
        {
            UnityEngine.EngineHost.Resetting += Reset;
        }

        static void Reset()
        {
            payNextPurchase = false;
        }

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNextPurchase = true;
        }

        /// <summary>
        /// Answers at once with the price of every requested id the store sells.
        /// </summary>
        public static void FetchProducts(IEnumerable<string> productIds, Action<Dictionary<string, string>> onFetched)
        {
            Dictionary<string, string> prices = new Dictionary<string, string>();
            foreach (string id in productIds)
            {
                string price;
                if (id != null && priceList.TryGetValue(id, out price))
                {
                    prices[id] = price;
                }
            }
            Console.WriteLine("Billing: " + prices.Count + " products available");
            if (onFetched != null)
            {
                onFetched(prices);
            }
        }

        /// <summary>
        /// Shows the purchase sheet and answers at once: onSuccess(id), or onFailure(id, reason).
        /// </summary>
        public static void Purchase(string productId, Action<string> onSuccess, Action<string, string> onFailure)
        {
            string price;
            if (productId == null || !priceList.TryGetValue(productId, out price))
            {
                Console.WriteLine("Billing: unknown product " + productId);
                if (onFailure != null)
                {
                    onFailure(productId, "product unavailable");
                }
                return;
            }
            Console.WriteLine("Billing: purchase " + productId + " for " + price);
            if (payNextPurchase)
            {
                payNextPurchase = false;
                Console.WriteLine("Billing: paid");
                if (onSuccess != null)
                {
                    onSuccess(productId);
                }
            }
            else
            {
                Console.WriteLine("Billing: unpaid");
                if (onFailure != null)
                {
                    onFailure(productId, "unpaid");
                }
            }
        }
    }
}
