/*
 * Handles store purchase callbacks. For the remove-ads product it marks the user premium and hides
 * the no-ads button. It saves the purchase flag, removes the banner and reports the transaction
 * with its receipt and signature. Awake hides the button at start if the flag was saved earlier.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;

public class PurchaseHandler : MonoBehaviour
{
    public GameObject btnNoAds;
    public GameObject btnRestore;
    [SerializeField]
    private GameObject iapLoading;

    void Awake()
    {
        
        if (PlayerPrefs.GetInt("NoAdsPurchased", 0) == 1)
        {
            btnNoAds.SetActive(false);
        }
    }

    public void OnPurchaseComplete(Product product)
    {
        if (product.definition.id == "com.belvotec.twistyarrow.removegameads")
        {
            // Logs revenue only while the flag is still 0, so a purchase delivered again is not
            // counted twice.
            if (PlayerPrefs.GetInt("NoAdsPurchased") == 0)
            {
                FB.LogPurchase(1.99f, "USD");
            }
            AdController.Instance.isPremiumUser = true;
            // Hidden after 2 seconds by DisableNoAdsButton, which checks the flag again.
            Invoke("DisableNoAdsButton", 2f);
        }
        // Runs for every completed product.
        PlayerPrefs.SetInt("NoAdsPurchased", 1);
        if (AdController.Instance != null)
        {
            AdController.Instance.RemoveBannerAd();
        }
        var localized_Price = product.metadata.localizedPriceString;
        var currenySymbol = product.metadata.isoCurrencyCode;
        // The receipt is JSON whose "Payload" holds the platform data; a receipt that does not
        // decode ends the method here.
        var dict = (Dictionary<string, object>)MiniJson.JsonDecode(product.receipt);

        if (dict == null)
        {

            return;
        }

        string payload = (string)dict["Payload"];

        string productId = product.definition.id;
        double unitPrice = 0;
        // A price string with a currency symbol, such as "$1.99", fails to parse and leaves
        // unitPrice at 0.
        double.TryParse(localized_Price, out unitPrice);

        // The payload is itself JSON with "json" and "signature" fields, in the Google Play
        // format.
        var googleDict = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
        string receipt = (string)googleDict["json"];
        string signature = (string)googleDict["signature"];
        // reports the purchase to Tenjin
        CompletedAndroidPurchase(productId, currenySymbol, 1, unitPrice, receipt, signature);
        iapLoading.SetActive(false);
    }
    private static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
    {
        // The Android form sends a signature and no transaction id; the iOS form does the reverse.
        BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
        instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
    }
    private static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
    {
        BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
        instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {

        iapLoading.SetActive(false);
    }
    void DisableNoAdsButton()
    {
        if (PlayerPrefs.GetInt("NoAdsPurchased", 0) == 1)
        {
            btnNoAds.SetActive(false);
        }
    }
}
