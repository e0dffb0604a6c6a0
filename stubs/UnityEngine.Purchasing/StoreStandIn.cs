// Stand-in for the app store behind Unity IAP: unpaid unless a test marks a product paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        static readonly List<string> _paid = new List<string>();

        /// <summary>Tests only: the product's purchase completes and it counts as owned.</summary>
        public static void MarkPaid(string a_productId)
        {
            if (!_paid.Contains(a_productId))
            {
                _paid.Add(a_productId);
            }
        }

        internal static IEnumerable<string> owned => _paid;

        internal static bool IsPaid(string a_productId) => _paid.Contains(a_productId);

        /// <summary>Called by EngineLoop.Reset: nothing paid.</summary>
        internal static void Reset() => _paid.Clear();
    }
}
