// Stand-in for Unity IAP (UnityEngine.Purchasing): the store's purchase button, Product, MiniJson. A purchase answers unpaid; only a test's own call pays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedPriceString, isoCurrencyCode; }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
    }

    /// <summary>The store's button for one product: Purchase and Restore ask the store, which answers through the two events.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public event Action<Product> onPurchaseComplete;
        public event Action<Product, PurchaseFailureReason> onPurchaseFailed;

        Product NewProduct(string receipt) => new Product
        {
            definition = new ProductDefinition { id = productId },
            metadata = new ProductMetadata { localizedPriceString = "1.99", isoCurrencyCode = "USD" },
            receipt = receipt
        };

        /// <summary>The store answers half a second later: unpaid.</summary>
        public void Purchase()
        {
            Debug.Log("[Store] purchase " + productId + ": asking the store");
            Invoke("Decline", 0.5f);
        }

        void Decline()
        {
            Debug.Log("[Store] purchase " + productId + ": failed (unpaid)");
            onPurchaseFailed?.Invoke(NewProduct(null), PurchaseFailureReason.PaymentDeclined);
        }

        public void Restore() => Debug.Log("[Store] restore: nothing to restore");

        /// <summary>For tests only: the store takes the payment and sends its receipt, whose Payload holds json and signature.</summary>
        public void PayForTest()
        {
            string json = JsonSerializer.Serialize(new Dictionary<string, object> { ["productId"] = productId, ["purchaseState"] = 0 });
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = signature });
            Debug.Log("[Store] purchase " + productId + ": paid");
            onPurchaseComplete?.Invoke(NewProduct(JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "GooglePlay", ["Payload"] = payload })));
        }
    }

    public static class MiniJson
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers double; null when it is no JSON.</summary>
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json)) return Value(document.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
