using System.Collections.Generic;

/// <summary>
/// Fallback prices in USD by product id, for when the store gives no price.
/// </summary>
public static class IapPricesInfo
{
    public static Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
}
