using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys store products. Only a purchase the store reports as paid has any effect: it is counted,
/// logged and thanked for, then the given action runs, or with none the product's own callback
/// (a gem pack adds its gems).
/// </summary>
public class IapControl : MonoBehaviour
{
    public static IapControl Instance;

    // The gems each paid pack adds, as its shop card promises.
    static readonly Dictionary<string, double> gemPacks = new Dictionary<string, double> {
        { "cattray", 80 }, { "dogbowl", 250 }, { "fishtank", 450 }, { "foxtank", 1000 }, { "pony", 2200 }, { "planet", 6000 }
    };

    void Awake()
    {
        Instance = this;
    }

    public void BuyProductID(string id)
    {
        BuyProductID(id, null);
    }

    public void BuyProductID(string id, Action onBought)
    {
        if (!Store.Purchase(id))
        {
            return;
        }
        GameManager.Instance.dataConfig.countIap++;
        GameManager.Instance.LogEventIAP(id);
        GameManager.Instance.uIControl.thankIap.SetActive(true);
        if (onBought != null)
        {
            onBought();
            return;
        }
        switch (id)
        {
            case "x5profits":
                GameManager.Instance.CallBackBuyCowx5();
                break;
            case "x2seed":
                GameManager.Instance.CallBackBuyCowx2();
                break;
            case "greentrash":
                GameManager.Instance.CallBuyGreenTrash();
                break;
            case "supertrash":
                GameManager.Instance.CallBuySupperTrash();
                break;
            default:
                if (gemPacks.TryGetValue(id, out double gems))
                {
                    GameManager.Instance.Gem += gems;
                    GameManager.Instance.CashPurchase += gems;
                }
                break;
        }
    }
}
