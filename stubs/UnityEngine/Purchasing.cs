// Stand-in for the in-app billing service (UnityEngine.Purchasing), which can't be had here: every purchase
// answers unpaid; only a test's own call may make it answer paid.
using System;

namespace UnityEngine.Purchasing {
    public static class Billing {
        /// <summary>Set only by a test's own call: the next purchases answer paid.</summary>
        internal static bool answerPaidForTests;

        public static void Purchase(string productId, Action<string, bool> onResult) {
            bool paid = answerPaidForTests;
            Debug.Log("[billing] " + productId + ": " + (paid ? "paid" : "not paid"));
            onResult(productId, paid);
        }
    }
}
