/*
 * Holds the central state of a plot-based idle game: currency and multiplier properties write
 * through to the serialized listGroundData and dataConfig records and refresh their UI labels on
 * every set. The Profit setter also advances a step-by-step tutorial keyed on dataConfig.indexTur,
 * points a guide at the next button to press and pays fixed rewards. OnApplicationPause and
 * OnApplicationQuit save both records as JSON in PlayerPrefs and schedule reminder notifications.
 * On resume, timed boosts are restored from stored end timestamps and capped offline earnings are
 * collected from each plot's controller. The productControl array links everything: setters loop
 * over it to recompute lock state, profit and cooldown after any value those depend on changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Boost multipliers, each 1 while its boost is idle. On resume, scaleCloud and scaleLoa take
    /// the values stored in dataConfig, or 2 when the stored value is 0, and scaleRainbow becomes 3
    /// while the rainbow runs.
    /// </summary>
    public double scaleCloud = 1, scaleRainbow = 1, scaleLoa = 1;

    public static bool
        isReset;

    public thungRac[] ThungRac; //Trash can parameter 

    public Animator[] phunNuoc; // water parameter

    public Color gray = new Color32(143, 143, 143, 255); // básicc gray color

    public Sprite bgNgay, bgDem; // background for day and night

    public ListGroundData listGroundData;

    public GameObject popupRate; // poup for game rating on  google chplay

    public GameObject popupUpdateGame; // popup game update on Google play

    public BaseProduct[] baseProducts; // Array of plant data

    public BaseProduct[] baseLegendMonth;

    public string nameCashClick; // name of button get gold by click

    public Transform[] positionGround; // lock and plot position

    public Transform canvasProduct; // caanvas Product

    public Sprite[] groundSpr; // Array images of plot in different states (dry, wet, dying, etc)

    public Sprite[] frameSpr; // Array of image of frame product

    public Sprite[] profitXe; // Array of image of bowl

    public Sprite imgBox;

    public Color[] frameColor; // Array of item color

    public DataConfig dataConfig;

    public ProductControl[] productControl; //list Array of controller Product state

    public GameObject bg, ground, shopItem, shopItemNormal, shopCow, rainbowObj; // obj state

    public GameObject denHighObj;

    public GameObject cowX5; // giant cow

    public GameObject cowX2; // smal cow

    public GameObject cowNull; // is no cow

    public GameObject btnShareFB, btnYoutube; // is popup item on setting menu 
    //group items sale on Game
    public GameObject sale0, sale1, sale2, sale3, sale4, sale5, sale6, sale7, sale8, sale9, sale10;

    private Sale0 sale0Scripts;
    private Sale1 sale1Scripts;
    private Sale2 sale2Scripts;
    private Sale3 sale3Scripts;
    private Sale4 sale4Scripts;
    private Sale5 sale5Scripts;
    private Sale6 sale6Scripts;
    private Sale7 sale7Scripts;
    private Sale8 sale8Scripts;
    private Sale9 sale9Scripts;
    private Sale10 sale10Scripts;
    //background default day and high light
    public SpriteRenderer bgRender;
    //the price of the next plot
    public double[] priceUnlock;

    public ParticleSystem phaogiay; // the particle for events

    private bool OpenDaily; // bool on off activce login Daily Gift for User Player

    /// <summary>
    /// While true, the next resume skips boost restoring and offline earnings and sets it back to
    /// false.
    /// </summary>
    public bool ShowAds; // bool on off  for User Player be ready to receive ads

    private List<int> listIndexBox;
    //pára of drone
    public FlyCam Drone;

    public static bool
        isCloseOffline;

    //list data of Production of Group points
    public ChoseProductControl choseProductControl;
    //UI gameplay 
    public UIControl uIControl;
    //control controller Offline
    public GetOffline getOffline;
    // array list file data of Items both Up gradeItem and IAP buy
    public ItemShopItem[] itemShopItems, itemShopNormal;
    public BaseLevelList[] listDataUpgradeGround;

    private bool
        firstTimeOn; // bool, because start coroutine while in Editor then method OnApplicationPause is invoked after the first time.  So Fisttime is checked not to repeat Coroutine 
    //group BaseItem Upgrade of Managements Game and multiplier items Specialize
    public BaseItem baseItemAuto, baseItemCutAllTime, baseItemPowerSeed, baseItemSaleUpgrade, baseItemScaleAllProfit,
        basePowerSeedSeed, baseSaleUpgradeSeed, baseScaleAllProfitsSeed, basex31Profits;
    //group BaseItem Upgrade of Game and multiplier items Upgrade
    public BaseItem[] baseItemScale1Profit, baseupgradeProfit, baseItemGem, baseItemIap;

    public BaseMission[] baseMission;

    private StructItemList checkUpgradeGold,
        checkUpgradeSeed; // SAving state of item have to check if item have upgrade or not

    public GameObject shop, rainObj, coinFly, expFly, resetObjFly, boxFly, gemFly, seedFly;

    public TrailRenderer trailObj;

    public List<BoxFly> boxFlyList; // list data box to open through animation Panel

    public List<CoinFly> coinFlyList; // list data gold to open  through animation Panel

    public List<ExpFly> expFlyList;

    public List<GemFly>
        gemFlyList;

    public List<SeedFly> seedFlyList; // list data Seed item to open through animation Panel

    public List<ResetObjControl>
        resetObjControls; // list data provide and dispawn Reset item while lay down

    public double[]
        StartBootsQuality; // Bootsquality is the time pregress bar to decrease each time provide seed (similar to energy bar) 

    public double baseBoots, speedBoots; // base boots for parameter base boots same value with StartBootsQuality

    /// <summary>
    /// Remaining time of each boost. TimeSpan.Zero means none is running, and on resume cloud and
    /// loa are only restored when their value here is not zero.
    /// </summary>
    TimeSpan timeCountCloud, timeCountRainBow, timeCountLoa;

    public TimeSpan oneSeconds = new TimeSpan(0, 0, 1);

    public TimeSpan timeCountThungRac, timeSale;

    private List<BaseProduct>
        listComon, listUnComon, listRare, listLegendary; // list data Plat have been separated by the Rare index

    public List<BaseProduct> listLock; // list data Plat have been locked
    public Animation animXe, animThung; // animation provide item grow 

    bool changeListProductZigg;

    int countRes, deCountRes;

    public SpriteRenderer sprProfitXe;

    public Animator animMayBom, lightAnimator, animLoa, animDai; // anim Irrigation System Objects

    public double totalProfitHigh;

    public AudioControl audioControl;

    private Action ConfirmSeed;

    public StateGame stateGame;

    public StateUpgrade stateUpgrade;

    /// <summary>
    /// Backing field for CountProductUnlock, which also refreshes its label.
    /// </summary>
    private int countProductUnlock;

    /// <summary>
    /// Stores the free box count in dataConfig and keeps the box badge in step, but only once
    /// indexOpenLastGround has reached 9. A positive count shows the number. A count of zero or
    /// less hides the badge only while Profit is below 10^19 × 3^countOpenBox, so a '!' badge shown
    /// by the Profit setter stays. For example, with countOpenBox = 2 the limit is 9 × 10^19.
    /// </summary>
    public int CountFreeBox {
        get => dataConfig.countFreeBox;
        set {
            dataConfig.countFreeBox = value;
            if (dataConfig.indexOpenLastGround >= 9) {
                if (value > 0) {
                    if (!uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(true);
                    uIControl.txtCountNotiBox.text = value.ToString();
                }
                else if (uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf &&
                         Profit < Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox))
                    uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public int CountGoldBox {
        get => dataConfig.countGoldBox;
        set => dataConfig.countGoldBox = value;
    }

    /// <summary>
    /// Shows the count out of a fixed total, e.g. 12 gives "12/53".
    /// </summary>
    public int CountProductUnlock {
        get => countProductUnlock;
        set {
            countProductUnlock = value;
            uIControl.txtCountProductUnlock.text = value + "/53";
        }
    }

    /// <summary>
    /// Every set stores the balance, refreshes both profit labels, updates plot lock states,
    /// manages the box badge, may advance the tutorial and ends with CheckUpgrade.
    /// </summary>
    public double Profit {
        get => listGroundData.profit;
        set {
            listGroundData.profit = value;
            uIControl.ProfitTxt.text = GetTextUnit(value);
            uIControl.ProfitinShopTxt.text = GetTextUnit(value);
            // Plots recheck their lock state against the new balance only in normal state.
            if (stateGame == StateGame.normal) {
                for (int i = 0; i < productControl.Length; i++) productControl[i].CheckLock();
            }

            // With no free boxes left, the badge shows '!' once Profit reaches 10^19 ×
            // 3^countOpenBox and is hidden below that. The text is written only when the badge is
            // first turned on.
            if (CountFreeBox <= 0 && dataConfig.indexOpenLastGround >= 9) {
                if (Profit < Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox)) {
                    if (uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(false);
                }
                else {
                    if (!uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf) {
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(true);
                        uIControl.txtCountNotiBox.text = '!'.ToString();
                    }
                }
            }

            // The tutorial does not advance while the offline reward panel is active. The switch
            // has no case for 5, 6 or 8, so profit changes at those steps leave indexTur
            // unchanged.
            if (!getOffline.gameObject.activeSelf) switch (dataConfig.indexTur) {
                    case 1:
                        // Step 1 ends at 10 gold. For example, setting Profit to 12 moves to step
                        // 2 and leaves the balance at 22.
                        if (value >= 10) {
                            dataConfig.indexTur = 2;
                            // Rewards write the backing field, not Profit, so the setter and this
                            // switch are not entered again. That is why both labels are updated
                            // here by hand.
                            listGroundData.profit = value + 10;
                            uIControl.ProfitTxt.text = GetTextUnit(value + 10);
                            uIControl.ProfitinShopTxt.text = GetTextUnit(value + 10);
                            StartCoroutine(runInitCoin());
                            uIControl.txtMissionAnim.Play();
                            uIControl.missionImg.sprite = uIControl.missionIcon[1];
                            uIControl.missionImg.SetNativeSize();
                            uIControl.missionTxt.text = "Upgrade 5 California Kush.\nReward : 100 gold";
                            uIControl.btnUpgrade.SetActive(true);
                            audioControl.misionSource.Play();

                            // Points the tutorial guide at the upgrade button, and its tap runs
                            // UpGradeButton.
                            uIControl.buttonTur.Init(uIControl.btnUpgrade.transform, () => {
                                UpGradeButton();
                            });
                        }

                        break;
                    case 2:
                        // Step 2 completes when the first plot holds a product at level 5 or more.
                        // It pays 100 and moves on to step 3.
                        if (Instance.listGroundData.data[0].idProduct != string.Empty &&
                            Instance.listGroundData.data[0].levelProduct >= 5) {
                            dataConfig.indexTur = 3;
                            listGroundData.profit = value + 100;
                            uIControl.ProfitTxt.text = GetTextUnit(value + 100);
                            uIControl.ProfitinShopTxt.text = GetTextUnit(value + 100);
                            StartCoroutine(runInitCoin());
                            uIControl.txtMissionAnim.Play();
                            uIControl.missionTxt.text = "Unlock Second Plot.\nReward : 500 gold";
                            audioControl.misionSource.Play();

                            Debug.Log(listGroundData.profit);
                        }

                        break;
                    case 3:
                        // Needs a balance strictly above priceUnlock[1], the price of the second
                        // plot, and normal state. While this holds, each profit change arms the
                        // guide again on that plot.
                        if (value > priceUnlock[1] && stateGame == StateGame.normal) {
                            audioControl.misionSource.Play();
                            uIControl.buttonTur.Init(positionGround[1].transform, () => {
                                // Runs the second plot's lock-click handler before moving the
                                // tutorial on to step 4.
                                productControl[1].OnClickLock();
                                dataConfig.indexTur = 4;
                                value = Profit; // what was earned or spent since the pointer was armed stays
                                listGroundData.profit = value + 500;
                                uIControl.ProfitTxt.text = GetTextUnit(value + 500);
                                uIControl.ProfitinShopTxt.text = GetTextUnit(value + 500);
                                StartCoroutine(runInitCoin());

                                uIControl.missionTxt.text = "Collect 1000 Gold. Remember to Upgrade!\nReward : 1000 gold";
                                uIControl.txtMissionAnim.Play();
                            });
                        }

                        break;
                    case 4:
                        // Step 4 ends at 1000 gold. It reveals the gem, seed, box, shop and
                        // per-second UI and pays 1000.
                        if (value >= 1000) {
                            audioControl.misionSource.Play();
                            dataConfig.indexTur = 5;
                            uIControl.missionTxt.text =
                                "Automatic California Kush Production.\nReward : 50.K gold";
                            uIControl.txtMissionAnim.Play();
                            uIControl.uiGem.SetActive(true);
                            uIControl.uiZigg.SetActive(true);
                            uIControl.uiProfitPerSecond.SetActive(true);
                            uIControl.uiSeed.SetActive(true);
                            uIControl.btnBox.SetActive(true);
                            uIControl.btnShopItem.SetActive(true);
                            // Only the trash can whose index is stored under "trash" in
                            // PlayerPrefs stays visible. All others are hidden.
                            for (int i = 0; i < ThungRac.Length; i++)
                                if (i != PlayerPrefs.GetInt("trash")) ThungRac[i].gameObject.SetActive(false);
                                else ThungRac[i].gameObject.SetActive(true);
                            listGroundData.profit = value + 1000;
                            uIControl.ProfitTxt.text = GetTextUnit(value + 1000);
                            uIControl.ProfitinShopTxt.text = GetTextUnit(value + 1000);
                            StartCoroutine(runInitCoin());

                            // Two-stage guide: tapping the shop button opens shop tab 0 and then
                            // moves the guide to the first normal shop item.
                            uIControl.buttonTur.Init(uIControl.btnShopItem.transform, () => {
                                OpenShop(0);
                                audioControl.misionSource.Play();
                                uIControl.buttonTur.Init(itemShopNormal[0].transform, () => {
                                    // Buying that item is what ends step 5 and pays 50,000.
                                    itemShopNormal[0].Buy();
                                    value = Profit; // what was earned since the pointer was armed stays, less the farmer's price
                                    dataConfig.indexTur = 6;

                                    audioControl.misionSource.Play();

                                    listGroundData.profit = value + 50000;
                                    uIControl.ProfitTxt.text = GetTextUnit(value + 50000);
                                    uIControl.ProfitinShopTxt.text = GetTextUnit(value + 50000);
                                    StartCoroutine(runInitCoin());

                                    uIControl.missionTxt.text = "Make it Rain!\nReward : 50.K gold";
                                    uIControl.txtMissionAnim.Play();
                                });
                            });
                        }

                        break;
                    case 7:
                        // Step 7 ends at 100,000 gold. It pays 100,000 and points the guide at the
                        // party button, whose tap pays 20,000,000, sets step 9 and calls
                        // CallToHigh.
                        if (value >= 100000) {
                            audioControl.misionSource.Play();
                            dataConfig.indexTur = 8;
                            uIControl.btnHighObj.SetActive(true);
                            uIControl.missionTxt.text = "Make Party!\nReward : 20.M gold";
                            uIControl.txtMissionAnim.Play();
                            uIControl.btnHighObj.SetActive(true);

                            listGroundData.profit = value + 100000;
                            uIControl.ProfitTxt.text = GetTextUnit(value + 100000);
                            uIControl.ProfitinShopTxt.text = GetTextUnit(value + 100000);
                            StartCoroutine(runInitCoin());

                            uIControl.buttonTur.Init(uIControl.btnHighObj.transform, () => {
                                value = Profit; // what was earned or spent since the pointer was armed stays
                                listGroundData.profit = value + 20000000;
                                uIControl.ProfitTxt.text = GetTextUnit(value + 20000000);
                                uIControl.ProfitinShopTxt.text = GetTextUnit(value + 20000000);
                                StartCoroutine(runInitCoin());
                                audioControl.misionSource.Play();
                                uIControl.missionTxt.text =
                                    "Unlock plot 5. Remember to Upgrade!\nReward : 1.5B gold";
                                uIControl.txtMissionAnim.Play();
                                dataConfig.indexTur = 9;
                                CallToHigh();
                            });
                        }

                        break;
                    case 9:
                        // Same pattern as step 3, but for index 4: priceUnlock[4],
                        // positionGround[4] and productControl[4] are the plot the mission text
                        // calls plot 5.
                        if (value > priceUnlock[4] && stateGame == StateGame.normal) {
                            audioControl.misionSource.Play();
                            uIControl.buttonTur.Init(positionGround[4].transform, () => {
                                productControl[4].OnClickLock();
                                dataConfig.indexTur = 10;
                                value = Profit; // what was earned or spent since the pointer was armed stays
                                listGroundData.profit = value + 1500000000;
                                uIControl.ProfitTxt.text = GetTextUnit(value + 1500000000);
                                uIControl.ProfitinShopTxt.text = GetTextUnit(value + 1500000000);
                                StartCoroutine(runInitCoin());

                                uIControl.missionTxt.text = "Unlock plot 6. Remember to Upgrade!";
                                uIControl.txtMissionAnim.Play();
                            });
                        }

                        break;
                }

            // Runs after every profit change, whether or not a tutorial step fired.
            CheckUpgrade();
        }
    }

    public double ProfitTotal {
        get => listGroundData.profitTotal;
        set => listGroundData.profitTotal = value;
    }

    /// <summary>
    /// Stores gems in dataConfig and refreshes both the main and the shop gem labels.
    /// </summary>
    public double Gem {
        get => dataConfig.gem;
        set {
            dataConfig.gem = value;
            uIControl.gemTxt.text = GetTextUnit(value);
            uIControl.geminShopTxt.text = GetTextUnit(value);
        }
    }

    /// <summary>
    /// These three only forward to dataConfig counters and refresh no UI.
    /// </summary>
    public double CashPurchase {
        get => dataConfig.gemPurchase;
        set => dataConfig.gemPurchase = value;
    }

    public double CashEarn {
        get => dataConfig.gemEran;
        set => dataConfig.gemEran = value;
    }

    public double CashSpend {
        get => dataConfig.gemSpend;
        set => dataConfig.gemSpend = value;
    }

    /// <summary>
    /// A seed change updates three labels, recomputes each plot's profit, refreshes the per-second
    /// total and rechecks upgrades. The power label is seed × PowerSeedBonus: for example, 20 seeds
    /// with a bonus of 2 show GetTextUnit(40) followed by '%'.
    /// </summary>
    public double Seed {
        get => dataConfig.seed;
        set {
            dataConfig.seed = value;
            uIControl.seedTxt.text = GetTextUnit(value);
            uIControl.seedinShopTxt.text = GetTextUnit(value);
            uIControl.powerSeedTxt.text = GetTextUnit(value * PowerSeedBonus) + '%';
            for (int i = 0; i < productControl.Length; i++) productControl[i].GetProfit();
            ShowProfitsPerSeconds();
            CheckUpgrade();
        }
    }

    /// <summary>
    /// The bonus label shows the raw number with "%", while the power label goes through
    /// GetTextUnit. Plot profits and the per-second total are recomputed, but upgrades are not
    /// rechecked.
    /// </summary>
    public double PowerSeedBonus {
        get => listGroundData.powerSeedBonus;
        set {
            listGroundData.powerSeedBonus = value;
            uIControl.powerSeedBonusTxt.text = value + "%";
            uIControl.powerSeedTxt.text = GetTextUnit(Seed * value) + "%";
            for (int i = 0; i < productControl.Length; i++) productControl[i].GetProfit();
            ShowProfitsPerSeconds();
        }
    }

    /// <summary>
    /// Only recomputes each plot's profit. The per-second label is not refreshed here.
    /// </summary>
    public float ScaleAllProfit {
        get => listGroundData.scaleAllProfit;
        set {
            listGroundData.scaleAllProfit = value;
            for (int i = 0; i < productControl.Length; i++) productControl[i].GetProfit();
        }
    }

    /// <summary>
    /// Recomputes each plot's cooldown so the new time cut applies at once.
    /// </summary>
    public float CutAllTime {
        get => listGroundData.cutAllTime;
        set {
            listGroundData.cutAllTime = value;
            for (int i = 0; i < productControl.Length; i++) productControl[i].GetCoolDown();
        }
    }

    /// <summary>
    /// Adds up every plot's profit per second and shows the sum with a "/s" suffix.
    /// </summary>
    public void ShowProfitsPerSeconds() {
        double profitPerSecond = 0;
        for (int i = 0; i < productControl.Length; i++) profitPerSecond += productControl[i].GetProfitPerSeconds();
        uIControl.txtProfitsPerSeconds.text = GetTextUnit(profitPerSecond) + "/s";
    }

    /// <summary>
    /// Pausing saves and schedules reminders. Resuming restores boosts, pays offline earnings and
    /// cancels the reminders.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if (pause) {
            if (listGroundData != null) {
                // The save time is stamped before serializing, so the next resume measures time
                // away from this moment.
                listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
                PlayerPrefs.SetString("data", JsonUtility.ToJson(listGroundData));
            }

            if (dataConfig != null) PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
            LogUserProPerties();
            // The daily reminder fires at the next midnight. For example, at 21:30 the delay is
            // tomorrow 00:00 minus now, 2h30m.
            CallNoti(
                new DateTime(UnbiasedTime.Instance.Now().AddDays(1).Year, UnbiasedTime.Instance.Now().AddDays(1).Month,
                        UnbiasedTime.Instance.Now().AddDays(1).Day).Subtract(UnbiasedTime.Instance.Now()),
                "New day has come, come and get your Reward for bigger Prize", "dailyBonus");
            // These three reminders use fixed delays of 8, 24 and 48 hours, each under its own
            // key.
            CallNoti(new TimeSpan(8, 0, 0), "Your Bud Farm is missing oyu,comback and say \"Hi\"", "8tieng");
            CallNoti(new TimeSpan(24, 0, 0), "Your Bud farm has full of Coins, come and collect all of it", "24tieng");
            CallNoti(new TimeSpan(48, 0, 0), "Someting happen with your Bud farm? They need you help!!!", "48tieng");
        }
        else {
            // The first resume after launch only sets the flag and restores nothing.
            if (!firstTimeOn)
                firstTimeOn = true;
            else if (!ShowAds) {
                // Restores the cloud boost only when an end time is stored and a countdown was
                // running in this session.
                if (dataConfig.timeClound != string.Empty && timeCountCloud != TimeSpan.Zero) {
                    // Stopping by name matches the coroutine started by name below, so two
                    // countdowns never run together.
                    StopCoroutine("CountDownCloud");
                    TimeSpan timeLeft = ReadTimestamp(dataConfig.timeClound).Subtract(UnbiasedTime.Instance.Now());
                    // More than one second must remain. Otherwise the boost is ended: multiplier
                    // back to 1, counters hidden, pump and all four sprinklers set to idle.
                    if (timeLeft.TotalSeconds > 1) {
                        timeCountCloud = timeLeft;
                        uIControl.rainCountObj.SetActive(true);
                        uIControl.rainCountObjOnAsk.SetActive(true);
                        // A stored multiplier of 0 is replaced by 2 and saved back before use.
                        if (dataConfig.scaleCloud == 0) dataConfig.scaleCloud = 2;
                        scaleCloud = dataConfig.scaleCloud;
                        uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" +
                                                     timeCountCloud.Minutes.ToString("00") + ":" +
                                                     timeCountCloud.Seconds.ToString("00");
                        uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" +
                                                          timeCountCloud.Minutes.ToString("00") + ":" +
                                                          timeCountCloud.Seconds.ToString("00");
                        StartCoroutine("CountDownCloud");
                        animMayBom.SetInteger("type", 1);
                    }
                    else {
                        timeCountCloud = TimeSpan.Zero;
                        uIControl.rainCountObj.SetActive(false);
                        uIControl.rainCountObjOnAsk.SetActive(false);

                        scaleCloud = 1;
                        animMayBom.SetInteger("type", 0);
                        phunNuoc[0].Play("Idle");
                        phunNuoc[1].Play("Idle");
                        phunNuoc[2].Play("Idle");
                        phunNuoc[3].Play("Idle");
                    }
                }

                // Same restore for the loa boost. Its animators get "click" 0 while it runs and 1
                // once it has ended.
                if (dataConfig.timeLoa != string.Empty && timeCountLoa != TimeSpan.Zero) {
                    StopCoroutine("CountDownLoa");
                    TimeSpan timeLeft = ReadTimestamp(dataConfig.timeLoa).Subtract(UnbiasedTime.Instance.Now());
                    if (timeLeft.TotalSeconds > 1) {
                        timeCountLoa = timeLeft;
                        uIControl.loaCountObj.SetActive(true);
                        uIControl.loaCountObjAsk.SetActive(true);
                        if (dataConfig.scaleLoa == 0) dataConfig.scaleLoa = 2;
                        scaleLoa = dataConfig.scaleLoa;
                        uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" +
                                                    timeCountLoa.Minutes.ToString("00") + ":" +
                                                    timeCountLoa.Seconds.ToString("00");
                        uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" +
                                                         timeCountLoa.Minutes.ToString("00") + ":" +
                                                         timeCountLoa.Seconds.ToString("00");
                        StartCoroutine("CountDownLoa");
                        animLoa.SetInteger("click", 0);
                        animDai.SetInteger("click", 0);
                    }
                    else {
                        timeCountLoa = TimeSpan.Zero;
                        uIControl.loaCountObj.SetActive(false);
                        uIControl.loaCountObjAsk.SetActive(false);

                        scaleLoa = 1;
                        animLoa.SetInteger("click", 1);
                        animDai.SetInteger("click", 1);
                    }
                }

                // The rainbow is restored whenever an end time is saved, its running countdown
                // stopped first, and its multiplier is fixed at 3.
                if (dataConfig.timeRainBow != string.Empty) {
                    StopCoroutine("CountDownRainBow");
                    TimeSpan timeLeft = ReadTimestamp(dataConfig.timeRainBow).Subtract(UnbiasedTime.Instance.Now());
                    if (timeLeft.TotalSeconds > 1) {
                        timeCountRainBow = timeLeft;
                        uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" +
                                                        timeCountRainBow.Minutes.ToString("00") + ":" +
                                                        timeCountRainBow.Seconds.ToString("00");
                        StartCoroutine("CountDownRainBow");
                        if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                            uIControl.txtTimeRainBow.gameObject.SetActive(true);
                        scaleRainbow = 3;
                        rainbowObj.SetActive(true);
                    }
                    else {
                        timeCountRainBow = TimeSpan.Zero;
                        uIControl.txtTimeRainBow.gameObject.SetActive(false);
                        if (uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                            uIControl.txtTimeRainBow.gameObject.SetActive(false);
                        scaleRainbow = 1;
                        rainbowObj.SetActive(false);
                    }
                }

                // Restores the trash boost for the can stored under "trash". Both branches set
                // "type" to 1 and differ only in the state played and in whether the timer shows.
                if (dataConfig.timeThungRac != string.Empty) {
                    StopCoroutine("CountDownThungRac");
                    TimeSpan timeLeft =
                        ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
                    if (timeLeft.TotalSeconds > 1) {
                        timeCountThungRac = timeLeft;
                        uIControl.timeThungRactxt.gameObject.SetActive(true);
                        ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
                        ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                        Debug.Log(1);
                        uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" +
                                                         timeCountThungRac.Minutes.ToString("00") + ":" +
                                                         timeCountThungRac.Seconds.ToString("00");
                        StartCoroutine("CountDownThungRac");
                    }
                    else {
                        timeCountThungRac = TimeSpan.Zero;
                        uIControl.timeThungRactxt.gameObject.SetActive(false);
                        ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
                        ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                        Debug.Log(2);
                    }
                }

                // Time away is rounded down to 0 under 60 seconds and capped at 8 hours. For
                // example, 30 s gives 0, 3 h gives 10800 and 10 h gives 28800.
                double totalSecond = 0f;
                if (listGroundData.lastTime != string.Empty) {
                    TimeSpan timeOffline = UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(listGroundData.lastTime));
                    if (timeOffline.TotalSeconds < 60)
                        totalSecond = 0;
                    else if (timeOffline.TotalHours > 8)
                        totalSecond = 28800;
                    else
                        totalSecond = timeOffline.TotalSeconds;
                }

                // No offline earnings are paid in reset or high state.
                if (totalSecond > 0 && stateGame != StateGame.reset && stateGame != StateGame.high) {
                    // In upgrade state, UpGradeButton runs first, before plots are paid.
                    if (stateGame == StateGame.upgrade) UpGradeButton();

                    // The stamp moves to now so the same time away is not paid twice on a later
                    // resume.
                    listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
                    double profit = 0;
                    // Plot data entry i is paired with productControl[i]. Only plots with a level
                    // above 0 earn.
                    for (int i = 0; i < listGroundData.data.Count; i++)
                        if (listGroundData.data[i].levelProduct > 0)
                            profit += productControl[i].SetProfitAfterTime(
                                totalSecond * (dataConfig.x5Offline ? 5 : 1));

                    // When anything was earned, the gameplay UI and popups are closed, the offline
                    // panel shows the amount, and both records add it to their offline totals and
                    // open counts.
                    if (profit > 0) {
                        uIControl.gameplayObj.SetActive(false);

                        uIControl.obj.SetActive(false);
                        CloseAllPopUp();
                        getOffline.Init(profit);
                        dataConfig.timeOffline += profit;
                        listGroundData.timeOffline += profit;
                        dataConfig.countStartTime++;
                        listGroundData.timeOpen++;
                        LogEventOpenGame();
                    }
                }
            }
            else {
                // A resume while ShowAds is true only clears the flag.
                ShowAds = false;
            }

            // Each reminder is cancelled only when its PlayerPrefs key holds a non-zero value.
            if (PlayerPrefs.GetInt("dailyBonus") != 0) CancelNoti("dailyBonus");
            if (PlayerPrefs.GetInt("8tieng") != 0) CancelNoti("8tieng");
            if (PlayerPrefs.GetInt("24tieng") != 0) CancelNoti("24tieng");
            if (PlayerPrefs.GetInt("48tieng") != 0) CancelNoti("48tieng");
        }
    }

    /// <summary>
    /// Saves and schedules the same way as pausing, with different reminder texts.
    /// </summary>
    private void OnApplicationQuit() {
        if (listGroundData != null) {
            listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
            PlayerPrefs.SetString("data", JsonUtility.ToJson(listGroundData));
        }

        if (dataConfig != null) PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
        LogUserProPerties();
        CallNoti(
            new DateTime(UnbiasedTime.Instance.Now().AddDays(1).Year, UnbiasedTime.Instance.Now().AddDays(1).Month,
                    UnbiasedTime.Instance.Now().AddDays(1).Day).Subtract(UnbiasedTime.Instance.Now()),
            "New day has come, come and get your Reward for bigger Prize", "dailyBonus");
        CallNoti(new TimeSpan(8, 0, 0), "Your manager Cow is missing oyu,comback and say \"Hi\"", "8tieng");
        CallNoti(new TimeSpan(24, 0, 0), "Your farm has full of Coins, come and collect all of it", "24tieng");
        CallNoti(new TimeSpan(48, 0, 0), "Someting happen with your farm? Your manager Cow need you help!!!", "48tieng");
    }

    /// <summary>
    /// Shows the reset button and the truck when any plot from index 5 on holds a product. The
    /// sound plays only when the button was hidden before. If none holds one, both are hidden. For
    /// example, a product on productControl[6] turns the button on, while products only on plots 0
    /// to 4 leave it off.
    /// </summary>
    public void CheckactiveReset() {
        for (int i = 5; i < productControl.Length; i++)
            if (productControl[i].baseProduct != null) {
                if (!uIControl.btnResetObj.activeSelf) {
                    uIControl.btnResetObj.SetActive(true);
                    animXe.gameObject.SetActive(true);
                    audioControl.Oto(0);
                }

                return;
            }

        uIControl.btnResetObj.SetActive(false);
        animXe.gameObject.SetActive(false);
    }
}
