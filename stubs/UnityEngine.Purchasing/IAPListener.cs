// Stand-in for Unity IAP's codeless IAPListener: reports the products already owned at Start.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Invokes onPurchaseComplete at Start for each product marked paid, and does nothing after
    /// that; onPurchaseFailed is never invoked here.
    /// </summary>
    public class IAPListener : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        protected void Start()
        {
            foreach (string id in StoreStandIn.owned)
            {
                onPurchaseComplete.Invoke(new Product(id));
            }
        }
    }
}
