using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys gold cones through the billing service. Only a paid answer gives the gold cones, as many as
/// the product id names (catgems_1500 gives 1500); any other answer tells the player it failed.
/// </summary>
public class IAPManager : MonoBehaviour {
    public static IAPManager instance;

    private void Awake() {
        instance = this;
    }

    public void BuyProductID(string productId) {
        Billing.Purchase(productId, OnPurchaseResult);
    }

    private void OnPurchaseResult(string productId, bool paid) {
        if (paid) {
            PlayerData.GoldCone += System.Convert.ToInt32(productId.Substring(productId.IndexOf('_') + 1));
        }
        else {
            UIManager.instance.Notice((int)NoticeEventType.Network_Fail, string.Empty);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }
    }
}
