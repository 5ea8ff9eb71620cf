/*
 * Sets up GameManager's saved state at startup and adds a ground's upgrade entries when it is
 * unlocked. Awake runs first: it sets the static Instance and picks a background sprite from the
 * UTC hour. It then either reads the "data" and "dataconfig" PlayerPrefs JSON or builds default
 * upgrade lists and timers, and sorts baseProducts into quality lists. Start, which Unity calls
 * after Awake, works from those two objects: it works out capped offline seconds, resumes
 * countdowns whose stored end time is still ahead, and initialises each ground. It then shows
 * either the offline-earnings popup with the UI for the current mission step (dataConfig.indexTur)
 * or the reset harvest screen. UnlockGround appends one ground's gold and seed entries to the same
 * two lists that Awake fills, re-sorts them and calls CheckUpgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Unity calls Awake before Start, so everything Start reads (listGroundData, dataConfig and
    /// the quality lists) must be ready when this method returns. Most of its work is choosing
    /// between building fresh defaults and loading the saved JSON.
    /// </summary>
    public void Awake()
    {
        // Instance is assigned before anything else, so calls made later through Instance, such as
        // Instance.ShowProfitsPerSeconds in Start, reach this object.
        Instance = this;
        // The check uses the UTC hour, not the device's local hour. For example, 16:00 UTC selects
        // bgDem and 09:00 UTC selects bgNgay, whatever the player's time zone.
        if ( DateTime.UtcNow.Hour >= 15 )
        {
            bg.GetComponent<SpriteRenderer>().sprite = bgDem;
        }
        else
        {
            bg.GetComponent<SpriteRenderer>().sprite = bgNgay;
        }
        // These three runtime flags are reset on every launch, whether the save data is fresh or
        // loaded.
        ShowAds = false;
        stateGame = StateGame.normal;
        stateUpgrade = StateUpgrade.one;
        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch runs on
        // a first launch and builds the default upgrade lists. A saved game takes the else branch
        // instead.
        if (PlayerPrefs.GetString("data") == string.Empty)
        {
            listGroundData = new ListGroundData();
            listGroundData.maxIndexScaleAllProfit = 6;
            // Builds 11 gold-state entries for baseItemScaleAllProfit, so startlevelPrice and
            // startlevelValueItem need at least 5 elements and level needs at least 6.
            for (int i = 0; i < 11; i++)
            {
                StructItemList structItemList = new StructItemList();
                structItemList.idItem = baseItemScaleAllProfit.idTypeItem;
                structItemList.state = BaseItem.State.gold;
                
                // The first five entries copy fixed start prices and values and leave index at its
                // default. The last six use a geometric price curve.
                if (i < 5)
                {
                    structItemList.price = baseItemScaleAllProfit.startlevelPrice[i];
                    structItemList.value = baseItemScaleAllProfit.startlevelValueItem[i];
                }
                else
                {
                    // Price grows by scaleValue for each step past the fifth entry. For example, i
                    // = 7 gives basePrice * scaleValue^2, value level[2] and index 2; i = 10 gives
                    // scaleValue^5 and index 5.
                    structItemList.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue, i - 5);
                    structItemList.value = baseItemScaleAllProfit.level[i-5];
                    structItemList.index = i - 5;
                }
                listGroundData.structItemList.Add(structItemList);
            }

            // One entry is added per element of startlevelValueItem, so startlevelPrice must be at
            // least as long. Here index is simply the position in the array.
            for (int i = 0; i < baseItemCutAllTime.startlevelValueItem.Length; i++)
            {
                StructItemList structItemList = new StructItemList();
                structItemList.idItem = baseItemCutAllTime.idTypeItem;
                structItemList.state = BaseItem.State.gold;
                structItemList.index = i;
                structItemList.price = baseItemCutAllTime.startlevelPrice[i];
                structItemList.value = baseItemCutAllTime.startlevelValueItem[i];
                listGroundData.structItemList.Add(structItemList);
            }

            for (int i = 0; i < baseItemPowerSeed.startlevelValueItem.Length; i++)
            {
                StructItemList structItemList = new StructItemList();
                structItemList.idItem = baseItemPowerSeed.idTypeItem;
                structItemList.state = BaseItem.State.gold;
                structItemList.index = i;
                structItemList.price = baseItemPowerSeed.startlevelPrice[i];
                structItemList.value = baseItemPowerSeed.startlevelValueItem[i];
                listGroundData.structItemList.Add(structItemList);
            }

            // List.Sort with no comparer orders entries by StructItemList's own comparison.
            // Sorting after all three groups are added means the final order follows that
            // comparison, not the order the entries were added.
            listGroundData.structItemList.Sort();




            listGroundData.maxIndexScaleAllProfitSeed = 10;
            // Builds 11 seed-state entries for baseScaleAllProfitsSeed, so level needs at least 10
            // elements.
            for (int i = 0; i < 11; i++)
            {
                StructItemList structItemList = new StructItemList();
                structItemList.idItem = baseScaleAllProfitsSeed.idTypeItem;
                structItemList.state = BaseItem.State.seed;
                // Only i = 0 uses the fixed start price and value. Every later entry gets a
                // computed price, value level[i-1] and index i-1.
                if (i < 1)
                {
                    structItemList.price = baseScaleAllProfitsSeed.startlevelPrice[i];
                    structItemList.value = baseScaleAllProfitsSeed.startlevelValueItem[i];
                }
                else
                {
                    // With i at most 10, (i - 1) % 13 equals i - 1 and runs from 0 to 9. Only the
                    // first two branches below are taken during this loop.
                    if ((i - 1) % 13 < 6)
                    {
                        structItemList.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue, i - 1);

                    }
                    else if ((i - 1) % 13 >= 6 && ((i-1) % 13) <10)
                    {
                        // For i from 7 to 10 the exponent is i, not i-1. The exponent therefore
                        // jumps from 5 at i = 6 to 7 at i = 7, so i = 8 costs basePrice *
                        // scaleValue^8.
                        structItemList.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue, i);
                    }
                    else 
                    {
                        structItemList.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue, i + 1);

                    }


                    // The value comes from level[i-1], not from the exponent used for the price,
                    // so value steps stay evenly spaced even where the price skips a power.
                    structItemList.value = baseScaleAllProfitsSeed.level[i-1];
                    structItemList.index = i -1;
                }
          
                listGroundData.itemSeedList.Add(structItemList);
            }

            // Seed counterpart of the power-seed loop above: one entry per startlevelValueItem
            // element, tagged with the seed state.
            for (int i = 0; i < basePowerSeedSeed.startlevelValueItem.Length; i++)
            {
                StructItemList structItemList = new StructItemList();
                structItemList.idItem = basePowerSeedSeed.idTypeItem;
                structItemList.state = BaseItem.State.seed;
                structItemList.index = i;
                structItemList.price = basePowerSeedSeed.startlevelPrice[i];
                structItemList.value = basePowerSeedSeed.startlevelValueItem[i];
                listGroundData.itemSeedList.Add(structItemList);
            }
            // itemSeedList is sorted separately from structItemList, by the same StructItemList
            // comparison.
            listGroundData.itemSeedList.Sort();
        }
        else
        {
            // A saved game replaces the whole object with the deserialized JSON, so none of the
            // default lists above are rebuilt for it.
            listGroundData = JsonUtility.FromJson<ListGroundData>(PlayerPrefs.GetString("data"));
        }
        // Same first-launch test for the config. All four timestamps are set to the current
        // unbiased time.
        if (PlayerPrefs.GetString("dataconfig") == string.Empty)
        {
            dataConfig = new DataConfig();
            // Start treats each timer as running only when its stored time is more than one second
            // ahead of now. Setting it to now therefore leaves every countdown inactive on a fresh
            // config.
            dataConfig.timeClound = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeLoa = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeRainBow = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeThungRac = WriteTimestamp(UnbiasedTime.Instance.Now());


            // Adds one DataZiggProduct per baseProducts element, in the same order and with index
            // 0. The loop below relies on this order, pairing dataZiggProducts[i] with
            // baseProducts[i].
            for (int i = 0; i < baseProducts.Length; i++)
            {
                DataZiggProduct dataZiggProduct = new DataZiggProduct();
                dataZiggProduct.idProduct = baseProducts[i].idProduct;
                dataZiggProduct.index = 0;
                dataConfig.dataZiggProducts.Add(dataZiggProduct);
            }
        }
        else
        {
            dataConfig = JsonUtility.FromJson<DataConfig>(PlayerPrefs.GetString("dataconfig"));
        }



        // The five product lists are rebuilt on every Awake from baseProducts and the loaded
        // config, so they are never read from the save.
        listComon = new List<BaseProduct>();
        listUnComon = new List<BaseProduct>();
        listRare = new List<BaseProduct>();
        listLegendary = new List<BaseProduct>();
        listLock = new List<BaseProduct>();
        for (int i = 0; i < baseProducts.Length; i++)
        {
            // qualityItem 0, 1, 2 or 3 puts a product into exactly one quality list. Any other
            // value skips the product, so it lands in neither a quality list nor listLock.
            switch (baseProducts[i].qualityItem)
            {
                case 0:
                    listComon.Add(baseProducts[i]);
                    // A product goes into listLock when its paired config entry has index 0, or
                    // whenever the config has no entries at all. A non-empty dataZiggProducts must
                    // have at least baseProducts.Length entries, or the indexer throws.
                    if (dataConfig.dataZiggProducts.Count != 0)
                    {
                        if (dataConfig.dataZiggProducts[i].index == 0)
                        {
                            listLock.Add(baseProducts[i]);
                        }
                    }
                    else
                    {
                        listLock.Add(baseProducts[i]);
                    }
                    break;
                case 1:
                    listUnComon.Add(baseProducts[i]);
                    if (dataConfig.dataZiggProducts.Count != 0)
                    {
                        if (dataConfig.dataZiggProducts[i].index == 0)
                        {
                            listLock.Add(baseProducts[i]);
                        }
                    }
                    else
                    {
                        listLock.Add(baseProducts[i]);
                    }
                    break;
                case 2:
                    listRare.Add(baseProducts[i]);
                    if (dataConfig.dataZiggProducts.Count != 0)
                    {
                        if (dataConfig.dataZiggProducts[i].index == 0)
                        {
                            listLock.Add(baseProducts[i]);
                        }
                    }
                    else
                    {
                        listLock.Add(baseProducts[i]);
                    }
                    break;
                case 3:
                    listLegendary.Add(baseProducts[i]);
                    if (dataConfig.dataZiggProducts.Count != 0)
                    {
                        if (dataConfig.dataZiggProducts[i].index == 0)
                        {
                            listLock.Add(baseProducts[i]);
                        }
                    }
                    else
                    {
                        listLock.Add(baseProducts[i]);
                    }
                    break;
                // Products with an unrecognised quality are left out of every list.
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Adds one ground's entries to both upgrade lists. index is used directly as an array index
    /// into baseItemAuto, baseItemSaleUpgrade, baseItemScale1Profit, baseSaleUpgradeSeed and
    /// baseupgradeProfit, so it must be in range for each. Nothing checks for existing entries, so
    /// each call appends a full new set.
    /// </summary>
    public void UnlockGround(int index)
    {
        //unlock data khi mua ground
        //auto 
        StructItemList autoItem = new StructItemList();
        autoItem.idItem = baseItemAuto.idTypeItem;
        autoItem.state = BaseItem.State.gold;
        autoItem.index = index;
        autoItem.price = baseItemAuto.startlevelPrice[index];
        autoItem.value = baseItemAuto.startlevelValueItem[index];
        listGroundData.structItemList.Add(autoItem);
        // salaupgrade
        StructItemList saleUpgradeItem = new StructItemList();
        saleUpgradeItem.idItem = baseItemSaleUpgrade.idTypeItem;
        saleUpgradeItem.state = BaseItem.State.gold;
        // The sale upgrade's index is the start value cast to int, not the ground index. For
        // example, a start value of 2.0 gives index 2, and a fractional value is truncated.
        saleUpgradeItem.index = (int)baseItemSaleUpgrade.startlevelValueItem[index];
        saleUpgradeItem.price = baseItemSaleUpgrade.startlevelPrice[index];
        saleUpgradeItem.value = baseItemSaleUpgrade.startlevelValueItem[index];
        listGroundData.structItemList.Add(saleUpgradeItem);
        // profic per ground
        for (int j = 0; j < baseItemScale1Profit[index].level.Length; j++)
        {
            StructItemList profitItem = new StructItemList();
            profitItem.idItem = baseItemScale1Profit[index].idTypeItem;
            profitItem.state = BaseItem.State.gold;
            profitItem.index = index;
            // Adds one entry per level element with a geometric price. For example, j = 0 costs
            // basePrice and j = 2 costs basePrice * scaleValue^2, each using value level[j] and
            // the ground's index.
            profitItem.price = baseItemScale1Profit[index].basePrice * Math.Pow(baseItemScale1Profit[index].scaleValue, j);
            profitItem.value = baseItemScale1Profit[index].level[j];
            listGroundData.structItemList.Add(profitItem);
        }

        // An extra entry for the same item type, using the first fixed start price and value. It
        // sits in the list next to the computed levels and is ordered by the Sort that follows.
        StructItemList startProfitItem = new StructItemList();
        startProfitItem.idItem = baseItemScale1Profit[index].idTypeItem;
        startProfitItem.state = BaseItem.State.gold;
        startProfitItem.index = index;
        startProfitItem.price = baseItemScale1Profit[index].startlevelPrice[0];
        startProfitItem.value = baseItemScale1Profit[index].startlevelValueItem[0];
        listGroundData.structItemList.Add(startProfitItem);
        // The gold list is sorted once here, after all of this ground's gold entries are in place.
        // The seed list is sorted separately at the end.
        listGroundData.structItemList.Sort();
        // As with the gold sale upgrade, the seed version's index is the start value cast to int.
        StructItemList saleUpgradeSeedItem = new StructItemList();
        saleUpgradeSeedItem.idItem = baseSaleUpgradeSeed.idTypeItem;
        saleUpgradeSeedItem.state = BaseItem.State.seed;
        saleUpgradeSeedItem.index = (int)baseSaleUpgradeSeed.startlevelValueItem[index];
        saleUpgradeSeedItem.price = baseSaleUpgradeSeed.startlevelPrice[index];
        saleUpgradeSeedItem.value = baseSaleUpgradeSeed.startlevelValueItem[index];
        listGroundData.itemSeedList.Add(saleUpgradeSeedItem);

        // The loop runs over the length of startlevelPrice but reads startlevelValueItem[j], so
        // that array must be at least as long.
        for (int j = 0; j < basex31Profits.startlevelPrice.Length; j++)
        {
            // startlevelValueItem is used here as a ground number. Only entries whose truncated
            // value equals index are added. For example, values {1, 2, 2} with index 2 add two
            // entries, and index 3 adds none.
            if ((int)basex31Profits.startlevelValueItem[j] == index)
            {

                StructItemList x3ProfitItem = new StructItemList();
                x3ProfitItem.idItem = basex31Profits.idTypeItem;
                x3ProfitItem.state = BaseItem.State.seed;
                x3ProfitItem.index = (int)basex31Profits.startlevelValueItem[j];
                x3ProfitItem.price = basex31Profits.startlevelPrice[j];
                // The value of these entries is always the constant 3, whatever the configured
                // start value.
                x3ProfitItem.value = 3;
                listGroundData.itemSeedList.Add(x3ProfitItem);
            }
        }

        // Adds one seed entry per startlevelPrice element of this ground's baseupgradeProfit,
        // using the position in the array as the index.
        for (int i = 0; i < baseupgradeProfit[index].startlevelPrice.Length; i++)
        {
            StructItemList upgradeProfitItem = new StructItemList();
            upgradeProfitItem.idItem = baseupgradeProfit[index].idTypeItem;
            upgradeProfitItem.state = BaseItem.State.seed;
            upgradeProfitItem.index = i;
            upgradeProfitItem.price = baseupgradeProfit[index].startlevelPrice[i];
            upgradeProfitItem.value = baseupgradeProfit[index].startlevelValueItem[i];
            listGroundData.itemSeedList.Add(upgradeProfitItem);
        }
        listGroundData.itemSeedList.Sort();
        // CheckUpgrade runs after both lists are re-sorted, so it sees the new ground's entries.
        CheckUpgrade();
        // Only when the mission step is exactly 9 does unlocking a ground advance it to 10 and
        // show the step-10 text. Start sets the same text for case 10 when it restores the UI.
        if ( dataConfig.indexTur == 9 )
        {
            audioControl.misionSource.Play();
            dataConfig.indexTur = 10;
            uIControl.missionTxt.text = "Unlock plot 6 to go to the Market!";
            uIControl.txtMissionAnim.Play();
        }
    }

    /// <summary>
    /// Unity calls Start after Awake, so listGroundData and dataConfig are already loaded or built
    /// when this runs. The order of steps matters: offline seconds are computed before the grounds
    /// are initialised, and the counters and profit are refreshed after that.
    /// </summary>
    private void Start()
    {
        // Offline seconds stay 0 unless a saved lastTime exists. The value is used only in the
        // non-reset branch when grounds are initialised.
        double timeGetOffline = 0;
        // The trash object index comes from the "trash" PlayerPrefs key, which GetInt reads as 0
        // when missing. ThungRac must have an element at that index once the mission step is past
        // 4.
        if (dataConfig.indexTur > 4)
        {
            ThungRac[PlayerPrefs.GetInt("trash")].gameObject.SetActive(true);
        }
        // Keeps the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Assigning these values to themselves goes through their setters where they are
        // properties, so whatever those setters update runs once at startup. The same pattern is
        // used for Profit, Gem and the box counts further down.
        Seed = Seed;
        PowerSeedBonus = PowerSeedBonus;
        // Elapsed time since the saved lastTime is measured with UnbiasedTime, not DateTime, for
        // both the offline payout and the countdown timers.
        if (listGroundData.lastTime != string.Empty)
        {
            TimeSpan delta = UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(listGroundData.lastTime));
            // Gaps under 6 seconds pay nothing and gaps over 8 hours are capped at 28800 seconds.
            // For example, 3 hours gives 10800 seconds, 10 hours gives 28800, and 4 seconds gives
            // 0.
            if ( delta.TotalSeconds < 6 )
            {
                timeGetOffline = 0;
            }
            else if ( delta.TotalHours > 8 )
            {
                timeGetOffline = 8 * 60 * 60;
            }
            else 
            {
                timeGetOffline = delta.TotalSeconds;
            }
        }

        // Each timer stores its end time. The remaining time is that end time minus now, so a
        // positive value means the effect is still running.
        if (dataConfig.timeClound != string.Empty)
        {
            // For example, an end time 90 minutes ahead gives a remaining time that is shown as
            // 01:30:00 in both labels.
            TimeSpan deltatime = ReadTimestamp(dataConfig.timeClound).Subtract(UnbiasedTime.Instance.Now());
            if (deltatime.TotalSeconds > 1)
            {
                timeCountCloud = deltatime;
                uIControl.rainCountObj.SetActive(true);
                uIControl.rainCountObjOnAsk.SetActive(true);

                // A stored scale of 0 is treated as unset and replaced with 2 before it is copied
                // into scaleCloud.
                if (dataConfig.scaleCloud == 0)
                {
                    dataConfig.scaleCloud = 2;
                }
                scaleCloud = dataConfig.scaleCloud;
                animMayBom.gameObject.SetActive(true);
                animMayBom.SetInteger("type", 1);
                Debug.Log(1);
                uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                // Starting the coroutine by its string name needs a method named CountDownCloud on
                // this class. It also lets the coroutine be stopped later with StopCoroutine using
                // the same name.
                StartCoroutine("CountDownCloud");
            }
            else
            {
                // When the timer has expired (one second or less remaining), the countdown UI is
                // hidden and the multiplier drops back to 1.
                timeCountCloud = TimeSpan.Zero;
                uIControl.rainCountObj.SetActive(false);
                uIControl.rainCountObjOnAsk.SetActive(false);
                animMayBom.SetInteger("type", 0);
                scaleCloud = 1;
                Debug.Log(2);
            }

        }
        if (dataConfig.timeLoa != string.Empty)
        {
            TimeSpan deltatime = ReadTimestamp(dataConfig.timeLoa).Subtract(UnbiasedTime.Instance.Now());
            if (deltatime.TotalSeconds > 1)
            {
                timeCountLoa = deltatime;
                uIControl.loaCountObj.SetActive(true);
                uIControl.loaCountObjAsk.SetActive(true);
                // Same default rule as the cloud timer: a stored scaleLoa of 0 becomes 2.
                if (dataConfig.scaleLoa == 0)
                {
                    dataConfig.scaleLoa = 2;
                }
                scaleLoa = dataConfig.scaleLoa;
                animLoa.SetInteger("click", 0);
                animDai.SetInteger("click", 0);

                uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                StartCoroutine("CountDownLoa");
            }
            else
            {
                timeCountLoa = TimeSpan.Zero;
                uIControl.loaCountObj.SetActive(false);
                uIControl.loaCountObjAsk.SetActive(false);
                animLoa.SetInteger("click", 1);
                animDai.SetInteger("click", 1);
                scaleLoa = 1;
            }

        }
        // The rainbow effect uses a fixed multiplier of 3 while its timer runs and 1 once it has
        // expired. No stored scale is read.
        if (dataConfig.timeRainBow != string.Empty)
        {
            TimeSpan deltatime = ReadTimestamp(dataConfig.timeRainBow).Subtract(UnbiasedTime.Instance.Now());
            if (deltatime.TotalSeconds > 1)
            {
                timeCountRainBow = deltatime;
                uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00"); ;
                StartCoroutine("CountDownRainBow");
                if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(true);

                }

                scaleRainbow = 3;
                rainbowObj.SetActive(true);
            }
            else
            {
                timeCountRainBow = TimeSpan.Zero;
                if (uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(false);
                }
                uIControl.txtTimeRainBow.gameObject.SetActive(false);
                scaleRainbow = 1;
                rainbowObj.SetActive(false);

            }

        }
        // Both branches set the animator's type parameter to 1. Only the state passed to Play
        // differs, depending on whether the timer is still running.
        if (dataConfig.timeThungRac != string.Empty)
        {
            TimeSpan deltatime = ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
            if (deltatime.TotalSeconds > 1)
            {
                timeCountThungRac = deltatime;
                uIControl.timeThungRactxt.gameObject.SetActive(true);
                // This uses the same "trash" PlayerPrefs index as the activation above, so the
                // object being animated is the one that was enabled.
                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
                ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                Debug.Log(1);
                uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" + timeCountThungRac.Minutes.ToString("00") + ":" + timeCountThungRac.Seconds.ToString("00");
                StartCoroutine("CountDownThungRac");
            }
            else
            {
                timeCountThungRac = TimeSpan.Zero;
                uIControl.timeThungRactxt.gameObject.SetActive(false);
                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
                ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                Debug.Log(2);

            }

        }

        // Hides the rain button before mission step 6 and the high button before step 8, in case
        // they are active in the scene.
        if (uIControl.btnRainObj.activeSelf && dataConfig.indexTur < 6)
        {
            uIControl.btnRainObj.SetActive(false);
        }
        if (uIControl.btnHighObj.activeSelf && dataConfig.indexTur < 8)
        {
            uIControl.btnHighObj.SetActive(false);
        }
        // The online-time coroutine starts whichever branch below runs.
        StartCoroutine("CountTimeOnline");



        // isReset selects between a normal launch and the post-reset harvest screen. Only the
        // normal launch pays offline earnings.
        if (!isReset)
        {
            double profit = 0;
            // productControl and positionGround must have at least listGroundData.data.Count
            // elements, because both are indexed by ground position.
            for (int i = 0; i < listGroundData.data.Count; i++)
            {
                if (listGroundData.data[i].levelProduct > 0)
                {
                    // Grounds with a product level above 0 receive the offline seconds, multiplied
                    // by 5 when x5Offline is set, and the profit each returns is summed. For
                    // example, 2 hours offline with x5 passes 36000 seconds. Grounds at level 0
                    // are initialised by position only.
                    profit += productControl[i].Init(listGroundData.data[i].idProduct, timeGetOffline * (dataConfig.x5Offline ? 5 : 1));
                }
                else
                {
                    productControl[i].Init(i);
                }
                productControl[i].transform.position = positionGround[i].position;
            }
            // The offline popup and the step UI appear only when at least one ground earned
            // something. Otherwise control goes to CallSale below.
            if (profit > 0)
            {
                uIControl.gameplayObj.SetActive(false);
                uIControl.obj.SetActive(false);
                CloseAllPopUp();
                getOffline.Init(profit);
                // The same offline profit is added to two running totals, one in the config and
                // one in the ground data. The open counters in both objects are incremented as
                // well.
                dataConfig.timeOffline += profit;
                listGroundData.timeOffline += profit;
                dataConfig.countStartTime++;
                listGroundData.timeOpen++;
                LogEventOpenGame();
                // Restores the UI for the saved mission step. Steps 0 to 4 hide the currency,
                // profit and shop widgets, and steps 5 to 10 show them.
                switch (dataConfig.indexTur)
                {
                    // Steps 0 and 1 also hide the upgrade button. Step 2 turns it on, and steps 3
                    // to 10 leave it as the scene has it. Step 0 is the only step that does not
                    // play txtMissionAnim.
                    case 0:
                        uIControl.uiGem.SetActive(false);
                        uIControl.uiZigg.SetActive(false);
                        uIControl.uiProfitPerSecond.SetActive(false);
                        uIControl.uiSeed.SetActive(false);
                        uIControl.btnUpgrade.SetActive(false);
                        uIControl.btnBox.SetActive(false);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(false);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.missionImg.sprite = uIControl.missionIcon[0];
                        uIControl.missionImg.SetNativeSize();
                        uIControl.missionTxt.text = "Plant a California Kush.";
                        break;
                    case 1:
                        uIControl.uiGem.SetActive(false);
                        uIControl.uiZigg.SetActive(false);
                        uIControl.uiProfitPerSecond.SetActive(false);
                        uIControl.uiSeed.SetActive(false);
                        uIControl.btnUpgrade.SetActive(false);
                        uIControl.btnBox.SetActive(false);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(false);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[0];
                        uIControl.missionTxt.text = "Collect 10 gold.\nReward : 10 gold";
                        break;
                    case 2:
                        uIControl.uiGem.SetActive(false);
                        uIControl.uiZigg.SetActive(false);
                        uIControl.uiProfitPerSecond.SetActive(false);
                        uIControl.uiSeed.SetActive(false);
                        uIControl.btnBox.SetActive(false);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(false);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionImg.SetNativeSize();
                        uIControl.missionTxt.text = "Upgrade 5 California Kush.\nReward : 100 gold";
                        uIControl.btnUpgrade.SetActive(true);

                        break;
                    case 3:
                        uIControl.uiGem.SetActive(false);
                        uIControl.uiZigg.SetActive(false);
                        uIControl.uiProfitPerSecond.SetActive(false);
                        uIControl.uiSeed.SetActive(false);
                        uIControl.btnBox.SetActive(false);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(false);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionImg.SetNativeSize();
                        uIControl.missionTxt.text = "Unlock Second Plot.\nReward : 500 gold";
                        break;
                    case 4:
                        uIControl.uiGem.SetActive(false);
                        uIControl.uiZigg.SetActive(false);
                        uIControl.uiProfitPerSecond.SetActive(false);
                        uIControl.uiSeed.SetActive(false);
                        uIControl.btnBox.SetActive(false);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(false);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionImg.SetNativeSize();
                        uIControl.missionTxt.text = "Collect 1000 Gold. Remember to Upgrade!\nReward : 1000 gold";
                        break;
                    // From step 5 on, the gem, currency, seed, box and shop widgets are shown. The
                    // daily bonus and settings buttons stay hidden up to step 10.
                    case 5:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionTxt.text = "Automatic California Kush Production.\nReward : 50.K gold";
                        break;
                    case 6:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionTxt.text = "Make it Rain!\nReward : 50.K gold";
                        break;
                    case 7:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);

                        // The 50000 gold mission reward for step 7 is added to the saved profit
                        // here, on the first start with earnings during that step, unless the
                        // step-8 popup close credited it already.
                        if (!dataConfig.rewardTur7Paid)
                        {
                            dataConfig.rewardTur7Paid = true;
                            listGroundData.profit = Profit + 50000;
                        
                            // The labels are updated with the same sum directly, so they show the
                            // bonus before Profit itself is refreshed.
                            uIControl.ProfitTxt.text = GetTextUnit(Profit + 50000);
                            uIControl.ProfitinShopTxt.text = GetTextUnit(Profit + 50000);
                            StartCoroutine(runInitCoin());
                        }
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionTxt.text = "Collect 100k Gold. Remember to Upgrade!\nReward : 100.K gold";
                        break;
                    case 8:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionTxt.text = "Make Party!\nReward : 20.M gold";
                        break;
                    case 9:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[1];
                        uIControl.missionTxt.text = "Unlock plot 5. Remember to Upgrade!\nReward : 1.5B gold";

                        break;
                    // Step 10 shows its mission text but does not change the mission icon.
                    case 10:
                        uIControl.uiGem.SetActive(true);
                        uIControl.uiZigg.SetActive(true);
                        uIControl.uiProfitPerSecond.SetActive(true);
                        uIControl.uiSeed.SetActive(true);
                        uIControl.btnBox.SetActive(true);
                        uIControl.btndailyBonus.SetActive(false);
                        uIControl.btnSetting.SetActive(false);
                        uIControl.btnShopItem.SetActive(true);
                        uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionTxt.text = "Unlock plot 6 to go to the Market!";
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // With no offline profit, CloseGetOffLine runs only when CallSale(true) returns
                // false.
                if (!CallSale(true))
                {

                    CloseGetOffLine();
                }
            }

        }
        else
        {
            // After a reset every ground is initialised by position only, whatever its saved
            // level, and no offline profit is computed or paid.
            phaogiay.Play();
            for (int i = 0; i < listGroundData.data.Count; i++)
            {
                productControl[i].Init(i);
                productControl[i].transform.position = positionGround[i].position;
            }
            uIControl.endHarvest.gameObject.SetActive(true);
            // Shows the reset count from dataConfig.countReset and starts the harvest percentage
            // at 0% before the MoveCountHarvest coroutine runs.
            uIControl.txtCountHarvest.text = "Harvest Season #" + dataConfig.countReset;
            uIControl.txtScaleHarvest.text = "0%";
            uIControl.gameplayObj.SetActive(true);
            StartCoroutine("MoveCountHarvest");
        }
        // Both cached upgrade checks are cleared before CheckUpgrade runs, so it starts from null
        // rather than any earlier value.
        checkUpgradeSeed = null;
        checkUpgradeGold = null;
        CheckUpgrade();
        // The backing field is zeroed, then the count is raised by one for each config product
        // whose index is at least 1. For example, indices {0, 2, 1} give 2.
        countProductUnlock = 0;
        for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
        {
            if ( dataConfig.dataZiggProducts[i].index >= 1 )
            {
                CountProductUnlock++;
            }
        }

        // Copies the saved profit into Profit, including any step-7 bonus added above. Then the
        // self-assignments below refresh the other displayed values.
        Profit = listGroundData.profit;
        ProfitTotal = ProfitTotal;
        CountProductUnlock = CountProductUnlock;
        Gem = Gem;
        CountFreeBox = CountFreeBox;
        CountGoldBox = CountGoldBox;
        Instance.ShowProfitsPerSeconds();
        // GetFloat defaults to 1 when the key is missing, so a first launch starts music and sound
        // at 1. The music key is spelled "mussic" and must match wherever it is saved.
        audioControl.ChangeMusic(PlayerPrefs.GetFloat("mussic",1));
        audioControl.ChangeSound(PlayerPrefs.GetFloat("sound", 1));
        listIndexBox = new List<int>();
        boxFlyList = new List<BoxFly>();
        coinFlyList = new List<CoinFly>();
        expFlyList = new List<ExpFly>();
        gemFlyList = new List<GemFly>();
        seedFlyList = new List<SeedFly>();
        resetObjControls = new List<ResetObjControl>();
        audioControl.OpenBgGame();
        audioControl.OpenBgStart();
        CheckRedDaily();
        // The bar's fill is exp divided by 40 * (2 * level - 1). For example, level 1 needs 40 and
        // level 3 needs 200, so with a floating-point exp, 50 exp at level 3 fills a quarter of
        // the bar.
        uIControl.expControl.Change(dataConfig.level,(float)(dataConfig.exp / (40 * (2 * dataConfig.level - 1))));
        CheckactiveReset();
        // The mission button is shown only once indexOpenLastGround reaches 6.
        if ( dataConfig.indexOpenLastGround >= 6 )
        {
            uIControl.btnMissionObj.SetActive(true);
        }
        else
        {
            uIControl.btnMissionObj.SetActive(false);

        }
        CheckDailyMission();
        // Each notification key is cancelled only when its PlayerPrefs flag is non-zero. A missing
        // key reads as 0 and is left alone.
        if ( PlayerPrefs.GetInt("dailyBonus") != 0)
        {
            CancelNoti("dailyBonus");
        }
        if (PlayerPrefs.GetInt("8tieng") != 0)
        {
            CancelNoti("8tieng");
        }
        if (PlayerPrefs.GetInt("24tieng") != 0)
        {
            CancelNoti("24tieng");
        }
        if (PlayerPrefs.GetInt("48tieng") != 0)
        {
            CancelNoti("48tieng");
        }
        // timeSale is the stored show time plus two hours, minus now. For example, a sale shown 30
        // minutes ago leaves 1 hour 30 minutes, and one shown more than two hours ago gives a
        // negative span.
        timeSale = ReadTimestamp(dataConfig.timeShowSale).Add(new TimeSpan(2, 0, 0)).Subtract(UnbiasedTime.Instance.Now());

    }

}
