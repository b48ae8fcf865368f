// Stand-ins for the analytics and attribution services (Facebook, GameAnalytics, Fabric, Tenjin): each call prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        internal static void Reset() => IsInitialized = false;

        /// <summary>
        /// Completes inside the call and runs onInitComplete at once; the Facebook SDK initializes
        /// asynchronously.
        /// </summary>
        public static void Init(Action onInitComplete)
        {
            Debug.Log("[Facebook] init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("[Facebook] activate app");
        /// <summary>
        /// Only logs the name and value; parameters are ignored here.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log($"[Facebook] event {logEvent} {valueToSum}");
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) =>
            Debug.Log($"[Facebook] purchase {logPurchase} {currency}");
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("[GameAnalytics] initialize");
        public static void EndSession() => Debug.Log("[GameAnalytics] end session");
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score) =>
            Debug.Log($"[GameAnalytics] progression {progressionStatus} {progression01}:{progression02} {score}");
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log($"[GameAnalytics] design {eventName} {eventValue}");
    }
}

namespace Fabric.Runtime
{
    public static class Fabric
    {
        public static void Initialize() => Debug.Log("[Fabric] initialize");
    }
}

public static class Tenjin
{
    static readonly Dictionary<string, BaseTenjin> instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        apiKey ??= "";
        if (!instances.TryGetValue(apiKey, out BaseTenjin instance)) instances[apiKey] = instance = new BaseTenjin();
        return instance;
    }
}

public class BaseTenjin
{
    public void OptIn() => Debug.Log("[Tenjin] opt in");
    public void OptOut() => Debug.Log("[Tenjin] opt out");
    public void Connect() => Debug.Log("[Tenjin] connect");
    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature) =>
        Debug.Log($"[Tenjin] transaction {productId} {currencyCode} {quantity} {unitPrice} {transactionId} {receipt} {signature}");
}
