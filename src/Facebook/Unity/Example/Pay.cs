/*
 * Draws an immediate-mode GUI menu with a product text field and a button that sends the entered
 * product to FB.Canvas.Pay, passing the result to HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example {
    internal class Pay : MenuBase {
        private string payProduct = string.Empty;

        protected override void GetGui() {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay")) {
                this.CallFBPay();
            }
            GUILayout.Space(10);
        }

        private void CallFBPay() {
            // The action is purchaseitem with quantity 1, and every optional argument is null.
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
