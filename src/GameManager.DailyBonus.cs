/*
 * Runs the daily-reward calendar, box purchases, daily-mission badges, the settings, stats and
 * feedback panels, analytics events and local notifications for the GameManager. ShowDailyBonus
 * builds the calendar view and resets the slot index at a new month. ClampDaily then grants the
 * reward for the current slot and advances the index, so the reset only happens after the panel
 * has been shown. Both methods decide whether a claim is due by comparing the calendar date of
 * dataConfig.timeDailybonus with UnbiasedTime's now. Every analytics event first refreshes the
 * user properties, so each event is sent with current values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public partial class GameManager : MonoBehaviour
{
    public void BuyFreeBox()
    {
        // Free boxes held in CountFreeBox are used first. Only when none remain are boxes bought
        // with Profit, and only the paid path raises countOpenBox.
        if (CountFreeBox > 0)
        {
            CountFreeBox--;
            uIControl.itemOpenBox.Init();
            OpenBoxNormal(0);
            uIControl.ShowNoti(uIControl.boxSpr[0], "Thank you", 0);
        }
        else
        {
            // Each paid box triples the next price: with countOpenBox at 0 the price is 1e19, at 2
            // it is 1e19 * 9 = 9e19. The value is a double, so it grows without wrapping around.
            var price = Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox);

            // When Profit is short, nothing happens and no message is shown.
            if (price <= Profit)
            {
                Profit -= price;
                dataConfig.countOpenBox++;
                uIControl.itemOpenBox.Init();
                OpenBoxNormal(0);
                uIControl.ShowNoti(uIControl.boxSpr[0], "Thank you", 0);
            }
        }
    }
    public void BuyGoldBox()
    {
        // With no gold boxes held, the call buys a pack of three for 150 gems without opening any
        // of them. With boxes held, it opens one.
        if (CountGoldBox == 0)
        {
            if (Gem >= 150)
            {
                Gem -= 150;
                // CashSpend is reported by LogUserProPerties as the cash_spend user property.
                CashSpend += 150;
                CountGoldBox += 3;
                uIControl.itemOpenBoxGold.Init();
                uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
            }
            else
            {
                // Not enough gems: OpenThieuGem is called instead and no state changes.
                OpenThieuGem();
            }
        }
        else
        {
            OpenBoxNormal(1);
            CountGoldBox--;
            uIControl.itemOpenBoxGold.Init();
        }
    }

    public void BuyGoldBoxIAP(int count)
    {
        // The count is added here and openNormalBoxIAP removes one box per opening, so
        // CountGoldBox is back at its starting value once all openings have played.
        CountGoldBox += count;
        StartCoroutine(openNormalBoxIAP(count));
        uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
    }

    /// <summary>
    /// Opens one gold box per step and restarts itself after 0.5 s. A purchase of count boxes plays
    /// out as count openings spread over (count - 1) * 0.5 s; for 3 that is openings at 0, 0.5 and
    /// 1.0 s. A count of zero or below opens nothing.
    /// </summary>
    public IEnumerator openNormalBoxIAP(int count)
    {

        if (count > 0)
        {
            OpenBoxNormal(1);
            count--;
            CountGoldBox--;
            yield return new WaitForSeconds(0.5f);
            // Each step starts a new coroutine for the remaining count, and the current one then
            // ends. Stopping only the first coroutine would not stop the steps already chained
            // from it.
            StartCoroutine(openNormalBoxIAP(count));
        }

    }

    /// <summary>
    /// Sets the mission badge: green when any counted mission has reached its target, red when
    /// something is still open, and neither otherwise. Missions whose baseMission is 100 are not
    /// counted; they use a reset time instead.
    /// </summary>
    public void CheckDailyMission()
    {
        for (int i = 0; i < dataConfig.listMission.Count; i++)
        {
            if (dataConfig.listMission[i].baseMission != 100)
            {
                // A mission counts as complete when currentValue reaches the Count of the
                // baseMission entry its baseMission value indexes. For example, with a target
                // Count of 5, a currentValue of 5 or more is complete.
                if (dataConfig.listMission[i].currentValue >= baseMission[dataConfig.listMission[i].baseMission].Count)
                {
                    if (uIControl.redDailyMission.activeSelf)
                    {
                        uIControl.redDailyMission.SetActive(false);
                    }
                    if (!uIControl.greenDailyMission.activeSelf)
                    {
                        uIControl.greenDailyMission.SetActive(true);
                    }

                    // Any single completed mission decides the result, so green takes precedence
                    // over everything checked below.
                    return;
                }
            }
        }
        // No mission is complete at this point. The list is walked in order, and the first counted
        // mission, or the first 100-type mission whose reset time has arrived, turns red on. A
        // 100-type mission whose reset time is still in the future is skipped.
        for (int j = 0; j < dataConfig.listMission.Count; j++)
        {
            if (dataConfig.listMission[j].baseMission != 100)
            {
                if (!uIControl.redDailyMission.activeSelf)
                {
                    uIControl.redDailyMission.SetActive(true);
                }
                if (uIControl.greenDailyMission.activeSelf)
                {
                    uIControl.greenDailyMission.SetActive(false);
                }

                return;
            }
            else
            {
                if (System.DateTime.Compare(ReadTimestamp(dataConfig.listMission[j].timeReset), UnbiasedTime.Instance.Now()) <= 0)
                {
                    if (!uIControl.redDailyMission.activeSelf)
                    {
                        uIControl.redDailyMission.SetActive(true);
                    }
                    if (uIControl.greenDailyMission.activeSelf)
                    {
                        uIControl.greenDailyMission.SetActive(false);
                    }

                    return;
                }
            }
        }

        // Reached when the list is empty, or when every mission is 100-type with a future reset
        // time; both badges are then hidden.
        if (uIControl.redDailyMission.activeSelf)
        {
            uIControl.redDailyMission.SetActive(false);
        }
        if (uIControl.greenDailyMission.activeSelf)
        {
            uIControl.greenDailyMission.SetActive(false);
        }
    }

    public void CheckRedDaily()
    {
        // A claim is due when none was ever recorded or the stored claim's calendar date differs
        // from today's. A clock moved backwards to an earlier date therefore also makes a claim
        // due.
        if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeDailybonus).Date)
        {
            if (!uIControl.notiRedDailyBonus.activeSelf)
            {
                uIControl.notiRedDailyBonus.SetActive(true);
            }
        }
        else
        {
            if (uIControl.notiRedDailyBonus.activeSelf)
            {
                uIControl.notiRedDailyBonus.SetActive(false);
            }
        }
    }

    public void ShowDailyBonus()
    {
        // indexAds is a counter shared with OpenSetting and OpenFeedBack. Whenever it is 35 or
        // more after being raised, showAdsthuong is called.
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 35)
        {
            AdsControl.Instance.showAdsthuong();
        }
        // Panel setup runs only when the panel is not already visible. The calendar refresh
        // further below runs separately from it.
        if (!uIControl.dailyBonusObj.activeSelf)
        {
            CloseAllPopUp();
            audioControl.OpenButtonNormal();
            ChangeActiveAnimationProduct(false);
            uIControl.dailyBonusObj.SetActive(true);
            uIControl.obj.SetActive(false);
            uIControl.gameplayObj.SetActive(false);
            if (uIControl.notiRedDailyBonus.activeSelf)
            {
                uIControl.notiRedDailyBonus.SetActive(false);
            }
            // The online and offline reward objects are switched from the current reachability
            // each time the panel opens.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (uIControl.onRewardObj.activeSelf)
                {
                    uIControl.onRewardObj.SetActive(false);
                }
                if (!uIControl.offRewardObj.activeSelf)
                {
                    uIControl.offRewardObj.SetActive(true);
                }
            }
            else
            {
                if (!uIControl.onRewardObj.activeSelf)
                {
                    uIControl.onRewardObj.SetActive(true);
                }
                if (uIControl.offRewardObj.activeSelf)
                {
                    uIControl.offRewardObj.SetActive(false);
                }
            }
            if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeDailybonus).Date)
            {
                // Slots run from 0 to 23, so the claim button is offered only while a claim is due
                // and a slot remains, or a new month is about to restart them below.
                if (dataConfig.indexDailyBonus <= 23 || UnbiasedTime.Instance.Now().Month != ReadTimestamp(dataConfig.timeDailybonus).Month)
                {
                    uIControl.btnClaimDailyBonus.Play("btclaimon");
                }
                else
                {
                    uIControl.btnClaimDailyBonus.Play("btclaimoff");
                }
            }
            else
            {
                uIControl.btnClaimDailyBonus.Play("btclaimoff");
            }
        }
        // The calendar is rebuilt on the first open in a session (OpenDaily false), or on any open
        // while a claim is due. Once today's claim is made, later opens in the same session keep
        // the grid as it was.
        if (!OpenDaily || (OpenDaily && (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeDailybonus).Date)))
        {
            OpenDaily = true;
            switch (UnbiasedTime.Instance.Now().Month)
            {
                case 1:
                    uIControl.txtMonth.text = "January!";
                    break;
                case 2:
                    uIControl.txtMonth.text = "February!";
                    break;
                case 3:
                    uIControl.txtMonth.text = "March!";
                    break;
                case 4:
                    uIControl.txtMonth.text = "April!";
                    break;
                case 5:
                    uIControl.txtMonth.text = "May!";
                    break;
                case 6:
                    uIControl.txtMonth.text = "June!";
                    break;
                case 7:
                    uIControl.txtMonth.text = "July!";
                    break;
                case 8:
                    uIControl.txtMonth.text = "August!";
                    break;
                case 9:
                    uIControl.txtMonth.text = "September!";
                    break;
                case 10:
                    uIControl.txtMonth.text = "October!";
                    break;
                case 11:
                    uIControl.txtMonth.text = "November!";
                    break;
                case 12:
                    uIControl.txtMonth.text = "December!";
                    break;
            }

            // This is the only place the slot index returns to 0, on the first use or when the
            // month differs from the last claim's. A player who filled all 24 slots can claim
            // again only after this panel has been opened in a new month.
            if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Month != ReadTimestamp(dataConfig.timeDailybonus).Month)
            {
                dataConfig.indexDailyBonus = 0;
                dataConfig.buyMonthPack = false;
            }
            // Slots below the index are marked collected, and the slot at the index and all later
            // slots are unmarked.
            for (int i = 0; i < uIControl.collectedDaily.Length; i++)
            {
                if (i < dataConfig.indexDailyBonus)
                {
                    if (!uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(true);
                    }
                }
                else if (i == dataConfig.indexDailyBonus)
                {
                    if (uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(false);
                    }
                    // While a claim is due, the slot at the index is today's, so the "tomorrow"
                    // marker goes on the next slot. For example, index 5 puts it on slot 6, and it
                    // is hidden from index 22 on. After today's claim the index has already
                    // advanced, so the marker sits on the index slot itself and is hidden from
                    // index 23 on.
                    if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeDailybonus).Date)
                    {
                        if (dataConfig.indexDailyBonus >= 22)
                        {
                            if (uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(true);
                            }
                            // Reparenting to the slot's parent and zeroing localPosition puts the
                            // marker at that slot's origin.
                            uIControl.tomorrow.parent = uIControl.collectedDaily[dataConfig.indexDailyBonus + 1].transform.parent;
                            uIControl.tomorrow.localPosition = new Vector3(0, 0, 0);
                        }
                    }
                    else
                    {
                        if (dataConfig.indexDailyBonus >= 23)
                        {
                            if (uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(true);
                            }
                            uIControl.tomorrow.parent = uIControl.collectedDaily[dataConfig.indexDailyBonus].transform.parent;
                            uIControl.tomorrow.localPosition = new Vector3(0, 0, 0);

                        }
                    }
                }
                else
                {
                    if (uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(false);
                    }
                }
            }

            // Month values run from 1 to 12, so baseLegendMonth is read at 0 to 11, one entry per
            // calendar month. That entry's product is the one granted by the final slot.
            uIControl.ava28.sprite = baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].defaultGroundSpr;

            int indexData = GetIndexDataZigg(baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct);
            // The final slot's frame and percentage follow the product's current level. Levels 0
            // to 3 all show the level-4 target of 2500%. Level 4 shows 20000%.
            switch (dataConfig.dataZiggProducts[indexData].index)
            {
                case 0:
                    uIControl.bg28.color = frameColor[3];
                    uIControl.frame28.sprite = frameSpr[1];
                    uIControl.scale28.text = "2500%";
                    break;
                case 1:
                    uIControl.bg28.color = frameColor[3];
                    uIControl.frame28.sprite = frameSpr[1];
                    uIControl.scale28.text = "2500%";
                    break;
                case 2:
                    uIControl.bg28.color = frameColor[3];
                    uIControl.frame28.sprite = frameSpr[1];
                    uIControl.scale28.text = "2500%";
                    break;
                case 3:
                    uIControl.bg28.color = frameColor[3];
                    uIControl.frame28.sprite = frameSpr[1];
                    uIControl.scale28.text = "2500%";
                    break;
                case 4:
                    uIControl.bg28.color = frameColor[4];
                    uIControl.frame28.sprite = frameSpr[2];
                    uIControl.scale28.text = "20000%";
                    break;
                default:
                    // From level 5 up, the background colour alternates with odd and even levels.
                    // The percentage grows linearly: level 7 shows baseBoots + 2 * speedBoots,
                    // formatted by GetTextUnit.
                    if (dataConfig.dataZiggProducts[indexData].index % 2 == 1)
                    {
                        uIControl.bg28.color = frameColor[4];
                    }
                    else
                    {
                        uIControl.bg28.color = frameColor[5];
                    }
                    uIControl.frame28.sprite = frameSpr[2];
                    uIControl.scale28.text = GetTextUnit(baseBoots + (dataConfig.dataZiggProducts[indexData].index - 5) * speedBoots) + "%";
                    break;
            }
        }
    }



    /// <summary>
    /// Grants the reward for the slot at indexDailyBonus, once per calendar day. Nothing happens
    /// when no claim is due or all 24 slots are used.
    /// </summary>
    public void ClampDaily()
    {
        if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeDailybonus).Date)
        {
            if (dataConfig.indexDailyBonus <= 23)
            {
                uIControl.collectedDaily[dataConfig.indexDailyBonus].SetActive(true);
                uIControl.btnClaimDailyBonus.Play("btclaimoff");
                audioControl.OpenButtonNormal();

                audioControl.GoldReach(0);
                uIControl.ShowNoti(uIControl.likeSpr, "Daily Reward Collected", 0);
                // The claim time is stored before the reward is applied, which makes a claim due
                // again only on a different date.
                dataConfig.timeDailybonus = WriteTimestamp(UnbiasedTime.Instance.Now());
                // The slots follow a repeating pattern of gems, free boxes, a timed profit grant
                // for every product, a Seed multiplier and a Profit multiplier. The amounts grow
                // across the month, for example Profit ×2 at slot 4 and ×16 at slot 22, and slot
                // 23 gives the month's legend product.
                switch (dataConfig.indexDailyBonus)
                {
                    case 0:
                        Gem += 5;
                        CashEarn += 5;
                        break;
                    case 1:
                        CountFreeBox += 2;
                        break;
                    case 2:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            // Each product receives SetProfitAfterTimeItem(14400). The slots at 8,
                            // 14 and 20 pass the same value.
                            productControl[i].SetProfitAfterTimeItem(14400);
                        }
                        break;
                    case 3:
                        Seed *= 1.4f;
                        break;
                    case 4:
                        Profit *= 2;
                        break;
                    case 5:
                        // The gem profit scale is raised by 3. Every product then recalculates its
                        // profit, and the per-second display is refreshed to reflect the change.
                        dataConfig.scaleProfitGem += 3f;
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].GetProfit();
                        }
                        ShowProfitsPerSeconds();
                        break;
                    case 6:
                        Gem += 10;
                        CashEarn += 10;
                        break;
                    case 7:
                        CountFreeBox += 3;
                        break;
                    case 8:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(14400);
                        }
                        break;
                    case 9:
                        Seed *= 1.6f;
                        break;
                    case 10:
                        Profit *= 4;
                        break;
                    case 11:
                        CountFreeBox += 10;
                        break;
                    case 12:
                        Gem += 25;
                        CashEarn += 25;
                        break;
                    case 13:
                        CountFreeBox += 5;
                        break;
                    case 14:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(14400);
                        }
                        break;
                    case 15:
                        Seed *= 1.8f;
                        break;
                    case 16:
                        Profit *= 8;
                        break;
                    case 17:
                        CountFreeBox += 15;
                        break;
                    case 18:
                        Gem += 75;
                        CashEarn += 75;
                        break;
                    case 19:
                        CountFreeBox += 8;
                        break;
                    case 20:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(14400);
                        }
                        break;
                    case 21:
                        Seed *= 2f;
                        break;
                    case 22:
                        Profit *= 16;
                        break;
                    case 23:


                        int indexData = GetIndexDataZigg(baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct);

                        // A product below level 4 jumps straight to level 4. If it was at level 0,
                        // meaning not yet owned, it also counts as newly unlocked and is removed
                        // from listLock.
                        if (dataConfig.dataZiggProducts[indexData].index <= 3)
                        {
                            if (dataConfig.dataZiggProducts[indexData].index == 0)
                            {
                                CountProductUnlock++;
                            }
                            dataConfig.dataZiggProducts[indexData].index = 4;
                            // Every cell of the product's gold grid is set to 1, marking the
                            // level-4 grid as full.
                            for (int i = 0; i < dataConfig.dataZiggProducts[indexData].gold.Length; i++)
                            {
                                dataConfig.dataZiggProducts[indexData].gold[i] = 1;
                            }

                            if (listLock.Contains(GetBaseProduct(dataConfig.dataZiggProducts[indexData].idProduct)))
                            {
                                listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[indexData].idProduct));
                            }
                        }
                        else
                        {
                            // A product already at level 4 or above rises one level. As at level
                            // 4, the grid it leaves is filled and the new level's (blue1 when odd,
                            // blue when even) starts empty.
                            dataConfig.dataZiggProducts[indexData].index++;
                            if (dataConfig.dataZiggProducts[indexData].index % 2 == 1)
                            {

                                for (int i = 0; i < dataConfig.dataZiggProducts[indexData].blue.Length; i++)
                                {
                                    dataConfig.dataZiggProducts[indexData].blue[i] = 1;
                                    dataConfig.dataZiggProducts[indexData].blue1[i] = 0;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < dataConfig.dataZiggProducts[indexData].blue.Length; i++)
                                {
                                    dataConfig.dataZiggProducts[indexData].blue[i] = 0;
                                    dataConfig.dataZiggProducts[indexData].blue1[i] = 1;
                                }
                            }
                        }
                        // Profit and boost values are recalculated for all products, since the
                        // legend product's level feeds into them.
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].GetProfit();
                            productControl[i].changeBootsValue();
                        }
                        break;
                    default:
                        break;

                }
                // The index advances only after a successful claim. After slot 23 it becomes 24,
                // and further claims do nothing until ShowDailyBonus resets it.
                dataConfig.indexDailyBonus++;
            }
        }
    }

    /// <summary>
    /// Restores the objects that ShowDailyBonus hid and resumes product animation.
    /// </summary>
    public void CloseDaily()
    {
        uIControl.dailyBonusObj.SetActive(false);
        uIControl.obj.SetActive(true);
        uIControl.gameplayObj.SetActive(true);
        ChangeActiveAnimationProduct(true);
        audioControl.OpenButtonBack();
    }
    public void OpenStats()
    {
        audioControl.OpenButtonNormal();
        uIControl.statsObj.SetActive(true);
        ChangeActiveAnimationProduct(false);
        // When gameplayObj is inactive, the GameObject that uIControl is attached to is activated.
        if (!uIControl.gameplayObj.activeSelf)
        {
            uIControl.gameObject.SetActive(true);
        }
        if (uIControl.obj.activeSelf)
        {
            uIControl.obj.SetActive(false);
        }

        uIControl.statsLevelTxt.text = dataConfig.level.ToString();
        uIControl.statsHarvestTxt.text = dataConfig.countReset.ToString();
        uIControl.statsCropTxt.text = CountProductUnlock.ToString();
        // profitEarn is formatted by GetTextUnit, the same formatter used for the legend slot's
        // percentage.
        uIControl.statsGoldTxt.text = GetTextUnit(dataConfig.profitEarn);
    }
    public void CloseStats()
    {
        uIControl.statsObj.SetActive(false);
        ChangeActiveAnimationProduct(true);
        audioControl.OpenButtonBack();
        if (!uIControl.obj.activeSelf)
        {
            uIControl.obj.SetActive(true);
        }
    }

    public void OpenSetting()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 35)
        {
            AdsControl.Instance.showAdsthuong();
        }
        audioControl.OpenButtonNormal();
        uIControl.settingObj.SetActive(true);
        // The sliders are filled from PlayerPrefs keys "mussic" and "sound", defaulting to 1.
        // ChangeMusic and ChangeSound write the same keys, so the spellings must match in both
        // places.
        uIControl.musicSlider.value = PlayerPrefs.GetFloat("mussic", 1);
        uIControl.soundSlider.value = PlayerPrefs.GetFloat("sound", 1);
        ChangeActiveAnimationProduct(false);
        uIControl.obj.SetActive(false);
        uIControl.gameplayObj.SetActive(false);
    }

    public void OpenFeedBack()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 35)
        {
            AdsControl.Instance.showAdsthuong();
        }
        audioControl.OpenButtonNormal();
        uIControl.panelFeedBack.SetActive(true);
        // The feedback panel loads the same slider values as the settings panel.
        uIControl.musicSlider.value = PlayerPrefs.GetFloat("mussic", 1);
        uIControl.soundSlider.value = PlayerPrefs.GetFloat("sound", 1);
        ChangeActiveAnimationProduct(false);
        uIControl.obj.SetActive(false);
        uIControl.gameplayObj.SetActive(false);
    }

    public void CloseFeedBack()
    {
        uIControl.panelFeedBack.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
        audioControl.OpenButtonBack();
        uIControl.gameplayObj.SetActive(true);
    }

    public void CloseExitGame()
    {
        uIControl.panelExitGame.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
        audioControl.OpenButtonBack();
        uIControl.gameplayObj.SetActive(true);
    }

    public void CloseSetting()
    {
        uIControl.settingObj.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
        audioControl.OpenButtonBack();
        uIControl.gameplayObj.SetActive(true);
    }
    public void ChangeSound()
    {
        // The slider value is saved before being applied, so the level survives a restart.
        PlayerPrefs.SetFloat("sound", uIControl.soundSlider.value);
        audioControl.ChangeSound(uIControl.soundSlider.value);
    }
    public void ChangeMusic()
    {
        PlayerPrefs.SetFloat("mussic", uIControl.musicSlider.value);
        audioControl.ChangeMusic(uIControl.musicSlider.value);
    }

    /// <summary>
    /// Adds one to both online-time counters every second for as long as the coroutine runs.
    /// WaitForSeconds uses scaled time, so a slowed or paused timeScale slows or stops the count.
    /// </summary>
    IEnumerator CountTimeOnline()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            dataConfig.timeOnline++;
            listGroundData.timeOnline++;
        }
    }

    public void LogEventReset()
    {
        // The user properties are refreshed before each event is logged, so the event carries the
        // current state.
        LogUserProPerties();

        // Firebase parameters here are all strings, so numbers are converted with ToString. The
        // times come from listGroundData, while LogEventIAP reads them from dataConfig.
        Parameter[] parameter =
         {
            new Parameter("player_level", dataConfig.level.ToString()),
            new Parameter("played_time", listGroundData.timeOpen.ToString()),
            new Parameter("time_reset", dataConfig.countReset.ToString()),
            new Parameter("total_ads_view", listGroundData.countAds.ToString()),
            new Parameter("play_online_time", listGroundData.timeOnline.ToString()),
            new Parameter("play_offline_time", listGroundData.timeOffline.ToString())
        };
        FirebaseAnalytics.LogEvent("reset", parameter);
    }

    public void LogEvenCash(string type)
    {
        LogUserProPerties();
        Parameter[] parameter =
         {
            new Parameter("type", type)
        };
        FirebaseAnalytics.LogEvent("cash_in_game", parameter);
    }

    public void LogEvenAds(string status, string type)
    {
        LogUserProPerties();
        Parameter[] parameter =
        {
            new Parameter("status", status),
            new Parameter("type", type),
        };
        FirebaseAnalytics.LogEvent("ads", parameter);
    }

    public void LogEventIAP(string id)
    {
        LogUserProPerties();
        Parameter[] parameter =
           {
            new Parameter("iap_type", id),
            new Parameter("play_online_time", dataConfig.timeOnline.ToString()),
            new Parameter("play_offline_time", dataConfig.timeOffline.ToString())
        };
        FirebaseAnalytics.LogEvent("iap", parameter);
    }

    public void LogEventClickButtonSale(string id, string name)
    {
        LogUserProPerties();
        Parameter[] parameter =
         {
            new Parameter("Click_Button_sale", id),
            new Parameter("Test_icon", name)
        };
        FirebaseAnalytics.LogEvent("Click_Button_sale", parameter);
    }

    public void LogEventClickTabItem(string id)
    {
        LogUserProPerties();
        Parameter[] parameter =
        {
            new Parameter("id", id),
        };
        FirebaseAnalytics.LogEvent("Item_Tab", parameter);
    }

    public void LogEventClickTabIap(string id)
    {
        LogUserProPerties();
        Parameter[] parameter =
        {
            new Parameter("id", id),
        };
        FirebaseAnalytics.LogEvent("IAP_Tab", parameter);
    }

    public void LogEventClickTabCash(string id, string status)
    {
        LogUserProPerties();
        Parameter[] parameter =
       {
            new Parameter("id", id),
            new Parameter("status", status),
        };
        FirebaseAnalytics.LogEvent("Cash_Tab", parameter);
    }

    public void LogEventOpenGame()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("open_game");
    }

    /// <summary>
    /// Sets eleven user properties from the saved configuration and the cash counters. Each event
    /// method calls this before it logs.
    /// </summary>
    public void LogUserProPerties()
    {
        //player_level
        FirebaseAnalytics.SetUserProperty("player_level", dataConfig.level.ToString());
        FirebaseAnalytics.SetUserProperty("reset_time", dataConfig.countReset.ToString());
        FirebaseAnalytics.SetUserProperty("click_sale", dataConfig.countClickSale.ToString());
        FirebaseAnalytics.SetUserProperty("iap_time", dataConfig.countIap.ToString());
        FirebaseAnalytics.SetUserProperty("start_time", dataConfig.countStartTime.ToString());
        FirebaseAnalytics.SetUserProperty("play_online_time", dataConfig.timeOnline.ToString());
        FirebaseAnalytics.SetUserProperty("play_offline_time", dataConfig.timeOffline.ToString());
        FirebaseAnalytics.SetUserProperty("tur_step", dataConfig.indexTur.ToString());
        FirebaseAnalytics.SetUserProperty("cash_purchase", CashPurchase.ToString());
        FirebaseAnalytics.SetUserProperty("cash_earn", CashEarn.ToString());
        FirebaseAnalytics.SetUserProperty("cash_spend", CashSpend.ToString());
    }
    /// <summary>
    /// Opens a store listing through the market URI scheme.
    /// </summary>
    public void OpenMoreGame()
    {
        Application.OpenURL("market://details?id=com.example.stickfight&referrer=utm_source%3DIdle_Bud_Farm");
    }

    /// <summary>
    /// Index 0 opens the store page and index 1 hides the update popup. Any other index does
    /// nothing.
    /// </summary>
    public void UpdateGameNow(int index)
    {
        if (index == 0)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.idlefarm");
        }
        else if (index == 1)
        {
            popupUpdateGame.SetActive(false);
        }
    }
    public void ExitGame()
    {
        Application.Quit();
    }



    public void CommingSoon()
    {
        audioControl.OpenButtonNormal();
        uIControl.ShowNoti(uIControl.likeSpr, "Coming Soon!", 1);
        audioControl.GoldReach(2);
    }


    /// <summary>
    /// Schedules a local notification after the delay t, then stores its returned id in PlayerPrefs
    /// under key so that CancelNoti can find it. A second call with the same key overwrites the
    /// stored id, so only the latest notification stays reachable by that key.
    /// </summary>
    public void CallNoti(TimeSpan t, string txt, string key)
    {
        int notificationId = NotificationManager.SendWithAppIcon(t, "Idle Bud Farming", txt,
        new Color(0, 0.6f, 1), NotificationIcon.Message);
        PlayerPrefs.SetInt(key, notificationId);
    }

    public void CancelNoti(string key)
    {
        // For a key that was never stored, PlayerPrefs.GetInt returns 0, and that 0 is what is
        // passed to Cancel.
        NotificationManager.Cancel(PlayerPrefs.GetInt(key));
    }
}
