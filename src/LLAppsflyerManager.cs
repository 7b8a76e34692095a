using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LL AppsFlyer manager, which forwards calls to the native plugin.
/// </summary>
public sealed class LLAppsflyerManager
{
    /// <summary>
    /// These strings must match the method names on the native plugin class.
    /// </summary>
    private const string METHOD_INIT = "LLInit";
    private const string METHOD_LOG_RICH_EVENT = "LLLogRichEvent";
    private const string METHOD_LOG_PURCHASE = "LLLogPurchase";
    private const string METHOD_GET_USER_ID = "LLGetUserID";

    public static string LLAppsFlyerGetAppsFlyerUID()
    {
        string userID = string.Empty;
        userID = LLAndroidJavaSingletone<LLAppsflyerManager>.CallStatic<string>(METHOD_GET_USER_ID);
        return userID;
    }

    /// <summary>
    /// Initialize with appsFlyer configurations.
    /// </summary>
    public static void Initialize()
    {
        // The dev key and debug flag are read from LLAppsflyerSettings at each call.
        LLAndroidJavaSingletone<LLAppsflyerManager>.CallStatic(METHOD_INIT,
                                                               LLAppsflyerSettings.DevKey(),
                                                               LLAppsflyerSettings.EnableDebug()
                                                              );
    }


    /// <summary>
    /// Log event with a single value parameter.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="value">Event value.</param>
    public static void LogEvent(string eventName, string value = null)
    {
        // A null value is sent as an empty string, so the event always carries exactly one
        // parameter.
        if (value == null)
        {
            value = string.Empty;
        }

        // LogEvent("level_up", "3") sends count 1, keys ["af_param_1"] and values ["3"].
        Dictionary<string, string> param = new Dictionary<string, string>{ { "af_param_1", value } };

        LogRichEvent(eventName, param);
    }

    /// <summary>
    /// Log event with parameters.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="parameters">Event parameters.</param>
    public static void LogRichEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        // With no parameters the native side gets count 0 and null arrays, not empty arrays.
        int countParams = 0;
        string[] keys = null;
        string[] values = null;

        if (parameters != null)
        {
            countParams = parameters.Count;

            keys = new string[countParams];
            // A Dictionary lists Keys and Values in matching order, so keys[i] pairs with
            // values[i].
            parameters.Keys.CopyTo(keys, 0);

            values = new string[countParams];
            parameters.Values.CopyTo(values, 0);
        }

        // Argument order must match the native method: name, count, keys, then values.
        LLAndroidJavaSingletone<LLAppsflyerManager>.CallStatic(METHOD_LOG_RICH_EVENT, eventName, countParams, keys, values);
    }

    /// <summary>
    /// Log purchase event. Does nothing here.
    /// </summary>
    /// <param name="productName">Product name</param>
    /// <param name="currencyCode">Currency code</param>
    /// <param name="price">Price</param>
    /// <param name="transactionId">Transaction ID</param>
    public static void LogPurchase(string productName, string currencyCode, string price, string transactionId)
    {
    }

    /// <summary>
    /// Log purchase event for Application store.
    /// </summary>
    /// <param name="publicKey">Public Key</param>
    /// <param name="signature">Purchase signature</param>
    /// <param name="purchaseDataJSON">Purchase data JSON</param>
    /// <param name="currencyCode">Currency Code</param>
    /// <param name="price">Currency</param>
    public static void LogPurchaseAndroid(string publicKey, string signature, string purchaseDataJSON, string currencyCode, string price)
    {
        // Price and currency are passed through as strings, unparsed.
        LLAndroidJavaSingletone<LLAppsflyerManager>.CallStatic(METHOD_LOG_PURCHASE, publicKey, signature, purchaseDataJSON, currencyCode, price);
    }
}
