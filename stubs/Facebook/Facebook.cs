// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.Canvas.Pay is a billing service that can't be
// had here, so it always answers unpaid (cancelled). MenuBase stands in for the SDK example's base class of
// src/Facebook/Unity/Example/Pay.cs, drawing with GUILayout.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IPayResult : IResult {
    }

    internal class PayResult : IPayResult {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB {
        public static class Canvas {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null) {
                // Every argument but product is ignored, and the callback runs before Pay returns.
                // The SDK's Pay opens a payment dialog and answers only after the player closes
                // it.
                PayResult result = new PayResult { Cancelled = true, RawResult = "{\"error_code\":1383010,\"error_message\":\"User canceled the order.\",\"product\":\"" + product + "\"}" };
                if (callback != null) {
                    callback(result);
                }
            }
        }
    }
}

namespace Facebook.Unity.Example {
    internal abstract class MenuBase : MonoBehaviour {
        protected string LastResponse = string.Empty;

        protected abstract void GetGui();

        private void OnGUI() {
            GetGui();
            if (LastResponse.Length > 0) {
                GUILayout.Label(LastResponse);
            }
        }

        protected void LabelAndTextField(string label, ref string text) {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label) {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result) {
            if (result == null) {
                LastResponse = "Null Response";
            }
            else if (!string.IsNullOrEmpty(result.Error)) {
                LastResponse = "Error Response:\n" + result.RawResult;
            }
            else if (result.Cancelled) {
                LastResponse = "Cancelled Response:\n" + result.RawResult;
            }
            else {
                LastResponse = "Success Response:\n" + result.RawResult;
            }
            Debug.Log(LastResponse);
        }
    }
}
