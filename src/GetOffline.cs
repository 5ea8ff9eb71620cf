/*
 * Offline-earnings popup. Init shows the base and doubled amounts and chooses between the
 * double-by-ad button, a waiting placeholder and the collect button. Update swaps the placeholder
 * for the ad button once AdsControl reports an ad ready. EndAds records that doubling happened and
 * leaves only collect visible. Close hides the panel, restores the gameplay view and then tries to
 * open a sale through CallSale(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class GetOffline : MonoBehaviour
{
    public Text txtProfit;
    public Text txtProfitx2;
    public GameObject adsLoad;
    public GameObject doubleAds;
    public GameObject collect;
    /// <summary>
    /// Set only by EndAds and never cleared in this class. On a reused panel, later Init calls skip
    /// the ad button and show collect directly.
    /// </summary>
    bool isdouble = false;
    public void Init(double profit)
    {
        GameManager.Instance.ChangeActiveAnimationProduct(false);
        gameObject.SetActive(true);
        txtProfit.text = GameManager.Instance.GetTextUnit(profit);
        // The doubled label is computed from profit, so it always shows exactly twice the base amount.
        txtProfitx2.text = GameManager.Instance.GetTextUnit(profit * 2);
        // Three outcomes: an ready ad with no doubling yet shows doubleAds; an earlier doubling
        // shows collect; otherwise adsLoad waits until Update sees an ad ready.
        if (AdsControl.Instance.IsReady() && !isdouble)
        {
            doubleAds.SetActive(true);
            adsLoad.SetActive(false);
            collect.SetActive(false);
        }
        else
        {
            doubleAds.SetActive(false);
            if (isdouble)
            {
                adsLoad.SetActive(false);
                collect.SetActive(true);
            }
            else
            {
                adsLoad.SetActive(true);
                collect.SetActive(false);
            }
        }
        GameManager.Instance.audioControl.Discover();
    }
    private void Update()
    {
        // Polls every frame, but only while the placeholder is visible and no doubling has
        // happened. Once the ad button or collect shows, it does nothing.
        if (adsLoad.activeInHierarchy && !isdouble)
        {
            if (AdsControl.Instance.IsReady())
            {
                doubleAds.SetActive(true);
                adsLoad.SetActive(false);
                collect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// EndAds shows the amount it is given, profit, as the profit text, and does not double it
    /// itself.
    /// </summary>
    public void EndAds(double profit)
    {
        isdouble = true;
        doubleAds.SetActive(false);
        adsLoad.SetActive(false);
        collect.SetActive(true);
        txtProfit.text = GameManager.Instance.GetTextUnit(profit);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // The drone is re-enabled only when x5Offline is set.
        if (GameManager.Instance.dataConfig.x5Offline)
        {
            GameManager.Instance.Drone.gameObject.SetActive(true);
        }
        GameManager.Instance.audioControl.OpenButtonBack();
        GameManager.Instance.ChangeActiveAnimationProduct(true);
        GameManager.Instance.uIControl.gameplayObj.SetActive(true);
        GameManager.Instance.uIControl.obj.SetActive(true);
        // CallSale(true) may hide obj again and open a sale panel. When it returns false, because
        // no offer qualifies or indexTur is 9 or below, CloseGetOffLine runs instead.
        if (!GameManager.Instance.CallSale(true))
        {
            GameManager.Instance.CloseGetOffLine();
        }
    }
}
