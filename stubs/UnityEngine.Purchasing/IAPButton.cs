// Stand-in for Unity IAP's codeless IAPButton: a click on the Button beside it buys productId.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        /// <summary>Removes first the listener that Instantiate copied from a started original.</summary>
        protected void Start()
        {
            Button button = GetComponent<Button>();
            button.onClick.RemoveListener(PurchaseProduct);
            button.onClick.AddListener(PurchaseProduct);
        }

        void PurchaseProduct()
        {
            StartCoroutine(Purchase(new Product(productId)));
        }

        /// <summary>The store answers on the next frame: completed if paid, else cancelled.</summary>
        IEnumerator Purchase(Product a_product)
        {
            yield return null;
            if (StoreStandIn.IsPaid(a_product.definition.id))
            {
                onPurchaseComplete.Invoke(a_product);
            }
            else
            {
                onPurchaseFailed.Invoke(a_product, PurchaseFailureReason.UserCancelled);
            }
        }
    }
}
