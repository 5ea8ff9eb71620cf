/*
 * Runs the shop and upgrade side of the game manager. It switches between the shop tabs (normal,
 * gold list, seed list, gem, IAP and cow/trash), fills their slots from the head of
 * listGroundData's gold and seed item lists, and applies purchases paid with Profit, Seed or Gem.
 * IAP buttons only pass a product id to IapControl, while the CallBack and CallBuy methods apply a
 * result and refresh the view. Seed and gem purchases take two steps: a Buy method stores a
 * closure in ConfirmSeed and shows a popup, and the matching Confirm method runs it. After a gold
 * or seed purchase the bought entry leaves its list and the visible tab is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Pays out the high-event total times scaleSun to Profit, ProfitTotal and
    /// dataConfig.profitEarn, then plays the end popup's exit and brings back the gameplay UI. A
    /// scaleSun of 0 is stored back as 2, so later reads see 2; for example, totalProfitHigh 500
    /// with scaleSun 0 adds 1000 to each of the three counters.
    /// </summary>
    public void OutEndHigh()
    {
        phaogiay.Stop();
        if (dataConfig.scaleSun == 0)
        {
            dataConfig.scaleSun = 2;
        }
        Profit += totalProfitHigh * dataConfig.scaleSun;
        ProfitTotal += totalProfitHigh * dataConfig.scaleSun;
        dataConfig.profitEarn += totalProfitHigh * dataConfig.scaleSun;
        ChangeActiveAnimationProduct(true);
        uIControl.endHighObj.Play("popuoout");
        uIControl.gameplayObj.SetActive(true);
        uIControl.obj.SetActive(true);
        audioControl.CloseBg();
    }

    /// <summary>
    /// Coroutine that counts the end-of-high text up over 30 fixed-update steps, each adding a
    /// thirtieth of the payout. It then shows the exact total, waits 1.5 seconds and calls
    /// OutEndHigh, which is where the payout is actually added. With a payout of 900 the text reads
    /// 30, 60, … 900.
    /// </summary>
    IEnumerator MoveCountHigh()
    {
        // The count shows what OutEndHigh pays, so a scaleSun of 0 is read as 2 here too.
        if (dataConfig.scaleSun == 0)
        {
            dataConfig.scaleSun = 2;
        }
        double valueX = 0;
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForFixedUpdate();
            valueX += (totalProfitHigh * dataConfig.scaleSun / 30);
            uIControl.txtEndHigh.text = GetTextUnit(valueX);
        }
        // Sets the exact payout after the loop, so the last value on screen is the amount
        // OutEndHigh adds and not the sum of the thirty partial steps.
        uIControl.txtEndHigh.text = GetTextUnit(totalProfitHigh * dataConfig.scaleSun);
        yield return new WaitForSeconds(1.5f);
        OutEndHigh();

    }

    /// <summary>
    /// Toggles the high popup. If the main obj is showing, it closes popups, stops product
    /// animations and hides obj. Otherwise it makes sure gameplay and obj are visible again.
    /// Finally highObj is flipped.
    /// </summary>
    public void CallToHigh()
    {
        if (uIControl.obj.activeInHierarchy)
        {
            CloseAllPopUp();
            ChangeActiveAnimationProduct(false);
            uIControl.obj.SetActive(false);
        }

        else
        {
            if (!uIControl.gameplayObj.activeInHierarchy)
            uIControl.gameplayObj.SetActive(true);
            ChangeActiveAnimationProduct(true);
            uIControl.obj.SetActive(true);
        }
        // Read before the flip at the end, so the opening sounds play when highObj is hidden now
        // and the back sound plays when it is being closed.
        if (!uIControl.highObj.activeSelf)
        {
            audioControl.OpenButtonNormal();
            audioControl.OpenPopUpParty();
        }
        else
        {
            audioControl.OpenButtonBack();
        }
        uIControl.highObj.SetActive(!uIControl.highObj.activeInHierarchy);


    }
    /// <summary>
    /// Cycles the upgrade amount one → ten → max → one and shows sprite 1, 2 or 0 to match.
    /// upgradeTypeSpr therefore needs at least three entries.
    /// </summary>
    public void ChangeTypeUpgrade()
    {
        switch (stateUpgrade)
        {
            case StateUpgrade.one:
                stateUpgrade = StateUpgrade.ten;
                uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[1];
                break;
            case StateUpgrade.ten:
                stateUpgrade = StateUpgrade.max;
                uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[2];
                break;
            case StateUpgrade.max:
                stateUpgrade = StateUpgrade.one;
                uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[0];
                break;
            default:
                break;
        }
        audioControl.OpenButtonNormal();
        // Runs after stateUpgrade is set, so every product's ChangeTypeUpgrade is called with the
        // new mode already stored.
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].ChangeTypeUpgrade();
        }
    }

    /// <summary>
    /// Only starts the "x5profits" purchase and logs the tab click. The grant itself is done in
    /// CallBackBuyCowx5.
    /// </summary>
    public void BuyCowx5()
    {
        IapControl.Instance.BuyProductID("x5profits", null);
        LogEventClickTabItem("super_Eagle_eye");
        audioControl.OpenButtonNormal();
    }

    /// <summary>
    /// Records the x5 purchase, may put a random IAP offer into normal-shop slot 3, then reopens
    /// the cow tab so its cow buttons reflect the new x5Offline value.
    /// </summary>
    public void CallBackBuyCowx5()
    {
        dataConfig.x5Offline = true;
        // x5Offline has just been set, so this depends only on x2Seed. With both owned, slot 3
        // always gets an offer.
        if (dataConfig.x2Seed && dataConfig.x5Offline)
        {
            itemShopNormal[3].gameObject.SetActive(true);
            // Random.Range with int bounds excludes the upper bound, and the lower bound is 1
            // here, so baseItemIap entry 0 is never picked for this slot.
            itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
        }
        else
        {
            // The int overload returns 0, 1 or 2, so the offer appears one time in three. If it
            // does not appear, slot 3 keeps whatever state it had.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }
        }

        OpenCowShop();
    }

    /// <summary>
    /// UnlockTrash2 holds 0 before purchase, 1 once owned and 2 while selected, as OpenCowShop's
    /// labels show. Only 0 starts a purchase; any other value selects the green bin at once.
    /// </summary>
    public void BuyGreenTrash()
    {
        if(PlayerPrefs.GetInt("UnlockTrash2", 0) == 0)
        {
            IapControl.Instance.BuyProductID("greentrash", null);
            LogEventClickTabItem("green_trash");
        }
        else
        {
            CallBuyGreenTrash();
        }
        audioControl.OpenButtonNormal();
    }

    /// <summary>
    /// Same flow as BuyGreenTrash, for the super bin and its UnlockTrash3 key.
    /// </summary>
    public void BuySuperTrash()
    {
        if (PlayerPrefs.GetInt("UnlockTrash3", 0) == 0)
        {
            IapControl.Instance.BuyProductID("supertrash", null);
            LogEventClickTabItem("super_trash");
        }
        else
        {
            CallBuySupperTrash();
        }
        audioControl.OpenButtonNormal();
    }

    /// <summary>
    /// Selects the green bin, which is ThungRac index 1. It stores "trash" = 1 and marks green as
    /// selected. If the super bin was selected it drops back to owned (1); an unbought super bin
    /// stays at 0.
    /// </summary>
    public void CallBuyGreenTrash()
    {
        PlayerPrefs.SetInt("trash", 1);
        PlayerPrefs.SetInt("UnlockTrash2", 2);
        uIControl.txtGreenTrash.text = "Selected";
        if (PlayerPrefs.GetInt("UnlockTrash3") == 2)
        {
            uIControl.txtSupperTrash.text = "Select";
            PlayerPrefs.SetInt("UnlockTrash3", 1);
        }

        // timeLeft is the stored timeThungRac timestamp minus the current unbiased time. Zero or
        // less plays the "Idle" state; a positive value plays "Idle ko rac".
        TimeSpan timeLeft = ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
        if (timeLeft.TotalSeconds <= 0)
        {
            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
        }
        else
        {
            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
        }
        // Every animation call here looks up ThungRac by the "trash" value just written, so they
        // all target the bin being selected.
        ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
        // Leaves exactly one bin active, the one at the stored "trash" index. All other entries
        // are hidden.
        for (int i = 0; i < ThungRac.Length; i++)
        {
            if (i != PlayerPrefs.GetInt("trash"))
            {
                ThungRac[i].gameObject.SetActive(false);
            }
            else
            {
                ThungRac[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mirror of CallBuyGreenTrash for the super bin: it stores "trash" = 2, marks UnlockTrash3 as
    /// selected and demotes a selected green bin to owned.
    /// </summary>
    public void CallBuySupperTrash()
    {
        PlayerPrefs.SetInt("trash", 2);
        PlayerPrefs.SetInt("UnlockTrash3", 2);
        uIControl.txtSupperTrash.text = "Selected";
        if (PlayerPrefs.GetInt("UnlockTrash2") == 2)
        {
            uIControl.txtGreenTrash.text = "Select";
            PlayerPrefs.SetInt("UnlockTrash2", 1);
        }
        TimeSpan timeLeft = ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
        if (timeLeft.TotalSeconds <= 0)
        {
            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
        }
        else
        {
            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
        }
        ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
        for (int i = 0; i < ThungRac.Length; i++)
        {
            if (i != PlayerPrefs.GetInt("trash"))
            {
                ThungRac[i].gameObject.SetActive(false);
            }
            else
            {
                ThungRac[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Forwards the click to the bin stored under "trash". With no key saved, PlayerPrefs.GetInt
    /// returns 0, so bin 0 gets the click.
    /// </summary>
    public void clickthungRac()
    {
        ThungRac[PlayerPrefs.GetInt("trash")].OnClick();
    }
    /// <summary>
    /// Starts the "x2seed" purchase only. CallBackBuyCowx2 applies it.
    /// </summary>
    public void BuyCowx2()
    {
        IapControl.Instance.BuyProductID("x2seed", null);
        audioControl.OpenButtonNormal();
    }

    /// <summary>
    /// Same as CallBackBuyCowx5 but records x2Seed. Once both flags are set, slot 3 always gets an
    /// offer; otherwise it gets one with a one-in-three chance. The cow tab is then reopened.
    /// </summary>
    public void CallBackBuyCowx2()
    {
        dataConfig.x2Seed = true;
        if (dataConfig.x2Seed && dataConfig.x5Offline)
        {
            itemShopNormal[3].gameObject.SetActive(true);
            itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
        }
        else
        {
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }
        }

        OpenCowShop();
    }

    /// <summary>
    /// Toggles the shop. If the shop is open, index 1 switches to the IAP tab and any other index
    /// closes the shop and restores gameplay. If it is closed, the shop opens on the normal tab
    /// with all four slots filled, and index 1 then moves straight on to the gem tab.
    /// </summary>
    public void OpenShop(int index)
    {
        if (shop.activeInHierarchy)
        {
            audioControl.OpenButtonBack();
            if (index == 1)
            {
                OpenIapShop();
                uIControl.toggleGem.isOn = true;
            }
            else
            {
                shop.SetActive(false);
                uIControl.obj.SetActive(true);
                ChangeActiveAnimationProduct(true);
                uIControl.gameplayObj.SetActive(true);
            }
        }
        else
        {
            // Every opening adds one to the ad counter. From 35 upward an ad is shown on each
            // opening for as long as the counter stays at or above 35.
            AdsControl.Instance.indexAds++;
            if (AdsControl.Instance.indexAds >= 35)
            {
                AdsControl.Instance.showAdsthuong();
            }
            audioControl.OpenButtonNormal();
            audioControl.Discover(0);
            if (index == 1)
            {
                CloseAllPopUp();
            }
            else
            {
                // Clears the red upgrade marker. The fields set next record the first gold and
                // seed items whenever they are affordable at this moment.
                if (uIControl.redCheckUpgrade.activeSelf)
                {
                    uIControl.redCheckUpgrade.SetActive(false);
                }
                // checkUpgradeGold changes only when Profit covers the first gold item's price;
                // otherwise it keeps its old value. structItemList must not be empty here.
                if (Profit >= listGroundData.structItemList[0].price)
                {
                    checkUpgradeGold = listGroundData.structItemList[0];
                }
                if (Seed >= listGroundData.itemSeedList[0].price)
                {
                    checkUpgradeSeed = listGroundData.itemSeedList[0];
                }
                // The openShop mission advances only for non-1 indexes, that is, when the shop is
                // opened without going to the gem tab.
                CheckMission((int)MissionBase.name.openShop, 1);
            }
            shop.SetActive(true);
            ChangeActiveAnimationProduct(false);
            shopItem.SetActive(false);
            shopItemNormal.SetActive(true);
            shopCow.gameObject.SetActive(false);
            uIControl.obj.SetActive(false);
            uIControl.togleHome.isOn = true;
            uIControl.gameplayObj.SetActive(false);
            // The share and subscribe buttons stay visible until their PlayerPrefs flag becomes
            // non-zero; an unset key counts as 0.
            if(PlayerPrefs.GetInt("shareFB", 0) == 0)
            {
                btnShareFB.SetActive(true);
            }
            else
            {
                btnShareFB.SetActive(false);
            }
            if (PlayerPrefs.GetInt("subYoutube", 0) == 0)
            {
                btnYoutube.SetActive(true);
            }
            else
            {
                btnYoutube.SetActive(false);
            }
            // Gold item ids 0–4 each have their own base item. Id 5 and above index
            // baseItemScale1Profit at idItem − 5, so id 7 uses entry 2. Slot 0 always shows the
            // first entry of structItemList.
            switch (listGroundData.structItemList[0].idItem)
            {
                case 0:
                    itemShopNormal[0].Init(0, baseItemAuto, BaseItem.State.gold);
                    break;
                case 1:
                    itemShopNormal[0].Init(0, baseItemCutAllTime, BaseItem.State.gold);
                    break;
                case 2:
                    itemShopNormal[0].Init(0, baseItemPowerSeed, BaseItem.State.gold);
                    break;
                case 3:
                    itemShopNormal[0].Init(0, baseItemSaleUpgrade, BaseItem.State.gold);
                    break;
                case 4:
                    itemShopNormal[0].Init(0, baseItemScaleAllProfit, BaseItem.State.gold);
                    break;
                default:
                    itemShopNormal[0].Init(0, baseItemScale1Profit[listGroundData.structItemList[0].idItem - 5], BaseItem.State.gold);
                    break;
            }
            // Seed ids 15, 2, 25 and 14 have their own base items. Every other id indexes
            // baseupgradeProfit at idItem − 16, so it must be 16 or more; id 18 uses entry 2.
            switch (listGroundData.itemSeedList[0].idItem)
            {
                case 15:
                    itemShopNormal[1].Init(0, baseScaleAllProfitsSeed, BaseItem.State.seed);
                    break;
                case 2:
                    itemShopNormal[1].Init(0, basePowerSeedSeed, BaseItem.State.seed);
                    break;
                case 25:
                    itemShopNormal[1].Init(0, baseSaleUpgradeSeed, BaseItem.State.seed);
                    break;
                case 14:
                    itemShopNormal[1].Init(0, basex31Profits, BaseItem.State.seed);
                    break;
                default:
                    itemShopNormal[1].Init(0, baseupgradeProfit[listGroundData.itemSeedList[0].idItem-16], BaseItem.State.seed);
                    break;
            }
            // Slot 2 gets a random gem item from entry 1 onward, because the upper bound is
            // excluded. baseItemGem needs at least two entries.
            itemShopNormal[2].Init(baseItemGem[UnityEngine.Random.Range(1, baseItemGem.Length)], BaseItem.State.gem);

            // In both branches slot 3 is activated and given a random IAP entry other than entry 0
            // each time the shop opens.
            if (dataConfig.x2Seed && dataConfig.x5Offline)
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }
            else
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[UnityEngine.Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }

            // Runs after the normal slots are filled, so switching to the gem tab leaves the
            // normal tab ready for later.
            if (index == 1)
            {
                OpenGemShop();
                uIControl.toggleGem.isOn = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the normal tab's gold slot 0 and seed slot 1 from the current list heads, using the
    /// same id mapping as OpenShop. Slots 2 and 3 keep the offers OpenShop gave them. The buy
    /// methods call it to refresh after a purchase.
    /// </summary>
    public void OpenShopNprmal()
    {
        shopItem.SetActive(false);
        shopItemNormal.SetActive(true);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        if (Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if (Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        switch (listGroundData.structItemList[0].idItem)
        {
            case 0:
                itemShopNormal[0].Init(0, baseItemAuto, BaseItem.State.gold);
                break;
            case 1:
                itemShopNormal[0].Init(0, baseItemCutAllTime, BaseItem.State.gold);
                break;
            case 2:
                itemShopNormal[0].Init(0, baseItemPowerSeed, BaseItem.State.gold);
                break;
            case 3:
                itemShopNormal[0].Init(0, baseItemSaleUpgrade, BaseItem.State.gold);
                break;
            case 4:
                itemShopNormal[0].Init(0, baseItemScaleAllProfit, BaseItem.State.gold);
                break;
            default:
                itemShopNormal[0].Init(0, baseItemScale1Profit[listGroundData.structItemList[0].idItem - 5], BaseItem.State.gold);
                break;
        }
        switch (listGroundData.itemSeedList[0].idItem)
        {
            case 15:
                itemShopNormal[1].Init(0, baseScaleAllProfitsSeed, BaseItem.State.seed);
                break;
            case 2:
                itemShopNormal[1].Init(0, basePowerSeedSeed, BaseItem.State.seed);
                break;
            case 25:
                itemShopNormal[1].Init(0, baseSaleUpgradeSeed, BaseItem.State.seed);
                break;
            case 14:
                itemShopNormal[1].Init(0, basex31Profits, BaseItem.State.seed);
                break;
            default:
                itemShopNormal[1].Init(0, baseupgradeProfit[listGroundData.itemSeedList[0].idItem - 16], BaseItem.State.seed);
                break;
        }
    }

    /// <summary>
    /// Shows the full gold upgrade list. Slot i is filled from structItemList[i], so the list must
    /// have at least as many entries as itemShopItems.
    /// </summary>
    public void OpenShopGold()
    {
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();
        // Content width is 380 per slot plus a 25 gap before, between and after the slots. For 10
        // slots that is 10×380 + 11×25 = 4075.
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemShopItems.Length * 380 + (itemShopItems.Length + 1) * 25);
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        if(Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if(Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        for (int i = 0; i < itemShopItems.Length; i++)
        {
            // Turns back on slots that the gem or IAP tab hid when it used fewer slots.
            if (!itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(true);
            }
            switch (listGroundData.structItemList[i].idItem)
            {
                case 0:
                    itemShopItems[i].Init(i, baseItemAuto, BaseItem.State.gold);
                    break;
                case 1:
                    itemShopItems[i].Init(i, baseItemCutAllTime, BaseItem.State.gold);
                    break;
                case 2:
                    itemShopItems[i].Init(i, baseItemPowerSeed, BaseItem.State.gold);
                    break;
                case 3:
                    itemShopItems[i].Init(i, baseItemSaleUpgrade, BaseItem.State.gold);
                    break;
                case 4:
                    itemShopItems[i].Init(i, baseItemScaleAllProfit, BaseItem.State.gold);
                    break;
                default:
                    itemShopItems[i].Init(i, baseItemScale1Profit[listGroundData.structItemList[i].idItem - 5], BaseItem.State.gold);
                    break;
            }
        }
    }

    /// <summary>
    /// Seed version of OpenShopGold. Slot i is filled from itemSeedList[i] with the seed id
    /// mapping, so that list must be at least as long as itemShopItems.
    /// </summary>
    public void OpenShopSeed()
    {
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, itemShopItems.Length * 380 + (itemShopItems.Length + 1) * 25);
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        if (Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if (Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        for (int i = 0; i < itemShopItems.Length; i++)
        {
            if (!itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(true);
            }
            switch (listGroundData.itemSeedList[i].idItem)
            {
                case 15:
                    itemShopItems[i].Init(i, baseScaleAllProfitsSeed, BaseItem.State.seed);
                    break;
                case 2:
                    itemShopItems[i].Init(i, basePowerSeedSeed, BaseItem.State.seed);
                    break;
                case 25:
                    itemShopItems[i].Init(i, baseSaleUpgradeSeed, BaseItem.State.seed);
                    break;
                case 14:
                    itemShopItems[i].Init(i, basex31Profits, BaseItem.State.seed);
                    break;
                default:
                    itemShopItems[i].Init(i, baseupgradeProfit[listGroundData.itemSeedList[i].idItem-16], BaseItem.State.seed);
                    break;

            }
        }
    }


    /// <summary>
    /// Counts toward the same ad counter as OpenShop. It then fills the first baseItemGem.Length
    /// slots with the gem items in order and hides the rest. itemShopItems must have at least that
    /// many slots.
    /// </summary>
    public void OpenGemShop()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 35)
        {
            AdsControl.Instance.showAdsthuong();
        }
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();
        // Width uses the gem count. With 5 gem items it is 5×380 + 6×25 = 2050.
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, baseItemGem.Length * 380 + (baseItemGem.Length + 1) * 25);
        for (int i = 0; i < baseItemGem.Length; i++)
        {
            itemShopItems[i].Init(baseItemGem[i], BaseItem.State.gem);
        }
        for (int i = baseItemGem.Length; i < itemShopItems.Length; i++)
        {
            if (itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// IAP version of OpenGemShop without the ad counter. The first baseItemIap.Length slots show
    /// the IAP entries in order, including entry 0, and later slots are hidden.
    /// </summary>
    public void OpenIapShop()
    {
        shopItem.SetActive(true);
        shopCow.SetActive(false);
        shopItemNormal.SetActive(false);
        audioControl.OpenButtonNormal();
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, baseItemIap.Length * 380 + (baseItemIap.Length + 1) * 25);
        for (int i = 0; i < baseItemIap.Length; i++)
        {
            itemShopItems[i].Init(baseItemIap[i], BaseItem.State.iap);
        }
        for (int i = baseItemIap.Length; i < itemShopItems.Length; i++)
        {
            if (itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the cow/trash tab and labels each bin button from its unlock state: 0 shows a price, 1
    /// shows "Select", 2 shows "Selected". Any other stored value leaves the label unchanged.
    /// </summary>
    public void OpenCowShop()
    {
        shopItem.SetActive(false);
        shopCow.SetActive(false);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(true);
        audioControl.OpenButtonNormal();
        if (PlayerPrefs.GetInt("UnlockTrash2") == 0)
        {
            uIControl.txtGreenTrash.text = "$3.99";
        }
        else
        if (PlayerPrefs.GetInt("UnlockTrash2") == 1)
        {
            uIControl.txtGreenTrash.text = "Select";
        }
        else if(PlayerPrefs.GetInt("UnlockTrash2") == 2)
        {
            uIControl.txtGreenTrash.text = "Selected";
        }

        if (PlayerPrefs.GetInt("UnlockTrash3") == 0)
        {
            uIControl.txtSupperTrash.text = "$4.99";
        }
        else
        if (PlayerPrefs.GetInt("UnlockTrash3") == 1)
        {
            uIControl.txtSupperTrash.text = "Select";
        }
        else if (PlayerPrefs.GetInt("UnlockTrash3") == 2)
        {
            uIControl.txtSupperTrash.text = "Selected";
        }

        // cowNull is shown once x5Offline is owned. The cowX5 purchase button is shown only while
        // it is not.
        if (dataConfig.x5Offline)
        {
            cowNull.SetActive(true);
            cowX5.SetActive(false);
        }
        else
        if (!dataConfig.x5Offline)
        {
            cowNull.SetActive(false);
            cowX5.SetActive(true);
        }
    }

    /// <summary>
    /// Spends Profit on a gold upgrade and applies it by id. It then refreshes the per-second
    /// display, removes the bought entry and rebuilds the tab on screen. No balance check is made
    /// here, so the caller must ensure Profit covers str.price.
    /// </summary>
    public void buyItemGold(StructItemList str)
    {
        Profit -= str.price;
        uIControl.ShowNoti(1);
        switch (str.idItem)
        {
            case 0:
                listGroundData.data[str.index].isAuto = true;
                break;
            case 1:
                // Closes str.value percent of the gap to 100. For example, CutAllTime 20 with
                // value 50 has a gap of 80 and rises by 40 to 60. Any value below 100 never
                // reaches 100.
                float cutGap = 100 - CutAllTime;
                CutAllTime += cutGap * (float)str.value / 100;
                break;
            case 2:
                PowerSeedBonus += str.value;
                break;
            case 3:
                // For this id, str.value holds a product index, not an amount. That product's
                // saleUpgrade closes 90% of its gap to 100 each time: 0 → 90 → 99.
                float saleGap = 100 - (float)listGroundData.data[(int)str.value].saleUpgrade;
                listGroundData.data[(int)str.value].saleUpgrade += saleGap * 90 / 100;
                break;
            case 4:
                ScaleAllProfit *= (float)str.value;
                StructItemList nextItem = new StructItemList();
                // The next tier's price and level repeat every 25 purchases because of the modulo.
                // If maxIndexScaleAllProfit is 27, indexItem is 2 and the price is basePrice ×
                // scaleValue². level needs 25 entries.
                int indexItem = listGroundData.maxIndexScaleAllProfit % 25;
                nextItem.idItem = baseItemScaleAllProfit.idTypeItem;
                nextItem.state = BaseItem.State.gold;
                nextItem.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue, indexItem);
                nextItem.value = baseItemScaleAllProfit.level[indexItem];
                nextItem.index = listGroundData.maxIndexScaleAllProfit;
                listGroundData.maxIndexScaleAllProfit++;
                listGroundData.structItemList.Add(nextItem);
                // ScaleAllProfit affects every product, so all of them recompute their profit.
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                break;
            default:
                // Id 5 and above multiplies the ScaleProfit of product idItem − 5, and only that
                // product recomputes. Id 6 affects product 1.
                listGroundData.data[str.idItem - 5].ScaleProfit *= str.value;
                productControl[str.idItem - 5].GetProfit();
                break;
        }
        GameManager.Instance.ShowProfitsPerSeconds();
        // Removal happens after the switch, so the next tier appended in case 4 stays in the list
        // while the bought entry leaves.
        listGroundData.structItemList.Remove(str);
        // Rebuilds whichever tab made the purchase: the normal tab if it is visible, otherwise the
        // gold list.
        if (shopItemNormal.activeInHierarchy)
        {
            OpenShopNprmal();
        }
        else
        {
            OpenShopGold();
        }
    }

    /// <summary>
    /// Seed counterpart of buyItemGold. It also advances the buySeed mission by one.
    /// </summary>
    public void buyItemSeed(StructItemList str)
    {
        // No balance check is made here. BuyItemSeedOver50 and other callers must ensure Seed
        // covers the price.
        Seed -= str.price;
        audioControl.BuySeed();
        uIControl.ShowNoti(0);
        CheckMission((int)MissionBase.name.buySeed, 1);
        switch (str.idItem)
        {
            case 15:
                ScaleAllProfit *= (float)str.value;
                StructItemList nextItem = new StructItemList();
                // indexItem cycles through 0–12. The exponent adds 14 times the gold counter
                // maxIndexScaleAllProfit divided by 13 (integer division) to indexItem.
                int indexItem = listGroundData.maxIndexScaleAllProfitSeed % 13;
                nextItem.idItem = baseScaleAllProfitsSeed.idTypeItem;
                nextItem.state = BaseItem.State.seed;

                // Indexes 0–5 use indexItem as is, 6–9 add 1 and 10–12 add 2. With indexItem 7 and
                // a gold counter of 30, the exponent is 14×2 + 7 + 1 = 36.
                if (indexItem < 6)
                {
                    nextItem.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfit / 13) + indexItem);
                }
                else if (indexItem >= 6 && indexItem < 10)
                {
                    nextItem.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfit / 13) + indexItem + 1);

                }
                else
                {
                    nextItem.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfit / 13) + indexItem + 2);

                }

                nextItem.value = baseItemScaleAllProfit.level[indexItem];
                nextItem.index = listGroundData.maxIndexScaleAllProfitSeed;
                listGroundData.maxIndexScaleAllProfitSeed++;
                listGroundData.itemSeedList.Add(nextItem);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                break;
            case 2:
                PowerSeedBonus += str.value;
                break;
            case 25:
                float saleGap = 100 - (float)listGroundData.data[(int)str.value].saleUpgrade;
                // The seed sale upgrade closes only 20% of the gap to 100: 0 → 20 → 36.
                listGroundData.data[(int)str.value].saleUpgrade += saleGap * 20 / 100;
                break;
            case 14:
                // Triples the chosen product's profit multiplier. Index holds the product index
                // here.
                listGroundData.data[str.index].ScaleProfit *= 3;
                productControl[str.index].GetProfit();
                break;
            default:
                // Id 16 and above raises the level of product idItem − 16 by str.value, then
                // recomputes that product. Id 18 affects product 2.
                productControl[str.idItem - 16].UpgradeLEvel((int)str.value);
                productControl[str.idItem - 16].GetProfit();
                break;
        }
        GameManager.Instance.ShowProfitsPerSeconds();
        // Removes the bought entry after the switch, so a tier appended by case 15 stays.
        listGroundData.itemSeedList.Remove(str);
        // Rebuilds the normal tab if it is visible, otherwise the seed list.
        if (shopItemNormal.activeInHierarchy)
        {
            OpenShopNprmal();
        }
        else
        {
            OpenShopSeed();
        }
    }

    /// <summary>
    /// Defers the seed purchase: the closure is kept in ConfirmSeed and only runs when
    /// ConfirmSeedOver50 is pressed.
    /// </summary>
    public void BuyItemSeedOver50(StructItemList str)
    {
        audioControl.Discover(0);
        ConfirmSeed = () =>
        {
            buyItemSeed(str);
            audioControl.BuySeed();
        };
        uIControl.confirmSeedObj.SetActive(true);
    }

    /// <summary>
    /// Runs whichever closure the last BuyItemSeedOver50 or BuyItemGem stored, since both popups
    /// share ConfirmSeed. Calling it before either has set the delegate throws.
    /// </summary>
    public void ConfirmSeedOver50()
    {
        ConfirmSeed();
        uIControl.confirmSeedObj.SetActive(false);
        audioControl.OpenButtonNormal();
    }
    /// <summary>
    /// Hides the popup without running ConfirmSeed. The stored closure stays until the next Buy
    /// call replaces it.
    /// </summary>
    public void CloseConfrim()
    {
        uIControl.confirmSeedObj.SetActive(false);
        audioControl.OpenButtonBack();
    }

    /// <summary>
    /// Applies a gem item by its code. Codes 26–30 map to baseItemGem entries 0–4, and each deducts
    /// that entry's basePrice from Gem and adds it to CashSpend. Other codes do nothing. Gem is
    /// subtracted as is, so callers must ensure the balance covers it.
    /// </summary>
    public void BuyGem(int index)
    {
        audioControl.GoldReach(0);
        switch (index)
        {
            case 26:
                // Each purchase adds 3 to the gem profit multiplier, for example from 3 to 6.
                // Every product then recomputes before the notice shows the new value.
                dataConfig.scaleProfitGem += 3;
                Gem -= baseItemGem[0].basePrice;
                CashSpend += baseItemGem[0].basePrice;
                // Re-inits slot 0 with gem item 0 so it shows current data after the purchase.
                itemShopItems[0].Init(baseItemGem[0], BaseItem.State.gem);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                uIControl.ShowNoti(uIControl.likeSpr, "Profit multiplier x " + dataConfig.scaleProfitGem, 0);
                ShowProfitsPerSeconds();
                break;
            case 27:
                Gem -= baseItemGem[1].basePrice;
                CashSpend += baseItemGem[1].basePrice;
                // The reward is the amount GetSeedReset computes now; it is added to Seed
                // directly.
                double seedReward = GetSeedReset();
                Seed += seedReward;
                uIControl.ShowNoti(uIControl.likeSpr, GetTextUnit(seedReward) + " seed stasted", 0);
                break;
            case 28:
                Gem -= baseItemGem[2].basePrice;
                CashSpend += baseItemGem[2].basePrice;
                for (int i = 0; i < productControl.Length; i++)
                {
                    // Advances every product by 4 × 3600 = 14400 seconds of profit.
                    productControl[i].SetProfitAfterTimeItem(4 * 3600);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "4 hours passed", 0);
                break;
            case 29:
                Gem -= baseItemGem[3].basePrice;
                CashSpend += baseItemGem[3].basePrice;
                for (int i = 0; i < productControl.Length; i++)
                {
                    // 7 × 24 × 3600 = 604800 seconds, one week.
                    productControl[i].SetProfitAfterTimeItem(7 * 24 * 3600);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "A week passed", 0);
                break;
            case 30:
                Gem -= baseItemGem[4].basePrice;
                CashSpend += baseItemGem[4].basePrice;
                for (int i = 0; i < productControl.Length; i++)
                {
                    // 24 × 3600 = 86400 seconds.
                    productControl[i].SetProfitAfterTimeItem(24 * 3600);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "25 hours passed", 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the thieuGem popup with the open sounds.
    /// </summary>
    public void OpenThieuGem()
    {
        audioControl.OpenButtonNormal();
        audioControl.Discover(0);
        uIControl.thieuGemObj.SetActive(true);
    }

    /// <summary>
    /// OpenShop(1) opens the shop on the gem tab if it is closed. If the shop is already open, it
    /// switches to the IAP tab instead.
    /// </summary>
    public void ConfirmThieuGem()
    {
        OpenShop(1);
        uIControl.thieuGemObj.SetActive(false);
    }

    public void CloseThieuGem()
    {
        uIControl.thieuGemObj.SetActive(false);
        audioControl.OpenButtonBack();
    }

    /// <summary>
    /// Stores BuyGem(index) in ConfirmSeed and shows the gem confirm popup. Nothing is spent until
    /// ConfirmBuyItemGem runs.
    /// </summary>
    public void BuyItemGem(int index)
    {
        audioControl.BuySeed();
        ConfirmSeed = () =>
        {
            BuyGem(index);
        };
        uIControl.confirmGemObj.SetActive(true);
    }

    /// <summary>
    /// Runs the stored closure, then logs a "_yes_cash_true" event under nameCashClick.
    /// </summary>
    public void ConfirmBuyItemGem()
    {
        ConfirmSeed();
        audioControl.OpenButtonNormal();
        LogEventClickTabCash(nameCashClick, nameCashClick + "_yes_cash_true");
        uIControl.confirmGemObj.SetActive(false);
    }

    /// <summary>
    /// Closes without buying and logs the "_yes_cash_false" event under the same nameCashClick.
    /// </summary>
    public void CloseConfirmGem()
    {
        uIControl.confirmGemObj.SetActive(false);
        LogEventClickTabCash(nameCashClick, nameCashClick + "_yes_cash_false");

        audioControl.OpenButtonBack();
    }
    /// <summary>
    /// Hides the thank-you popup that follows an IAP.
    /// </summary>
    public void CloseThankGem()
    {
        uIControl.thankIap.SetActive(false);
        audioControl.OpenButtonBack();
    }

    /// <summary>
    /// Toggles the seed info panel. Closing restores gameplay and obj. Opening hides obj and shows
    /// the seed total GetSeedReset computes at that moment.
    /// </summary>
    public void OpenSeedInfo()
    {
        if (uIControl.seedInfo.activeInHierarchy)
        {
            if(!uIControl.gameplayObj.activeInHierarchy)
            uIControl.gameplayObj.SetActive(true);
            uIControl.obj.SetActive(true);
            audioControl.OpenButtonBack();
        }
        else
        {
            
            audioControl.OpenButtonNormal();
            audioControl.Discover(0);
            uIControl.obj.SetActive(false);
            double totalSeeds = GetSeedReset();
            uIControl.totalSeedReset.text = GetTextUnit(totalSeeds);
        }
        // Reads seedInfo before the flip below: when opening, product animations stop and popups
        // close; when closing, animations resume.
        if (!uIControl.seedInfo.activeInHierarchy)
        {
            ChangeActiveAnimationProduct(false);
            CloseAllPopUp();
        }
        else
        {
            ChangeActiveAnimationProduct(true);
        }
        // The final flip bases the new state on seedInfo's current visibility.
        uIControl.seedInfo.SetActive(!uIControl.seedInfo.activeInHierarchy);
    }
}
