/*
 * Registers the hint packs and subscriptions with AppStore at Start and also stores their USD
 * prices in IapPricesInfo. Purchases complete through AppStore callbacks: a failure raises
 * OnPurchaseFailedAction, and a success adds hints or sets the subscription flags in the state
 * persister before it raises OnBoughtHints or OnBoughtSubscr. Restore only brings back
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using Store;
using UnityEngine;

/// <summary>
/// The store: hint packs (index 0 to 4, 4 the big one) and the VIP subscription, their prices, and
/// what a purchase gives.
/// </summary>
public class InAppManager : MonoBehaviour
{
    public enum SubscriptionType
    {
        WEEK,
        MONTH,
        YEAR
    }

    /// <summary>
    /// Products and prices are parallel arrays: index i of one matches index i of the other, so
    /// adding a pack means adding to both at the same position.
    /// </summary>
    static readonly string[] kHintsProducts = { "iap.hints.0", "iap.hints.1", "iap.hints.2", "iap.hints.3", "iap.hints.4" };
    static readonly decimal[] kHintsPrices = { 0.99m, 1.99m, 3.99m, 7.99m, 19.99m };
    /// <summary>
    /// These are indexed by (int)SubscriptionType, so the order WEEK, MONTH, YEAR must match the
    /// order of both arrays.
    /// </summary>
    static readonly string[] kSubscriptionProducts = { "iap.vip.week", "iap.vip.month", "iap.vip.year" };
    static readonly decimal[] kSubscriptionPrices = { 2.99m, 7.99m, 39.99m };

    public event Action<int, int> OnBoughtHints;
    public event Action OnBoughtSubscr;
    public event Action OnPurchaseFailedAction;

    public bool InfoRecieved
    {
        get { return AppStore.Initialized; }
    }

    void Start()
    {
        List<Product> products = new List<Product>();
        for (int i = 0; i < kHintsProducts.Length; i++)
        {
            products.Add(new Product { id = kHintsProducts[i], priceUsd = kHintsPrices[i] });
            IapPricesInfo.prices[kHintsProducts[i]] = kHintsPrices[i];
        }
        for (int i = 0; i < kSubscriptionProducts.Length; i++)
        {
            products.Add(new Product { id = kSubscriptionProducts[i], priceUsd = kSubscriptionPrices[i] });
            IapPricesInfo.prices[kSubscriptionProducts[i]] = kSubscriptionPrices[i];
        }
        // Every product and price is registered in one call, after the fallback table is filled.
        AppStore.Initialize(products);
    }

    public string GetPriceForHintsInApp(int inAppIndex)
    {
        Product product = AppStore.Get(kHintsProducts[inAppIndex]);
        // The bare "$" is what shows when AppStore has no such product, for example before it has
        // its product info.
        return product != null ? product.Price : "$";
    }

    public string GetPriceForSubscribeInApp(SubscriptionType type)
    {
        Product product = AppStore.Get(kSubscriptionProducts[(int)type]);
        return product != null ? product.Price : "$";
    }

    /// <summary>
    /// Subscribers get twice the hints of a pack.
    /// </summary>
    public int CalcHintsNumberBySubscriptionActive(int baseHints)
    {
        return Toolbox.Instance.statePersister.SubscriptionActive ? baseHints * 2 : baseHints;
    }

    /// <summary>
    /// A discount gives more hints for the same price: 10 hints at 20% off make 13.
    /// </summary>
    public int CalcHintsNumberBySpecialOfferDiscount(int baseHints, float discount)
    {
        // The 0.001 keeps float error from rounding exact results up: 10 hints at 50% off gives
        // 20.0, and 19.999 rounds up to 20 rather than 21.
        return Mathf.CeilToInt(baseHints / (1f - discount) - 0.001f);
    }

    /// <summary>
    /// How much cheaper a hint comes in this pack than in the smallest one, in percent.
    /// </summary>
    public int CalcRealProcentAfterDiscount(int hintsNumber, int inAppIndex)
    {
        // The base is the price per hint of pack 0 with its ShopValues count. If ShopValues[0] is
        // 10, that is 0.099; a pack 4 of 500 hints costs 0.03998 per hint, and 1 minus 0.404 gives
        // 60. A pack that is dearer per hint is clamped to 0.
        float basePrice = (float)kHintsPrices[0] / Toolbox.Instance.statePersister.ShopValues[0];
        float price = (float)kHintsPrices[inAppIndex] / hintsNumber;
        return Mathf.Max(0, Mathf.RoundToInt((1f - price / basePrice) * 100f));
    }

    public void BuyHintsByInAppIndex(int inAppIndex)
    {
        AppStore.Purchase(kHintsProducts[inAppIndex], paid =>
        {
            if (!paid)
            {
                if (OnPurchaseFailedAction != null)
                {
                    OnPurchaseFailedAction();
                }
                return;
            }

            StatePersister sp = Toolbox.Instance.statePersister;
            SpecialOfferManager som = Toolbox.Instance.specialOfferManager;
            int hints = CalcHintsNumberBySubscriptionActive(sp.ShopValues[inAppIndex]);
            int timeToEnd;
            float discount;
            // GetCurrentDiscount returns the index of the pack on offer, so the discount applies
            // only when that is the pack just bought.
            if (som != null && som.DiscountActive && som.GetCurrentDiscount(out timeToEnd, out discount) == inAppIndex)
            {
                // The discounted count replaces the subscriber doubling rather than stacking with
                // it, since it starts again from the plain ShopValues count.
                hints = CalcHintsNumberBySpecialOfferDiscount(sp.ShopValues[inAppIndex], discount);
            }
            // Hints are stored before the event, so OnBoughtHints listeners read the new total.
            sp.AddHint(hints);
            if (som != null)
            {
                som.MakeUserPayful();
            }
            if (OnBoughtHints != null)
            {
                OnBoughtHints(inAppIndex, hints);
            }
        });
    }

    public void BuySubscr(SubscriptionType type)
    {
        AppStore.Purchase(kSubscriptionProducts[(int)type], paid =>
        {
            if (!paid)
            {
                if (OnPurchaseFailedAction != null)
                {
                    OnPurchaseFailedAction();
                }
                return;
            }
            Subscribed();
        });
    }

    public void RestorePurchases()
    {
        AppStore.Restore(ids =>
        {
            foreach (string id in ids)
            {
                // Restored hint products are ignored. Each restored subscription id calls
                // Subscribed, so several ids raise OnBoughtSubscr several times.
                if (Array.IndexOf(kSubscriptionProducts, id) >= 0)
                {
                    Subscribed();
                }
            }
        });
    }

    void Subscribed()
    {
        StatePersister sp = Toolbox.Instance.statePersister;
        // A purchase and a restore both set the trial as used as well as active.
        sp.SubscriptionActive = true;
        sp.TrialSubscriptionUsed = true;
        if (Toolbox.Instance.specialOfferManager != null)
        {
            Toolbox.Instance.specialOfferManager.MakeUserSubscribed();
        }
        if (OnBoughtSubscr != null)
        {
            OnBoughtSubscr();
        }
    }
}
