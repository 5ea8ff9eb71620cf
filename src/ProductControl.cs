using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One plot. Its saved state is GameManager.listGroundData.data[index]; baseProduct is null while
/// nothing grows on it. Any empty plot can be bought for its price. A planted crop grows for currentCoolDown seconds and then waits for a tap, or pays by
/// itself once isAuto; during a party every plot pays by itself into totalProfitHigh.
/// </summary>
public class ProductControl : MonoBehaviour
{
    public BaseProduct baseProduct;
    public SpriteGround groundSpr;
    // The crop: a sprite with its animator, shown while planted.
    public GameObject productObj;
    public SpriteRenderer productSpr;
    public GameObject lockObj, upgradeObj;
    public Text txtPriceUnlock, txtLevel, txtProfit, txtLevelUpgrade, txtPriceUpgrade;
    public Image barCoolDown, imgUpgrade;

    private int index;
    private float timeCount;
    private double boots, profitOffline;

    private GroundData Data => GameManager.Instance.listGroundData.data[index];

    /// <summary>
    /// An empty plot.
    /// </summary>
    public void Init(int indexGround)
    {
        index = indexGround;
        baseProduct = null;
        productObj.SetActive(false);
        upgradeObj.SetActive(false);
        CheckLock();
    }

    /// <summary>
    /// A planted plot at start; it is paid for the offline seconds and returns that pay.
    /// </summary>
    public double Init(string idProduct, double offlineSeconds)
    {
        baseProduct = GameManager.Instance.GetBaseProduct(idProduct);
        index = baseProduct.indexGround;
        timeCount = 0;
        ShowProduct();
        return SetProfitAfterTime(offlineSeconds);
    }

    void ShowProduct()
    {
        lockObj.SetActive(false);
        upgradeObj.SetActive(false);
        productObj.SetActive(true);
        productSpr.sprite = baseProduct.defaultGroundSpr;
        groundSpr.Init(productObj);
        groundSpr.ChangeImageGroudn(baseProduct.qualityItem);
        txtLevel.text = "Lv " + Data.levelProduct;
        GetCoolDown();
        changeBootsValue();
    }

    /// <summary>
    /// An empty plot shows its price, green once affordable.
    /// </summary>
    public void CheckLock()
    {
        if (baseProduct != null)
        {
            return;
        }
        GameManager gm = GameManager.Instance;
        lockObj.SetActive(true);
        txtPriceUnlock.text = gm.GetTextUnit(gm.priceUnlock[index]);
        groundSpr.ChangeImageLock(gm.Profit >= gm.priceUnlock[index] ? 1 : 0);
    }

    /// <summary>
    /// A tap on the lock opens the product chooser of an affordable plot; the price is paid
    /// when a product is picked (ItemChoseProduct.ClickMe). A plot none of whose crops is owned yet
    /// gets its first crop at the free tier.
    /// </summary>
    public void OnClickLock()
    {
        GameManager gm = GameManager.Instance;
        if (baseProduct != null || gm.stateGame != GameManager.StateGame.normal || gm.Profit < gm.priceUnlock[index])
        {
            return;
        }
        BaseProduct free = null;
        for (int i = 0; i < gm.baseProducts.Length; i++)
        {
            if (gm.baseProducts[i].indexGround == index)
            {
                if (gm.GetDatazigg(gm.baseProducts[i].idProduct).index > 0)
                {
                    free = null;
                    break;
                }
                if (free == null)
                {
                    free = gm.baseProducts[i];
                }
            }
        }
        if (free != null)
        {
            gm.GetDatazigg(free.idProduct).index = 1;
            gm.listLock.Remove(free);
            gm.CountProductUnlock++;
        }
        gm.audioControl.OpenButtonNormal();
        gm.choseProductControl.Init(index);
    }

    /// <summary>
    /// The chosen product is planted at level 1 and the plot's shop offers are added.
    /// </summary>
    public void PlantCallBack(BaseProduct product)
    {
        GameManager gm = GameManager.Instance;
        baseProduct = product;
        Data.idProduct = product.idProduct;
        Data.levelProduct = 1;
        timeCount = 0;
        gm.dataConfig.indexOpenLastGround = Math.Max(gm.dataConfig.indexOpenLastGround, index + 1);
        ShowProduct();
        gm.UnlockGround(index);
        gm.CheckactiveReset();
        gm.ShowProfitsPerSeconds();
    }

    void Update()
    {
        GameManager gm = GameManager.Instance;
        if (baseProduct == null || gm.stateGame == GameManager.StateGame.reset)
        {
            return;
        }
        GroundData data = Data;
        if (timeCount < data.currentCoolDown)
        {
            timeCount += Time.deltaTime;
        }
        if (timeCount >= data.currentCoolDown && (data.isAuto || gm.stateGame == GameManager.StateGame.high))
        {
            int count = (int)(timeCount / data.currentCoolDown);
            timeCount -= count * data.currentCoolDown;
            Collect(data.currentProfit * count);
        }
        barCoolDown.fillAmount = timeCount / data.currentCoolDown;
        if (upgradeObj.activeSelf)
        {
            CheckColorUpgrade();
        }
    }

