/*
 * Example menu that reads a product from a text field. On button press it calls FB.Canvas.Pay with
 * the "purchaseitem" action and quantity 1. The response is routed to HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Every other optional argument is passed as null, so only product, action, quantity
            // and callback are set.
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
        }
    }
}
