// Stand-in host control (namespace StandIn) for Unity IAP: prices shown and what was asked.
using System.Collections.Generic;

namespace StandIn
{
    public static partial class Store
    {
        private static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        private static readonly List<string> attempts = new List<string>();

        static Store()
        {
            Engine.OnReset += () =>
            {
                prices.Clear();
                attempts.Clear();
            };
        }

        // Set before the game initialises the store.
        public static void SetPrice(string productId, string localizedPrice)
        {
            prices[productId] = localizedPrice;
        }

        public static IReadOnlyList<string> Attempts
        {
            get { return attempts; }
        }

        internal static string PriceOf(string productId)
        {
            string price;
            return prices.TryGetValue(productId, out price) ? price : "";
        }

        internal static void Attempted(string productId)
        {
            attempts.Add(productId);
        }
    }
}