    /// <summary>
    /// A tap on the plot: the lock of an empty plot, or the harvest of a grown crop, which also
    /// gives exp.
    /// </summary>
    public void OnMouseDown()
    {
        if (baseProduct == null)
        {
            OnClickLock();
        }
        else if (GameManager.Instance.stateGame == GameManager.StateGame.normal && timeCount >= Data.currentCoolDown)
        {
            timeCount = 0;
            Collect(Data.currentProfit);
            GameManager.Instance.CollectExp(transform);
        }
    }

    void Collect(double profit)
    {
        Pay(profit);
        groundSpr.ChangeAnimation();
        GameManager.Instance.InitCoin(transform);
        GameManager.Instance.CreateBox(transform);
    }

    /// <summary>
    /// Party earnings are held in totalProfitHigh and paid when the party ends.
    /// </summary>
    void Pay(double profit)
    {
        GameManager gm = GameManager.Instance;
        if (gm.stateGame == GameManager.StateGame.high)
        {
            gm.totalProfitHigh += profit;
        }
        else
        {
            gm.Profit += profit;
            gm.ProfitTotal += profit;
            gm.dataConfig.profitEarn += profit;
        }
    }

    /// <summary>
    /// Profit of one harvest: base profit per level times the plot's and the farm's multipliers,
    /// the seed bonus (Seed * PowerSeedBonus percent), the rain and speaker boosts, the gem
    /// multiplier once bought, and the crop's collection boost.
    /// </summary>
    public void GetProfit()
    {
        if (baseProduct == null)
        {
            return;
        }
        GameManager gm = GameManager.Instance;
        GroundData data = Data;
        data.currentProfit = baseProduct.baseProfit * data.levelProduct * data.ScaleProfit * gm.ScaleAllProfit
            * (1 + gm.Seed * gm.PowerSeedBonus / 100) * gm.scaleCloud * gm.scaleLoa
            * Math.Max(1, gm.dataConfig.scaleProfitGem) * (1 + boots / 100);
        txtProfit.text = gm.GetTextUnit(data.currentProfit);
    }

    /// <summary>
    /// The cooldown is cut by the farm's and the plot's percent cuts and divided by the rainbow.
    /// </summary>
    public void GetCoolDown()
    {
        if (baseProduct == null)
        {
            return;
        }
        GameManager gm = GameManager.Instance;
        Data.currentCoolDown = (float)(baseProduct.coolDown * (1 - gm.CutAllTime / 100) * (1 - Data.cutTime / 100) / gm.scaleRainbow);
    }

    public double GetProfitPerSeconds()
    {
        if (baseProduct == null || !Data.isAuto)
        {
            return 0;
        }
        return Data.currentProfit / Data.currentCoolDown;
    }

    /// <summary>
    /// The collection boost of the crop's tier, as the chooser shows it: StartBootsQuality[tier-1]
    /// up to tier 4, then baseBoots plus speedBoots per tier above 5.
    /// </summary>
    public void changeBootsValue()
    {
        if (baseProduct == null)
        {
            return;
        }
        GameManager gm = GameManager.Instance;
        int tier = gm.GetDatazigg(baseProduct.idProduct).index;
        boots = tier < 5 ? gm.StartBootsQuality[tier - 1] : gm.baseBoots + (tier - 5) * gm.speedBoots;
        GetProfit();
    }

    /// <summary>
    /// Levels bought at once: 1, 10, or as many as Profit pays for (at least 1). Each level costs
    /// scalePriceUpgrade times the one before, less the plot's saleUpgrade percent.
    /// </summary>
    public ReturnGetPriceUpgrade GetPriceUpgrade()
    {
        GameManager gm = GameManager.Instance;
        double scale = baseProduct.scalePriceUpgrade;
        double first = baseProduct.basePriceUpgrade * Math.Pow(scale, Data.levelProduct - 1) * (1 - Data.saleUpgrade / 100);
        ReturnGetPriceUpgrade result = new ReturnGetPriceUpgrade();
        switch (gm.stateUpgrade)
        {
            case GameManager.StateUpgrade.one:
                result.level = 1;
                break;
            case GameManager.StateUpgrade.ten:
                result.level = 10;
                break;
            default:
                result.level = Math.Max(1, (int)Math.Log(gm.Profit * (scale - 1) / first + 1, scale));
                break;
        }
        result.price = first * (Math.Pow(scale, result.level) - 1) / (scale - 1);
        return result;
    }

