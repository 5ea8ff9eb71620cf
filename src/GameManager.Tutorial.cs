/*
 * Runs the staged tutorial shown once the offline popup closes, the one-second boost countdowns,
 * the trash and market flow, the upgrade and party mode toggles, and the lookup and
 * number-formatting helpers of GameManager. CloseGetOffLine reads dataConfig.indexTur twice. The
 * first pass sets HUD visibility and the mission panel for that step. The second aims
 * uIControl.buttonTur at the next target, with a callback that performs the action, pays any
 * reward and advances indexTur. Each countdown coroutine subtracts oneSeconds from its own
 * TimeSpan field and either restarts itself by name or resets its boost scale to 1. UpGradeButton,
 * ChangeToHigh and OutHigh move stateGame between normal, upgrade and high.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Firebase.Analytics;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Restores the tutorial state that matches the saved step in dataConfig.indexTur. A step value
    /// that no case matches, such as 11 after the final reset, leaves the HUD and tutorial pointer
    /// untouched; only the drone check still runs.
    /// </summary>
    public void CloseGetOffLine()
    {
        // The flag is set before any branching, so it is set for every tutorial step, including
        // steps no case handles.
        isCloseOffline = true;
        // The first switch only sets what is visible and which mission is shown. In steps 0 to 4
        // the gem, zigg, profit-per-second and seed HUD and the box, daily bonus, settings and
        // shop buttons are hidden. From step 5 these are shown, except the daily bonus and
        // settings buttons.
        switch (dataConfig.indexTur)
        {
            case 0:
                uIControl.uiGem.SetActive(false);
                uIControl.uiZigg.SetActive(false);
                uIControl.uiProfitPerSecond.SetActive(false);
                uIControl.uiSeed.SetActive(false);

                // Steps 0 and 1 also hide the upgrade button, because the player has not yet
                // reached the upgrade mission.
                uIControl.btnUpgrade.SetActive(false);
                uIControl.btnBox.SetActive(false);
                uIControl.btndailyBonus.SetActive(false);
                uIControl.btnSetting.SetActive(false);
                uIControl.btnShopItem.SetActive(false);

                uIControl.missionImg.transform.parent.gameObject.SetActive(true);
                uIControl.missionImg.sprite = uIControl.missionIcon[0];
                uIControl.missionImg.SetNativeSize();

                uIControl.missionTxt.text = "Plant a California Kush";
                break;

            // Step 1 plays the mission text animation and swaps the icon but does not call
            // SetNativeSize, unlike step 0.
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
                // Step 2 is the first step to show the upgrade button; the second switch then
                // points the tutorial hand at it.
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
                uIControl.missionTxt.text = "Unlock Second Plot.\nReward : 500 gold.";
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
                uIControl.missionTxt.text = "Collect 1000 Gold. Remember to Upgrade!\nReward : 1000 gold!";
                break;
            // Step 5 is the first step that restores the HUD. These same objects are also switched
            // on by the step-4 branch below at the moment the 1000-gold goal is met.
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

                // Step 8 is entered with the 50K reward of step 7 still to be credited here, once:
                // a start during step 7 may have credited it. The same pattern appears in the
                // step-6 handler below: write the stored profit, refresh both labels, then
                // animate the coins.
                if (!dataConfig.rewardTur7Paid)
                {
                    dataConfig.rewardTur7Paid = true;
                    listGroundData.profit = Profit + 50000;
                    uIControl.ProfitTxt.text = GetTextUnit(Profit + 50000);
                    uIControl.ProfitinShopTxt.text = GetTextUnit(Profit + 50000);
                    StartCoroutine(runInitCoin());
                }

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
        }


        // The x5Offline flag only ever turns the drone on here; nothing in this method hides it.
        if (dataConfig.x5Offline)
        {
            Drone.gameObject.SetActive(true);
        }

        // The second switch installs the tutorial pointer. buttonTur.Init(target, callback) is
        // called again inside a callback to chain a two-tap step. Step 9 has no case here, so it
        // only shows its mission text.
        switch (dataConfig.indexTur)
        {
            // Step 0 is a two-tap chain: first the locked ground of plot 0, then the first item of
            // the product picker. Only the second tap advances the step to 1.
            case 0:
                uIControl.buttonTur.Init(positionGround[0], delegate
                {
                    productControl[0].OnClickLock();
                    uIControl.buttonTur.Init(choseProductControl.itemChoseProducts[0].transform, delegate
                    {
                        choseProductControl.itemChoseProducts[0].ClickMe();
                        uIControl.txtMissionAnim.Play();
                        uIControl.missionImg.sprite = uIControl.missionIcon[0];
                        uIControl.missionTxt.text = "Collect 10 gold.\nReward : 10 gold.";
                        // The new step is stored before the hand hint is shown. A later call to
                        // this method therefore starts from step 1 even if the hint is still
                        // playing.
                        dataConfig.indexTur = 1;
                        audioControl.misionSource.Play();
                        uIControl.handMoveObj.SetActive(true);
                        uIControl.handMoveObj.transform.position = positionGround[0].position;
                        // The hand hint is destroyed four seconds after it is shown, not merely
                        // hidden.
                        Destroy(uIControl.handMoveObj, 4);
                    });
                });
                break;
            // Step 1 has no pointer, only the hand hint over plot 0. The step advances elsewhere
            // once the 10 gold are collected.
            case 1:
                uIControl.handMoveObj.SetActive(true);
                uIControl.handMoveObj.transform.position = positionGround[0].position;
                Destroy(uIControl.handMoveObj, 4);
                break;
            // Step 2 makes the pointer call UpGradeButton, which puts the products into upgrade
            // mode. The step is not advanced here.
            case 2:
                uIControl.buttonTur.Init(uIControl.btnUpgrade.transform, delegate
                {
                    UpGradeButton();
                });
                break;
            case 3:
                // The plot-1 unlock is offered only when Profit is strictly above priceUnlock[1].
                // With an equal balance the pointer is not installed. UpGradeButton repeats this
                // check when the player leaves upgrade mode.
                if (Profit > priceUnlock[1])
                {
                    uIControl.buttonTur.Init(positionGround[1], delegate
                    {
                        audioControl.misionSource.Play();
                        productControl[1].OnClickLock();
                        // The 500-gold reward is written as Profit plus 500 into
                        // listGroundData.profit, and the same sum goes into both labels. For
                        // example, a Profit of 1200 gives 1700 in the stored value and in both
                        // labels.
                        listGroundData.profit = Profit + 500;
                        uIControl.ProfitTxt.text = GetTextUnit(Profit + 500);
                        uIControl.ProfitinShopTxt.text = GetTextUnit(Profit + 500);
                        StartCoroutine(runInitCoin());
                        dataConfig.indexTur = 4;
                        Debug.Log(listGroundData.profit);
                        uIControl.missionTxt.text = "Collect 1000 Gold. Remember to Upgrade!\nReward : 1000 gold!";
                        uIControl.txtMissionAnim.Play();
                    });
                }
                break;
            // Step 4 advances to 5 during this call, without a tap, as soon as Profit is at least
            // 1000. It then reveals the HUD that step 4 had hidden in the first switch.
            case 4:
                if (Profit >= 1000)
                {
                    dataConfig.indexTur = 5;
                    uIControl.missionTxt.text = "Automatic California Kush Production.\nReward : 50.K gold";
                    uIControl.txtMissionAnim.Play();
                    uIControl.uiGem.SetActive(true);
                    uIControl.uiZigg.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnBox.SetActive(true);
                    uIControl.btnShopItem.SetActive(true);

                    // The step 4 chain is: tap the shop button, which opens shop tab 0, then tap
                    // shop item 0, which buys it and sets step 6. The rain button is shown here
                    // because step 6 points at it.
                    uIControl.buttonTur.Init(uIControl.btnShopItem.transform, delegate
                    {
                        OpenShop(0);
                        uIControl.buttonTur.Init(itemShopNormal[0].transform, delegate
                        {
                            audioControl.misionSource.Play();
                            itemShopNormal[0].Buy();
                            dataConfig.indexTur = 6;
                            uIControl.btnRainObj.SetActive(true);
                            uIControl.missionTxt.text = "Make it Rain!\nReward : 50.K gold";
                            uIControl.txtMissionAnim.Play();
                        });
                    });
                }
                break;

            // Step 5 installs the same shop-then-buy chain as step 4, but leaves the HUD and the
            // rain button as the first switch set them.
            case 5:
                uIControl.buttonTur.Init(uIControl.btnShopItem.transform, delegate
                {
                    OpenShop(0);
                    uIControl.buttonTur.Init(itemShopNormal[0].transform, delegate
                    {
                        audioControl.misionSource.Play();
                        itemShopNormal[0].Buy();
                        dataConfig.indexTur = 6;
                        uIControl.missionTxt.text = "Make it Rain!\nReward : 50.K gold";
                        uIControl.txtMissionAnim.Play();
                    });
                });
                break;
            // Step 6: tapping the rain button triggers RainClick and pays 50000 gold on top of
            // Profit. It also moves to step 7, whose 100k goal is checked the next time this
            // method runs.
            case 6:
                uIControl.buttonTur.Init(uIControl.btnRainObj.transform, delegate
                {
                    RainClick();
                    audioControl.misionSource.Play();
                    dataConfig.indexTur = 7;
                    // The reward is added to Profit as it stands at the moment of the tap. With
                    // Profit at 3000, for example, listGroundData.profit becomes 53000.
                    listGroundData.profit = Profit + 50000;
                    uIControl.ProfitTxt.text = GetTextUnit(Profit + 50000);
                    uIControl.ProfitinShopTxt.text = GetTextUnit(Profit + 50000);
                    StartCoroutine(runInitCoin());

                    uIControl.txtMissionAnim.Play();
                    uIControl.missionTxt.text = "Collect 100k Gold. Remember to Upgrade!\nReward : 100.K gold";
                });
                break;
            // Step 7 advances to 8 only once Profit reaches 100000. It then shows the party button
            // and points at it, and tapping that sets step 9 and calls CallToHigh.
            case 7:
                if (Profit >= 100000)
                {
                    dataConfig.indexTur = 8;
                    uIControl.missionTxt.text = "Make Party!\nReward : 20.M gold";
                    uIControl.txtMissionAnim.Play();
                    uIControl.btnHighObj.SetActive(true);
                    uIControl.buttonTur.Init(uIControl.btnHighObj.transform, delegate
                    {
                        audioControl.misionSource.Play();
                        uIControl.missionTxt.text = "Unlock plot 5. Remember to Upgrade!\nReward : 1.5B gold";
                        uIControl.txtMissionAnim.Play();
                        dataConfig.indexTur = 9;
                        CallToHigh();
                    });
                }
                break;
            // Step 8 installs only the party-button pointer. Its 50K reward is handled by the
            // flag-guarded block in the first switch.
            case 8:
                uIControl.buttonTur.Init(uIControl.btnHighObj.transform, delegate
                {
                    audioControl.misionSource.Play();
                    uIControl.missionTxt.text = "Unlock plot 5. Remember to Upgrade!\nReward : 1.5B gold";
                    uIControl.txtMissionAnim.Play();
                    dataConfig.indexTur = 9;
                    CallToHigh();
                });
                break;

            case 10:
                // The final step needs indexOpenLastGround of at least 6 before the reset pointer
                // is offered. Tapping it calls ResetObj, restores the daily bonus and settings
                // buttons, and sets step 11, which no case here handles.
                if (dataConfig.indexTur == 10 && dataConfig.indexOpenLastGround >= 6)
                {
                    audioControl.misionSource.Play();
                    uIControl.buttonTur.Init(Instance.uIControl.btnResetObj.transform, delegate
                    {
                        audioControl.misionSource.Play();
                        ResetObj();
                        uIControl.btndailyBonus.gameObject.SetActive(true);
                        uIControl.btnSetting.gameObject.SetActive(true);
                        Instance.dataConfig.indexTur = 11;
                        uIControl.missionTxt.transform.parent.gameObject.SetActive(false);
                    });
                }

                break;
        }

    }

    /// <summary>
    /// Ends the harvest result popup. It stops the phaogiay effect, plays the "popuoout" clip, and
    /// shows the gameplay UI again. MoveCountHarvest calls it after the count-up finishes.
    /// </summary>
    public void OutEndHarvest()
    {
        phaogiay.Stop();
        uIControl.endHarvest.Play("popuoout");
        uIControl.gameplayObj.SetActive(true);
        uIControl.obj.SetActive(true);
        if (dataConfig.x5Offline)
        {
            Drone.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the harvest label up from 0% to Seed * 2 over 60 physics steps, after a 0.6 second
    /// pause. It then holds for 0.2 seconds and closes the popup through OutEndHarvest.
    /// </summary>
    IEnumerator MoveCountHarvest()
    {
        uIControl.txtScaleHarvest.text = 0 + "%";
        yield return new WaitForSeconds(0.6f);
        double total = 0;
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForFixedUpdate();
            // Each step adds one sixtieth of Seed * 2. For example, Seed = 30 adds 1 per step,
            // reaching 60 after 60 steps.
            total += ((Seed * 2) / 60);
            uIControl.txtScaleHarvest.text = GetTextUnit(total) + "%";
            // A seed effect is spawned from the popup's third child on every one of the 60 steps.
            InitSeed(uIControl.txtScaleHarvest.transform.parent.GetChild(2));
        }
        // The final value is written directly from Seed * 2, so the label ends on the exact target
        // whatever the accumulated sum reached.
        uIControl.txtScaleHarvest.text = GetTextUnit(Seed * 2) + "%";
        yield return new WaitForSeconds(0.2f);
        OutEndHarvest();
    }

    /// <summary>
    /// Runs every frame. It keeps the touch trail under the pointer and opens the exit panel on
    /// Escape, which is the Android back button in Unity.
    /// </summary>
    void Update()
    {
        trailObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Z is forced to 0 because ScreenToWorldPoint returns the camera's own z, which would put
        // the trail at the camera plane.
        trailObj.transform.position = new Vector3(trailObj.transform.position.x, trailObj.transform.position.y, 0);
        if (Input.GetMouseButtonDown(0))
        {
            trailObj.gameObject.SetActive(true);
            // Clearing on press drops the points left from the previous drag, so a new stroke does
            // not draw a line from where the last one ended.
            trailObj.Clear();
        }
        if (Input.GetMouseButtonUp(0))
        {
            trailObj.gameObject.SetActive(false);
        }
        // The exit panel is only opened here, never closed, so repeated presses do nothing while
        // it is showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (uIControl.panelExitGame.activeInHierarchy == false)
            {
                uIControl.panelExitGame.SetActive(true);
            }
        }
    }

    #region ThungRac
    /// <summary>
    /// Called once per collected trash item. countRes counts the items still to collect and
    /// deCountRes counts those collected.
    /// </summary>
    public void ThungCallBack()
    {
        countRes--;
        deCountRes++;
        // The truck sprite changes at the 1st, 10th and 20th collected item. With x2Seed the index
        // is shifted by 3, so the 10th item shows profitXe[4] instead of profitXe[1]. Other counts
        // keep the current sprite.
        switch (deCountRes)
        {
            case 1:
                sprProfitXe.sprite = profitXe[(dataConfig.x2Seed == true) ? 3 : 0];
                break;
            case 10:
                sprProfitXe.sprite = profitXe[1 + ((dataConfig.x2Seed == true) ? 3 : 0)];
                break;
            case 20:
                sprProfitXe.sprite = profitXe[2 + ((dataConfig.x2Seed == true) ? 3 : 0)];
                break;
        }
        // When no items remain, the market confirmation opens. It shows the seed amount that
        // GetSeedReset returns, formatted by GetTextUnit.
        if (countRes <= 0)
        {
            uIControl.confirmMarketObj.SetActive(true);
            uIControl.txtConfirmToMarket.text = GetTextUnit(GetSeedReset());
            audioControl.Discover(0);
        }
    }
    /// <summary>
    /// Accepting the market hides the confirmation and plays the "xeout" truck clip.
    /// </summary>
    public void ConfirmMarket()
    {
        uIControl.confirmMarketObj.SetActive(false);
        audioControl.Oto(1);
        audioControl.OpenButtonNormal();
        animXe.Play("xeout");
    }
    /// <summary>
    /// Returns from the market to the normal farm view. It clears the truck sprite so the next
    /// trash round starts without a profit image.
    /// </summary>
    public void OutMarket()
    {

        uIControl.confirmMarketObj.SetActive(false);
        uIControl.obj.SetActive(true);
        uIControl.gameplayObj.SetActive(true);
        sprProfitXe.sprite = null;
        for (int i = 0; i < productControl.Length; i++)
        {
            // stateGame is set inside the loop, so when productControl is empty it keeps its
            // previous value.
            stateGame = StateGame.normal;
            // Products with a ground animator replay "Appear" and return to normal mode. The rest
            // only have their lock state rechecked.
            if (productControl[i].groundSpr.animator != null)
            {
                productControl[i].groundSpr.animator.Play("Appear");
                productControl[i].changeToNormal();
            }
            else
            {
                productControl[i].CheckLock();
            }

        }
    }
    /// <summary>
    /// Rain boost countdown. Each run waits one second, subtracts oneSeconds, and either restarts
    /// itself or ends the boost.
    /// </summary>
    IEnumerator CountDownCloud()
    {
        yield return new WaitForSeconds(1);
        timeCountCloud = timeCountCloud.Subtract(oneSeconds);

        // Any remaining time at or below zero ends the boost. The span is clamped to zero, the
        // counters are hidden, and scaleCloud returns to 1. Each product then recomputes its
        // profit, so the multiplier drops out of profit-per-second.
        if (timeCountCloud.TotalSeconds <= 0)
        {
            timeCountCloud = TimeSpan.Zero;
            uIControl.rainCountObj.SetActive(false);
            uIControl.rainCountObjOnAsk.SetActive(false);
            scaleCloud = 1;
            animMayBom.SetInteger("type", 0);
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetProfit();
            }
            ShowProfitsPerSeconds();
        }
        else
        {
            // The label is built from the Hours, Minutes and Seconds components, each two digits.
            // A span of a day or more therefore shows without its days.
            uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
            uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
            phunNuoc[0].Play("Phun nuoc");
            phunNuoc[1].Play("Phun nuoc");
            phunNuoc[2].Play("Phun nuoc");
            phunNuoc[3].Play("Phun nuoc");
            // Restarting by string name creates a new coroutine each second, and lets
            // StopCoroutine("CountDownCloud") end the chain between ticks.
            StartCoroutine("CountDownCloud");
        }
    }

    /// <summary>
    /// Speaker boost countdown, with the same one-second restart pattern as the rain countdown. It
    /// ends by resetting scaleLoa to 1 and recomputing product profits.
    /// </summary>
    IEnumerator CountDownLoa()
    {
        yield return new WaitForSeconds(1);
        timeCountLoa = timeCountLoa.Subtract(oneSeconds);
        if (timeCountLoa.TotalSeconds <= 0)
        {
            timeCountLoa = TimeSpan.Zero;
            uIControl.loaCountObj.SetActive(false);
            uIControl.loaCountObjAsk.SetActive(false);
            scaleLoa = 1;
            // The "click" integer on both animators is set to 1 when the boost ends. It is set
            // back to 0 on every running tick.
            animLoa.SetInteger("click", 1);
            animDai.SetInteger("click", 1);
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetProfit();
            }
            ShowProfitsPerSeconds();
        }
        else
        {
            uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
            uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
            animLoa.SetInteger("click", 0);
            animDai.SetInteger("click", 0);
            StartCoroutine("CountDownLoa");
        }
    }

    /// <summary>
    /// Rainbow boost countdown. Unlike the other boosts, its end makes each product recompute its
    /// cooldown rather than its profit, and it hides the rainbow object.
    /// </summary>
    IEnumerator CountDownRainBow()
    {
        yield return new WaitForSeconds(1);
        timeCountRainBow = timeCountRainBow.Subtract(oneSeconds);

        if (timeCountRainBow.TotalSeconds <= 0)
        {
            uIControl.txtTimeRainBow.gameObject.SetActive(false);
            timeCountRainBow = TimeSpan.Zero;
            scaleRainbow = 1;
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetCoolDown();
            }
            ShowProfitsPerSeconds();
            rainbowObj.SetActive(false);
        }
        else
        {
            uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
            StartCoroutine("CountDownRainBow");
        }
    }

    /// <summary>
    /// Trash cooldown countdown, public so other code can start it. When it reaches zero, the trash
    /// bin at the index stored under the "trash" PlayerPrefs key reappears.
    /// </summary>
    public IEnumerator CountDownThungRac()
    {
        yield return new WaitForSeconds(1);
        timeCountThungRac = timeCountThungRac.Subtract(oneSeconds);

        if (timeCountThungRac.TotalSeconds <= 0)
        {
            uIControl.timeThungRactxt.gameObject.SetActive(false);
            timeCountThungRac = TimeSpan.Zero;
            // PlayerPrefs.GetInt returns 0 when the key is absent, so bin 0 is used then. The
            // "Appear" clip is skipped while the bin's "corac" flag is true.
            if (!ThungRac[PlayerPrefs.GetInt("trash")].anim.GetBool("corac"))
            {
                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Appear");
            }
        }

        else
        {
            uIControl.timeThungRactxt.gameObject.SetActive(true);
            uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" + timeCountThungRac.Minutes.ToString("00") + ":" + timeCountThungRac.Seconds.ToString("00");
            StartCoroutine("CountDownThungRac");
        }
    }

    #endregion
    #region  





    /// <summary>
    /// Linear search returning the first base product whose idProduct equals id, or null when none
    /// does.
    /// </summary>
    public BaseProduct GetBaseProduct(string id)
    {
        for (int i = 0; i < baseProducts.Length; i++)
        {
            if (baseProducts[i].idProduct == id)
            {
                return baseProducts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first saved zigg entry whose idProduct matches, or null when none does.
    /// </summary>
    public DataZiggProduct GetDatazigg(string productid)
    {
        for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
        {
            if (dataConfig.dataZiggProducts[i].idProduct == productid)
            {
                return dataConfig.dataZiggProducts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the position of the first matching zigg entry. It returns 0 both for a match at
    /// index 0 and when nothing matches.
    /// </summary>
    public int GetIndexDataZigg(string productId)
    {
        for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
        {
            if (dataConfig.dataZiggProducts[i].idProduct == productId)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Formats an amount with a 1000-based unit suffix taken from the UnitString enum. Values under
    /// 1000 are rounded to whole numbers with no suffix, and this includes zero and negative
    /// values. Otherwise the value is divided by 1000^k, where k is the integer part of log base
    /// 1000, and suffix k - 1 is appended.
    /// </summary>
    public string GetTextUnit(double value)
    {
        int indexToText = 0;
        if (value > 0)
        {
            // The cast to int truncates the logarithm. For example, 1500 gives log 1.058, so k =
            // 1.
            indexToText = (int)Math.Log(value, 1000);
        }
        else
        {
            indexToText = 0;
        }

        if (value < 1000)
        {

            value = Math.Round(value, 0);
            return value.ToString();
        }

        else
        {
            // Continuing the example, 1500 / 1000 = 1.5. That is under 10, so it is rounded to 3
            // decimals and followed by UnitString value 0.
            value = value / Math.Pow(1000, indexToText);

            // Fewer decimals are kept as the scaled value grows: 3 below 10, 2 below 100, and 1
            // from 100 up.
            if (value < 10)
            {
                return Math.Round(value, 3) + ((UnitString)(indexToText - 1)).ToString();
            }
            if (value < 100)
            {
                return Math.Round(value, 2) + ((UnitString)(indexToText - 1)).ToString();
            }
            return Math.Round(value, 1) + ((UnitString)(indexToText - 1)).ToString();
        }
    }
    /// <summary>
    /// Has every product recheck its upgrade button colour, for example after the balance changes.
    /// </summary>
    public void ChangeAllColorButtonUpgrade()
    {
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].CheckColorUpgrade();
        }
    }

    /// <summary>
    /// Toggles between normal and upgrade mode. Any state other than normal, including high, takes
    /// the else branch back to normal. Tutorial step 2 calls this from its pointer.
    /// </summary>
    public void UpGradeButton()
    {
        // The ad counter rises on every press. Once it reaches 35, a regular ad is shown on each
        // press, because the counter is not reset here.
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 35)
        {
            AdsControl.Instance.showAdsthuong();
        }
        if (uIControl.gameplayObj.activeInHierarchy == false)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        audioControl.OpenButtonNormal();
        if (stateGame == StateGame.normal)
        {
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].ChangeToUpgrade();
            }
            stateGame = StateGame.upgrade;
            uIControl.imgUpgradeBt.sprite = uIControl.sprUpgradeBt[0];
            uIControl.upgradeTypeTxt.gameObject.SetActive(true);

            uIControl.animObj.Play("onUpdate");

            // The badge shows the current upgrade amount: one, ten or max map to sprites 0, 1 and
            // 2.
            switch (stateUpgrade)
            {
                case StateUpgrade.one:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[0];
                    break;
                case StateUpgrade.ten:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[1];
                    break;
                case StateUpgrade.max:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[2];
                    break;
            }
            if (dataConfig.x5Offline)
            {
                Drone.gameObject.SetActive(true);
            }
            // The rain and party buttons are hidden while upgrading. The else branch brings them
            // back only if the tutorial has reached step 6 and step 8 respectively.
            if (uIControl.btnRainObj.activeInHierarchy == true)
            {
                uIControl.btnRainObj.SetActive(false);
            }
            if (uIControl.btnHighObj.activeInHierarchy == true)
            {
                uIControl.btnHighObj.SetActive(false);
            }

        }
        else
        {
            if (uIControl.btnRainObj.activeInHierarchy == false && dataConfig.indexTur >= 6)
            {
                uIControl.btnRainObj.SetActive(true);
            }

            if (uIControl.btnHighObj.activeInHierarchy == false && dataConfig.indexTur >= 8)
            {
                uIControl.btnHighObj.SetActive(true);
            }
            uIControl.animObj.Play("outUpdate");
            uIControl.upgradeTypeTxt.gameObject.SetActive(false);
            if (dataConfig.x5Offline)
            {
                Drone.gameObject.SetActive(true);
            }
            lightAnimator.gameObject.SetActive(true);
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].changeToNormal();
            }
            stateGame = StateGame.normal;

            // Leaving upgrade mode during tutorial step 3 offers the plot-1 unlock when
            // affordable. The check and the 500-gold reward match the step-3 case in
            // CloseGetOffLine, and tapping the pointer advances to step 4.
            if (dataConfig.indexTur == 3 && Profit > priceUnlock[1])
            {
                audioControl.misionSource.Play();
                uIControl.buttonTur.Init(positionGround[1], delegate
                {
                    productControl[1].OnClickLock();
                    listGroundData.profit = Profit + 500;
                    uIControl.ProfitTxt.text = GetTextUnit(Profit + 500);
                    uIControl.ProfitinShopTxt.text = GetTextUnit(Profit + 500);
                    StartCoroutine(runInitCoin());
                    dataConfig.indexTur = 4;

                    uIControl.missionTxt.text = "Collect 1000 Gold. Remember to Upgrade!      Reward : 1000 gold!";
                    uIControl.txtMissionAnim.Play();
                });
            }


            uIControl.imgUpgradeBt.sprite = uIControl.sprUpgradeBt[1];
        }
    }




    /// <summary>
    /// Starts party mode only through the rewarded-ad call; everything below runs inside the
    /// delegate passed to it. The mode lasts 20 seconds and is ended by OutHigh.
    /// </summary>
    public void ChangeToHigh()
    {
        AdsControl.Instance.showAdsRewarded(delegate ()
        {
            CloseAllPopUp();
            phaogiay.Play();
            // The party profit total is reset here, and party completion is reported to the
            // mission tracker with a count of 1.
            totalProfitHigh = 0;
            CheckMission((int)MissionBase.name.party, 1);
            ShowAds = false;
            if (dataConfig.SunRain100)
            {
                CountFreeBox++;
            }
            audioControl.OpenParty();
            if (uIControl.obj.activeInHierarchy == true)
            {
                uIControl.obj.SetActive(false);
            }
            if (uIControl.gameplayObj.activeInHierarchy == true)
            {
                uIControl.gameplayObj.SetActive(false);
            }

            ChangeActiveAnimationProduct(true);
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].ChangeToHigh();
            }

            bgRender.color = gray;
            // The camera moves to y = 0.67 and zooms from size 4.7 to 4.55 over 0.3 seconds.
            // OutHigh tweens it back to y = 1 and size 4.7.
            LeanTween.move(Camera.main.gameObject, new Vector3(0, 0.67f, -10), 0.3f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.value(this.gameObject, SetSizeCam, 4.7f, 4.55f, 0.3f).setEase(LeanTweenType.easeOutQuad);
            uIControl.txtTimeHigh.transform.parent.gameObject.SetActive(true);
            uIControl.txtTimeHigh.text = "20s";
            stateGame = StateGame.high;
            lightAnimator.Play("Click 2");
            denHighObj.SetActive(true);

            // Started by name so it can be stopped with StopCoroutine("OutHigh").
            StartCoroutine("OutHigh");
        }, 1);
    }

    /// <summary>
    /// Callback for the LeanTween.value tweens: each interpolated value becomes the main camera's
    /// orthographic size.
    /// </summary>
    void SetSizeCam(float v)
    {
        Camera.main.orthographicSize = v;
    }

    /// <summary>
    /// Ticks the party timer down once per second for 20 seconds. The label shows 19 s after the
    /// first second and 0 s at the end. It then restores normal mode and opens the party result
    /// popup.
    /// </summary>
    IEnumerator OutHigh()
    {
        int secondsLeft = 20;
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(1);
            secondsLeft--;
            uIControl.txtTimeHigh.text = secondsLeft + " s";
        }
        
        phaogiay.Play();
        denHighObj.SetActive(false);
        stateGame = StateGame.normal;
        bgRender.color = Color.white;
        // Reverses the camera tween from ChangeToHigh, then returns every product, the animations
        // and the hidden UI to normal.
        LeanTween.move(Camera.main.gameObject, new Vector3(0, 1f, -10), 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.value(this.gameObject, SetSizeCam, 4.55f, 4.7f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        uIControl.txtTimeHigh.transform.parent.gameObject.SetActive(false);
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].changeToNormal();
        }
        ChangeActiveAnimationProduct(false);
        if (uIControl.obj.activeInHierarchy == false)
        {
            uIControl.obj.SetActive(true);
        }
        if (uIControl.gameplayObj.activeInHierarchy == false)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        lightAnimator.Play("Idle 2");
        uIControl.endHighObj.gameObject.SetActive(true);
        uIControl.txtEndHigh.text = "0";
        // The result popup starts at "0", and MoveCountHigh is started by name to count it up.
        StartCoroutine("MoveCountHigh");
      
    }
    #endregion
}
