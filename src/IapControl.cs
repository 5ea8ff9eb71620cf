using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys store products. Only a purchase the store reports as paid has any effect: it is counted,
/// logged and thanked for, then the given action runs, or with none the product's own callback.
/// </summary>
public class IapControl : MonoBehaviour
{
    public static IapControl Instance;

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
        }
    }
}