    /// <summary>
    /// The upgrade button shows the levels and price of the current x1/x10/max choice, greyed while
    /// unaffordable.
    /// </summary>
    public void CheckColorUpgrade()
    {
        if (baseProduct == null)
        {
            return;
        }
        ReturnGetPriceUpgrade up = GetPriceUpgrade();
        txtLevelUpgrade.text = "+" + up.level;
        txtPriceUpgrade.text = GameManager.Instance.GetTextUnit(up.price);
        imgUpgrade.color = up.price <= GameManager.Instance.Profit ? Color.white : GameManager.Instance.gray;
    }

    /// <summary>
    /// The upgrade button: the levels are added before paying, so the Profit setter's tutorial check
    /// sees the new level.
    /// </summary>
    public void OnClickUpgrade()
    {
        ReturnGetPriceUpgrade up = GetPriceUpgrade();
        if (up.price > GameManager.Instance.Profit)
        {
            return;
        }
        GameManager.Instance.audioControl.OpenButtonNormal();
        UpgradeLEvel(up.level);
        GameManager.Instance.Profit -= up.price;
        GameManager.Instance.ShowProfitsPerSeconds();
    }

    public void UpgradeLEvel(int levels)
    {
        Data.levelProduct += levels;
        txtLevel.text = "Lv " + Data.levelProduct;
        GetProfit();
    }

    public void ChangeTypeUpgrade()
    {
        CheckColorUpgrade();
    }

    public void ChangeToUpgrade()
    {
        if (baseProduct != null)
        {
            upgradeObj.SetActive(true);
            CheckColorUpgrade();
        }
    }

    public void changeToNormal()
    {
        upgradeObj.SetActive(false);
        if (baseProduct == null)
        {
            CheckLock();
        }
        else
        {
            productObj.SetActive(true);
            groundSpr.ChangeImageGroudn(baseProduct.qualityItem);
        }
    }

    public void ChangeToHigh()
    {
        groundSpr.ChangeToHigh();
    }

    /// <summary>
    /// The harvest: the crop leaves the plot and CheckCountReset pieces of it fly to the truck, one
    /// every 0.2 s, each with a chance of a box; the seeds fly to the seed counter.
    /// changeToNormal brings the crop back if the market is left.
    /// </summary>
    public void ChangeToReset()
    {
        upgradeObj.SetActive(false);
        lockObj.SetActive(false);
        if (baseProduct != null)
        {
            productObj.SetActive(false);
            GameManager.Instance.InitSeed(transform);
            StartCoroutine(SendToTruck(CheckCountReset()));
        }
    }

    IEnumerator SendToTruck(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameManager.Instance.InitResetObj(baseProduct.defaultGroundSpr, transform.position, true);
            GameManager.Instance.CreateBox(transform);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Pieces this plot sends to the truck: one, plus one per 25 levels, up to 5.
    /// </summary>
    public int CheckCountReset()
    {
        if (baseProduct == null)
        {
            return 0;
        }
        return Math.Min(1 + Data.levelProduct / 25, 5);
    }

    /// <summary>
    /// Popups switch the crop's animation off and back on.
    /// </summary>
    public void ChangeOnAnimationProduct(bool value)
    {
        if (baseProduct != null)
        {
            groundSpr.animator.enabled = value;
        }
    }

    /// <summary>
    /// Time away: an auto plot pays every harvest that fitted in the seconds; any other plot's crop
    /// has simply grown and waits for a tap. The pay is kept for SetDoubleAds.
    /// </summary>
    public double SetProfitAfterTime(double seconds)
    {
        if (baseProduct == null)
        {
            return 0;
        }
        // A boost may have ended while away.
        GetCoolDown();
        GetProfit();
        GroundData data = Data;
        profitOffline = 0;
        if (data.isAuto)
        {
            double cycles = Math.Floor((timeCount + seconds) / data.currentCoolDown);
            timeCount = (float)(timeCount + seconds - cycles * data.currentCoolDown);
            profitOffline = cycles * data.currentProfit;
            Pay(profitOffline);
        }
        else
        {
            timeCount = data.currentCoolDown;
        }
        return profitOffline;
    }

    /// <summary>
    /// A bought time skip: every planted plot pays the harvests that fit in the seconds.
    /// </summary>
    public void SetProfitAfterTimeItem(int seconds)
    {
        if (baseProduct != null)
        {
            Pay(Math.Floor(seconds / Data.currentCoolDown) * Data.currentProfit);
        }
    }

    /// <summary>
    /// The ad doubles the offline pay: it is paid once more, and the doubled amount is returned.
    /// </summary>
    public double SetDoubleAds()
    {
        double profit = profitOffline;
        profitOffline = 0;
        Pay(profit);
        return profit * 2;
    }
}
