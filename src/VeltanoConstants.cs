/// <summary>
/// Holds compile-time constant addresses for an ad priority file and an impression revenue file.
/// </summary>
public struct VeltanoConstants
{
    public const string AD_PRIORITY_LINK = "https://config.example/ratio/ad_priority.txt";
    public const string ADMOB_IMPRESSION_REVENUE_LINK = "https://config.example/revenue/impression_revenue.txt";
}
