using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sale offer popup (the sale0..sale10 prefabs that CallSale opens). The offer lasts the two
/// hours from dataConfig.timeShowSale; it is bought through the store under the id "sale0".."sale10".
/// </summary>
public abstract class Sale : MonoBehaviour
{
    public Text txtTime;

    public void Init()
    {
        GameManager.Instance.audioControl.OpenButtonNormal();
        gameObject.SetActive(true);
        txtTime.text = TimeText(TimeLeft());
    }

    /// <summary>
    /// Runs on GameManager: ticks once a second while the popup is open and closes it when the two
    /// hours are over.
    /// </summary>
    public IEnumerator CountDownTimeSale()
    {
        while (gameObject.activeSelf && TimeLeft() > TimeSpan.Zero)
        {
            txtTime.text = TimeText(TimeLeft());
            yield return new WaitForSeconds(1);
        }
        if (gameObject.activeSelf)
        {
            Close();
        }
    }

    TimeSpan TimeLeft()
    {
        return GameManager.Instance.ReadTimestamp(GameManager.Instance.dataConfig.timeShowSale).AddHours(2).Subtract(UnbiasedTime.Instance.Now());
    }

    string TimeText(TimeSpan t)
    {
        return t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }

    /// <summary>
    /// The offer is granted only in the store's callback; then a new offer is rolled.
    /// </summary>
    public void Buy()
    {
        GameManager.Instance.audioControl.OpenButtonNormal();
        IapControl.Instance.BuyProductID(GetType().Name.ToLower(), () =>
        {
            Close();
            Bought();
            GameManager.Instance.GetNewSale();
        });
    }

    protected abstract void Bought();

    public void Close()
    {
        GameManager.Instance.audioControl.OpenButtonBack();
        gameObject.SetActive(false);
        GameManager.Instance.uIControl.obj.SetActive(true);
        GameManager.Instance.ChangeActiveAnimationProduct(true);
        // A sale shown at start stood in for the offline popup's close (GetOffline.Close).
        if (!GameManager.isCloseOffline)
        {
            GameManager.Instance.CloseGetOffLine();
        }
    }
}

/// <summary>
/// An offer on one product (idProfitsSale): buying raises its tier, so a locked one unlocks.
/// </summary>
public abstract class SaleProduct : Sale
{
    public Image imgAva;
    public Text txtName;
    string idProduct;

    public void Init(string idProduct)
    {
        this.idProduct = idProduct;
        imgAva.sprite = GameManager.Instance.GetBaseProduct(idProduct).defaultGroundSpr;
        imgAva.SetNativeSize();
        txtName.text = GameManager.Instance.GetBaseProduct(idProduct).nameProduct;
        Init();
    }

    protected override void Bought()
    {
        GameManager.Instance.UpgradeZigg(GameManager.Instance.GetDatazigg(idProduct));
    }
}

// Rain x4.
public class Sale0 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.scaleCloud = 4; } }
// Party x4.
public class Sale1 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.scaleSun = 4; } }
// Unlock a locked product.
public class Sale2 : SaleProduct { }
// Every party and rain gives a free box.
public class Sale3 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.SunRain100 = true; } }
// Every speaker gives a free box.
public class Sale4 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.loa100 = true; } }
// A product one tier up.
public class Sale5 : SaleProduct { }
// Month pack: this month's legend product one tier up.
public class Sale6 : Sale
{
    protected override void Bought()
    {
        GameManager.Instance.dataConfig.buyMonthPack = true;
        GameManager.Instance.UpgradeZigg(GameManager.Instance.GetDatazigg(GameManager.Instance.baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct));
    }
}
// Offline earnings x5.
public class Sale7 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.x5Offline = true; } }
// No more ads.
public class Sale8 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.buyFullAds = true; } }
// Gold boxes, opened at once.
public class Sale9 : Sale
{
    public int countBox = 5;
    protected override void Bought() { GameManager.Instance.BuyGoldBoxIAP(countBox); }
}
// Speaker x4.
public class Sale10 : Sale { protected override void Bought() { GameManager.Instance.dataConfig.scaleLoa = 4; } }
