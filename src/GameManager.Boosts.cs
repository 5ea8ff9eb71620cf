/*
 * Handles the boost and reset side of the game: opening the harvest (reset) panel, running the
 * harvest cooldown, and performing the reset that reloads the game. It also covers the two timed
 * profit boosts bought with rewarded ads, the 24-hour rainbow boost, random box drops, experience
 * and levelling, and spawning the flying reward effects. Boost and harvest end times are stored in
 * dataConfig as timestamps written by WriteTimestamp and read back by ReadTimestamp against
 * UnbiasedTime. Matching in-memory TimeSpans are counted down by coroutines that are started and
 * stopped by name, so each restart is preceded by a StopCoroutine of the same name. Rewarded ads
 * run their reward logic inside callbacks passed to AdsControl.showAdsRewarded, each with its own
 * integer id.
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
    /// Toggles the main panel uIControl.obj and then toggles the reset panel. Opening the main
    /// panel also bumps the shared ad counter, and once the counter reaches 35 an ad is shown.
    /// </summary>
    public void ResetObj()
    {
        if (uIControl.obj.activeInHierarchy)
        {
            CloseAllPopUp();
            ChangeActiveAnimationProduct(false);
            uIControl.obj.SetActive(false);
        }
        else
        {
            AdsControl.Instance.indexAds++;
            if (AdsControl.Instance.indexAds >= 35)
            {
                AdsControl.Instance.showAdsthuong();
            }
            if (!uIControl.gameplayObj.activeInHierarchy)
            {
                uIControl.gameplayObj.SetActive(true);
            }
            ChangeActiveAnimationProduct(true);
            uIControl.obj.SetActive(true);
        }

        // Branches on the reset panel's state before the final line flips it. If it is currently
        // open, this call is closing it, so its countdown is stopped.
        if (uIControl.resetObj.activeSelf)
        {
            StopCoroutine("countdownHarvest");
            audioControl.OpenButtonBack();
        }

        else
        {
            audioControl.OpenButtonNormal();

            audioControl.Discover(0);
            // The seed total shown here is the same value that Reset later adds to Seed.
            double totalSeeds = GetSeedReset();

            uIControl.totalSeedReset.text = GetTextUnit(totalSeeds);
            // An empty timestamp, or one at or before now, means harvesting is free and no
            // countdown is shown.
            if (dataConfig.timeHarvest == String.Empty || (DateTime.Compare(ReadTimestamp(dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0))
            {
                uIControl.timeHarvestTxt.gameObject.SetActive(false);
            }
            else
                StartCoroutine("countdownHarvest");
        }
        uIControl.resetObj.SetActive(!uIControl.resetObj.activeInHierarchy);
    }

    /// <summary>
    /// Takes the remaining cooldown once from the stored timestamp and then subtracts oneSeconds
    /// after each real-time second, so it does not re-read the clock. Only Hours, Minutes and
    /// Seconds are shown, which covers the 24-hour cooldown that HarvestNow sets.
    /// </summary>
    IEnumerator countdownHarvest()
    {
        TimeSpan harvestTime = ReadTimestamp(dataConfig.timeHarvest).Subtract(UnbiasedTime.Instance.Now());
        uIControl.timeHarvestTxt.text = "Open Market After : " + harvestTime.Hours + "h" + harvestTime.Minutes + "m" + harvestTime.Seconds + "s";
        uIControl.timeHarvestTxt.gameObject.SetActive(true);
        // Stops once the span reaches zero or less and hides the label. This coroutine is stopped
        // by name in ResetObj when the panel closes.
        while (harvestTime.TotalSeconds > 0)
        {
            yield return new WaitForSeconds(1);
            harvestTime = harvestTime.Subtract(oneSeconds);
            uIControl.timeHarvestTxt.text = "Open Market After : " + harvestTime.Hours + "h" + harvestTime.Minutes + "m" + harvestTime.Seconds + "s";
        }
        uIControl.timeHarvestTxt.gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts a harvest immediately if the cooldown has expired. Otherwise the same steps run only
    /// after rewarded ad 2 completes. Both paths put the game into StateGame.reset and set the next
    /// free harvest to 24 hours from now.
    /// </summary>
    public void HarvestNow()
    {
        if (dataConfig.timeHarvest == String.Empty || (DateTime.Compare(ReadTimestamp(dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0))
        {

            uIControl.gameplayObj.SetActive(false);
            uIControl.resetObj.SetActive(false);
            audioControl.OpenHarvest();
            countRes = 0;
            deCountRes = 0;
            stateGame = StateGame.reset;
            audioControl.OpenButtonNormal();
            // Each product switches to its reset state, and countRes sums what each product's
            // CheckCountReset returns, after being zeroed just above.
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].ChangeToReset();
                countRes += productControl[i].CheckCountReset();
            }
            AdsControl.Instance.showAdsthuong();
            // Setting the next free harvest 24 hours ahead makes ResetObj and HarvestNow take
            // their cooldown branches until then.
            dataConfig.timeHarvest = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24));
        }
        else
        {
            AdsControl.Instance.showAdsRewarded(() =>
            {
                uIControl.gameplayObj.SetActive(false);
                uIControl.resetObj.SetActive(false);
                audioControl.OpenHarvest();
                countRes = 0;
                deCountRes = 0;
                stateGame = StateGame.reset;
                audioControl.OpenButtonNormal();
                ShowAds = false;
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].ChangeToReset();
                    countRes += productControl[i].CheckCountReset();
                }
                dataConfig.timeHarvest = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24));
            }, 2);
        }
    }
    /// <summary>
    /// Ends a harvest cycle by converting the seed total into Seed, recording the reset for
    /// missions and analytics, and clearing the stored "data" entry. dataConfig is serialized after
    /// countReset is incremented, so the new count survives the reload that ReloadControl performs
    /// last.
    /// </summary>
    public void Reset()
    {
        double totalSeeds = GetSeedReset();
        Seed += totalSeeds;
        isReset = true;
        CheckMission((int)MissionBase.name.harvest);
        dataConfig.countReset++;
        LogEventReset();

        listGroundData = new ListGroundData();

        PlayerPrefs.SetString("data", string.Empty);
        listGroundData = new ListGroundData();
        PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
        ReloadControl.Instance.Load();
    }

    /// <summary>
    /// Shows or hides the scene animations that should only play while the main view is visible,
    /// and is called whenever a popup covers or uncovers it.
    /// </summary>
    public void ChangeActiveAnimationProduct(bool value)
    {

        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].ChangeOnAnimationProduct(value);
        }

        if (value)
        {
            if (!animMayBom.gameObject.activeInHierarchy)
            {
                animMayBom.gameObject.SetActive(true);
                // The pump animation type follows whether the cloud boost timer still has time
                // left: 1 while running, 0 otherwise.
                if (timeCountCloud.TotalSeconds > 0)
                {
                    animMayBom.SetInteger("type", 1);

                }

                else
                {
                    animMayBom.SetInteger("type", 0);
                }

            }
            // Drone visibility is only touched when x5Offline is set, in both the show and hide
            // branches.
            if (dataConfig.x5Offline)
            {
                Drone.gameObject.SetActive(true);
            }
            if (!lightAnimator.gameObject.activeInHierarchy)
            {
                lightAnimator.gameObject.SetActive(true);
            }
            // At tutorial step 6 the rain button is highlighted, and clicking it opens the rain
            // popup, advances the tutorial to step 7 and shows the next mission text.
            if (dataConfig.indexTur == 6)
            {
                uIControl.btnRainObj.SetActive(true);
                uIControl.buttonTur.Init(uIControl.btnRainObj.transform, () =>
                {
                    RainClick();
                    dataConfig.indexTur = 7;
                    uIControl.txtMissionAnim.Play();
                    uIControl.missionTxt.text = "Collect 100k Gold. Remember to Upgrade!\nReward : 100.K gold";
                });

            }

        }

        else
        {
            if (dataConfig.x5Offline)
            {
                Drone.gameObject.SetActive(false);
            }
            if (animMayBom.gameObject.activeInHierarchy)
            {
                animMayBom.gameObject.SetActive(false);
            }
            if (lightAnimator.gameObject.activeInHierarchy)
            {
                lightAnimator.gameObject.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Toggles the rain ask popup, hiding the main panel and its animations while the popup is
    /// open. The prompt text depends on whether the cloud timer has time left.
    /// </summary>
    public void RainClick()
    {
        if (!uIControl.gameplayObj.activeInHierarchy)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        if (timeCountCloud.TotalSeconds <= 0)
        {
            uIControl.txtAskRain.text = "View a short video ads to 2x all Profits";

        }
        else
        {
            uIControl.txtAskRain.text = "View a short video ads active Pump and 2x Profit by 4h!";
        }

        if (uIControl.rainAskObj.activeInHierarchy)
        {
            uIControl.rainAskObj.SetActive(false);
            uIControl.obj.SetActive(true);
            ChangeActiveAnimationProduct(true);
            audioControl.OpenButtonBack();
        }
        else
        {
            uIControl.rainAskObj.SetActive(true);
            uIControl.obj.SetActive(false);
            ChangeActiveAnimationProduct(false);
            audioControl.OpenButtonNormal();
            audioControl.OpenPopupRain();
        }

    }

    /// <summary>
    /// Same toggle pattern as RainClick, for the loaAskObj popup and the timeCountLoa timer.
    /// </summary>
    public void LoaClick()
    {
        if (!uIControl.gameplayObj.activeInHierarchy)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        if (timeCountLoa.TotalSeconds <= 0)
        {
            uIControl.txtAskLoa.text = "View a short video ads to 2x all Profits";

        }
        else
        {
            uIControl.txtAskLoa.text = "View a short video ads active Speaker and 2x Profit by 1h!";
        }

        if (uIControl.loaAskObj.activeInHierarchy)
        {
            uIControl.loaAskObj.SetActive(false);
            uIControl.obj.SetActive(true);
            ChangeActiveAnimationProduct(true);
            audioControl.OpenButtonBack();
        }
        else
        {
            uIControl.loaAskObj.SetActive(true);
            uIControl.obj.SetActive(false);
            ChangeActiveAnimationProduct(false);
            audioControl.OpenButtonNormal();
            audioControl.OpenPopupRain();
        }

    }

    /// <summary>
    /// Rewarded ad 3 doubles the offline earnings. Each product's SetDoubleAds value is summed and
    /// the total is handed to getOffline.EndAds.
    /// </summary>
    public void ShowAdsx2Start()
    {
        AdsControl.Instance.showAdsRewarded(() =>
        {
            double value = 0;
            for (int i = 0; i < productControl.Length; i++)
            {
                value += productControl[i].SetDoubleAds();
            }

            ShowAds = false;

            getOffline.EndAds(value);
        }, 3);


    }
    /// <summary>
    /// Rewarded ad 0 grants or extends the cloud boost. If at least a day is already banked, the
    /// timer is capped at exactly 24 hours. Otherwise 4 hours are added, and the boost is switched
    /// on if it was inactive.
    /// </summary>
    public void EndShowAdsRain()
    {
        AdsControl.Instance.showAdsRewarded(() =>
        {
            StopCoroutine("CountDownCloud");
            audioControl.OpenButtonNormal();
            phunNuoc[0].Play("Phun nuoc");
            phunNuoc[1].Play("Phun nuoc");
            phunNuoc[2].Play("Phun nuoc");
            phunNuoc[3].Play("Phun nuoc");
            ShowAds = false;
            if (dataConfig.SunRain100)
            {
                CountFreeBox++;
            }
            // Days is checked before adding. For example, with 23h left the branch is skipped and
            // the timer becomes 27h.
            if (timeCountCloud.Days >= 1)
            {
                timeCountCloud = new TimeSpan(24, 0, 0);
                uIControl.txtAskRain.text = "The pump only works well in 24 hours!";
                dataConfig.timeClound = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));

                // The total hours are shown, so a 24h span reads 24:00:00.
                uIControl.rainTimeTxt.text = ((int)timeCountCloud.TotalHours).ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                uIControl.rainTimeOnAskTxt.text = ((int)timeCountCloud.TotalHours).ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                StartCoroutine("CountDownCloud");
            }
            else
            {
                // For example, with 3h remaining the in-memory timer becomes 7h, and the stored
                // end time below is moved 4h later to match.
                timeCountCloud = timeCountCloud.Add(new TimeSpan(4, 0, 0));

                // A scaleCloud of 1 means the boost multiplier is not active. Activating it loads
                // the saved multiplier, defaulting to 2 when none is stored, and recalculates
                // every product's profit so the per-second display includes it.
                if (scaleCloud == 1)
                {
                    if (dataConfig.scaleCloud == 0)
                    {
                        dataConfig.scaleCloud = 2;
                    }
                    scaleCloud = dataConfig.scaleCloud;
                    uIControl.rainCountObj.SetActive(true);
                    uIControl.rainCountObjOnAsk.SetActive(true);

                    dataConfig.timeClound = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(4, 0, 0)));
                    for (int i = 0; i < productControl.Length; i++)
                    {
                        productControl[i].GetProfit();
                    }
                    ShowProfitsPerSeconds();

                    animMayBom.SetInteger("type", 1);
                }

                else
                {

                    // When the boost is already running, the existing end timestamp is extended
                    // rather than rebuilt from now, so the time already banked is kept.
                    dataConfig.timeClound = WriteTimestamp(ReadTimestamp(dataConfig.timeClound).Add(new TimeSpan(4, 0, 0)));
                }

                uIControl.txtAskRain.text = "View a short video ads active Pump and 2x Profit by 4h!";
                uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                StartCoroutine("CountDownCloud");
                CheckMission((int)MissionBase.name.rain);
                // A previously scheduled pump reminder, tracked through the "maybom" PlayerPrefs
                // key, is cancelled before a new one is scheduled 15 minutes before the new
                // expiry.
                if (PlayerPrefs.GetInt("maybom") != 0)
                {
                    CancelNoti("maybom");
                }
                CallNoti(timeCountCloud.Subtract(new TimeSpan(0, 15, 0)), "Your water pump is about to run out of electricity. Come and Power Up to remain Water.", "maybom");

            }

        }, 0);
    }
    /// <summary>
    /// Rewarded ad 4 follows the same pattern as EndShowAdsRain for the timeCountLoa boost, but
    /// each ad adds 1 hour and the cap is again 24 hours.
    /// </summary>
    public void EndShowAdsLoa()
    {
        AdsControl.Instance.showAdsRewarded(() =>
        {
            StopCoroutine("CountDownLoa");
            audioControl.OpenButtonNormal();
            ShowAds = false;
            if (dataConfig.loa100)
            {
                CountFreeBox++;
            }
            if (timeCountLoa.Days >= 1)
            {
                timeCountLoa = new TimeSpan(24, 0, 0);
                uIControl.txtAskLoa.text = "The Speaker only works well in 24 hours!";
                dataConfig.timeLoa = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));

                uIControl.loaTimeTxt.text = ((int)timeCountLoa.TotalHours).ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                uIControl.loaTimeOnAskTxt.text = ((int)timeCountLoa.TotalHours).ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                StartCoroutine("CountDownLoa");
            }
            else
            {
                // For example, with 30 minutes left the timer becomes 1h30m, and if the boost was
                // already active the stored end time moves 1h later.
                timeCountLoa = timeCountLoa.Add(new TimeSpan(1, 0, 0));

                // A scaleLoa of 1 means inactive. Activation loads the saved multiplier,
                // defaulting to 2, refreshes product profits and resets the "click" parameter on
                // both animators.
                if (scaleLoa == 1)
                {
                    if (dataConfig.scaleLoa == 0)
                    {
                        dataConfig.scaleLoa = 2;
                    }
                    scaleLoa = dataConfig.scaleLoa;
                    uIControl.loaCountObj.SetActive(true);
                    uIControl.loaCountObjAsk.SetActive(true);

                    dataConfig.timeLoa = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(1, 0, 0)));
                    for (int i = 0; i < productControl.Length; i++)
                    {
                        productControl[i].GetProfit();
                    }
                    ShowProfitsPerSeconds();
                    animLoa.SetInteger("click", 0);
                    animDai.SetInteger("click", 0);
                }

                else
                {

                    dataConfig.timeLoa = WriteTimestamp(ReadTimestamp(dataConfig.timeLoa).Add(new TimeSpan(1, 0, 0)));
                }
                CheckMission((int)MissionBase.name.speaker);
                uIControl.txtAskLoa.text = "View a short video ads to extend Speaker by 1h!";
                uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                StartCoroutine("CountDownLoa");

                // Replaces any pending reminder stored under "loadai" with one scheduled 15
                // minutes before the new expiry.
                if (PlayerPrefs.GetInt("loadai") != 0)
                {
                    CancelNoti("loadai");
                }
                CallNoti(timeCountLoa.Subtract(new TimeSpan(0, 15, 0)), "Your speaker is about to run out of electricity. Come and Power Up to remain Music.", "loadai");
            }

        }, 4);
    }

    /// <summary>
    /// Adds 24 hours to the rainbow timer without an ad. The first activation sets scaleRainbow to
    /// 3 and has every product recompute its cooldown. Later calls only push the stored end time 24
    /// hours further.
    /// </summary>
    public void ShowRainBow()
    {
        StopCoroutine("CountDownRainBow");
        timeCountRainBow = timeCountRainBow.Add(new TimeSpan(24, 0, 0));
        audioControl.Discover(0);
        if (scaleRainbow == 1)
        {
            scaleRainbow = 3;
            rainbowObj.SetActive(true);
            dataConfig.timeRainBow = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetCoolDown();
            }
            ShowProfitsPerSeconds();
        }

        else
        {
            dataConfig.timeRainBow = WriteTimestamp(ReadTimestamp(dataConfig.timeRainBow).Add(new TimeSpan(24, 0, 0)));
        }
        uIControl.txtTimeRainBow.gameObject.SetActive(true);
        uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
        if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
        {
            uIControl.txtTimeRainBow.gameObject.SetActive(true);
        }
        // Clears the mission progress that fills the rainbow, marks every rainbow slot image with
        // checkRainbowSpr[1], and disables the rainbow button.
        dataConfig.countMission = 0;
        for (int i = 0; i < uIControl.imgRainbow.Length; i++)
        {
            uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[1];
        }

        uIControl.rainBowBt.interactable = false;
        uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];

        StartCoroutine("CountDownRainBow");
        audioControl.GoldReach(1);

    }

    /// <summary>
    /// Gives a random chance of a box drop from the given transform, but only once
    /// indexOpenLastGround reaches 9. The integer Random.Range excludes its upper bound, so the
    /// odds are 1 in 400 in normal state, 1 in 30 in reset state and 1 in 50 in high state.
    /// </summary>
    public void CreateBox(Transform trs)
    {
        if (dataConfig.indexOpenLastGround >= 9)
        {
            if (stateGame == StateGame.normal)
            {
                if (UnityEngine.Random.Range(0, 400) == 0)
                {
                    // The free box counter is raised before the box is spawned, and InitBox may
                    // also advance the openBox mission.
                    CountFreeBox++;
                    InitBox(trs);
                }

            }
            else if (stateGame == StateGame.reset)
            {
                if (UnityEngine.Random.Range(0, 30) == 0)
                {
                    CountFreeBox++;
                    InitBox(trs);
                }
            }
            else if (stateGame == StateGame.high)
            {
                if (UnityEngine.Random.Range(0, 50) == 0)
                {
                    CountFreeBox++;
                    InitBox(trs);
                }
            }
        }
    }

    /// <summary>
    /// Reuses the first entry of coinFlyList when the pool has one. Otherwise a new coinFly is
    /// instantiated under this object. The same pool-or-instantiate pattern is used by the
    /// following spawn methods.
    /// </summary>
    public void InitCoin(Transform trs)
    {
        if (coinFlyList.Count > 0)
        {
            coinFlyList[0].Init(trs.position);
            return;
        }
        else
        {
            GameObject obj = Instantiate(coinFly, transform);
            CoinFly coinfly = obj.GetComponent<CoinFly>();
            coinfly.Init(trs.position);
            return;
        }
    }
    /// <summary>
    /// A newly instantiated gem starts within ±0.4 units of the given position, while a pooled one
    /// starts exactly at it.
    /// </summary>
    public void InitGem(Transform trs)
    {
        if (gemFlyList.Count > 0)
        {
            gemFlyList[0].Init(trs.position);
            return;
        }
        else
        {
            GameObject obj = Instantiate(gemFly, transform);
            GemFly gemfly = obj.GetComponent<GemFly>();
            gemfly.Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0));
            return;
        }
    }

    /// <summary>
    /// Same pool-or-instantiate pattern as InitGem, using seedFlyList and seedFly, including the
    /// ±0.4 offset for new instances only.
    /// </summary>
    public void InitSeed(Transform trs)
    {
        if (seedFlyList.Count > 0)
        {
            seedFlyList[0].Init(trs.position);
        }
        else
        {
            GameObject obj = Instantiate(seedFly, transform);
            SeedFly seedfly = obj.GetComponent<SeedFly>();
            seedfly.Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0));
        }
    }
    public void InitBox(Transform trs)
    {
        // Only boxes spawned during the post-harvest reset state count toward the openBox mission.
        if (stateGame == StateGame.reset)
        {
            CheckMission((int)MissionBase.name.openBox);
        }

        if (boxFlyList.Count > 0)
        {
            boxFlyList[0].Init(trs.position);
        }
        else
        {
            GameObject obj = Instantiate(boxFly, transform);
            BoxFly boxfly = obj.GetComponent<BoxFly>();
            boxfly.Init(trs.position);
        }
    }

    /// <summary>
    /// Spawns a reset-object effect with the given sprite and position, passing the optional flag c
    /// through to ResetObjControl.Init.
    /// </summary>
    public void InitResetObj(Sprite spr, Vector3 pos, bool c = false)
    {
        if (resetObjControls.Count > 0)
        {
            resetObjControls[0].Init(spr, pos, c);
        }
        else
        {
            GameObject obj = Instantiate(resetObjFly, transform);
            ResetObjControl resetObj = obj.GetComponent<ResetObjControl>();
            resetObj.Init(spr, pos, c);
        }
    }

    /// <summary>
    /// Adds experience and levels up when exp reaches 40 × (2 × level − 1), which is 40 at level 1,
    /// 120 at level 2 and 200 at level 3. For example, at level 2 with 115 exp, a value of 5
    /// reaches 120, so the level becomes 3 and exp returns to 0.
    /// </summary>
    public void CollectExp(Transform trs, int value = 5)
    {

        // Random.Range with integer arguments excludes the maximum, so countExp is always 4.
        int countExp = UnityEngine.Random.Range(4, 5);

        dataConfig.exp += value;
        if (dataConfig.exp >= 40 * (2 * dataConfig.level - 1))
        {
            // Exp is reset to 0 rather than carrying the excess over, so any overshoot is dropped
            // on level-up.
            dataConfig.exp = 0;
            dataConfig.level++;
            uIControl.expControl.Change(dataConfig.level, 0);
            CheckMission((int)MissionBase.name.levelUp);

            // The level-up popup is activated on its first show. If it is already active, its
            // "notion1" animation is replayed instead.
            if (!uIControl.levelUpObj.gameObject.activeSelf)
            {
                uIControl.levelUpObj.gameObject.SetActive(true);
            }

            else
            {
                uIControl.levelUpObj.Play("notion1");
            }
            audioControl.playerUpSource.Play();
            // Each level-up grants 15 Gem and adds the same 15 to CashEarn.
            Gem += 15;
            CashEarn += 15;

        }

        else
        {
            uIControl.expControl.Change((float)(dataConfig.exp / (40 * (2 * dataConfig.level - 1))));
        }        
        // Spawns countExp exp particles, each scattered within ±0.8 units of the source, reusing
        // pooled ones when available.
        for (int i = 0; i < countExp; i++)
        {
            if (expFlyList.Count > 0)
            {
                expFlyList[0].Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0));
            }
            else
            {
                GameObject obj = Instantiate(expFly, transform);
                ExpFly expfly = obj.GetComponent<ExpFly>();
                expfly.Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0));
            }
        }
    }
}
