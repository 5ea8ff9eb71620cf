/*
 * Runs whole-game flows from a fresh start or a planted farm: saving and loading, pay for time
 * away, notification scheduling, the tutorial steps, the daily bonus, menus, links, analytics and
 * the loading overlay. Each test sends Engine.Log into its own list, asserts on both game state
 * and log text, and Dispose then fails the test if any captured line starts with "exception" or
 * "error". Reopen quits and rebuilds the scene on the same prefs file with the clock moved
 * forward. So each restart reads only what the quit saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Progress, time away, reminders, tutorial, daily bonus, menus, links, analytics and loading, each from the start; the stand-ins' lines are kept and none may be an exception.</summary>
[Collection("Scene")]
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this list holds only that test's lines.
    /// </summary>
    readonly List<string> log = new List<string>();

    GameManager Start() => Logging(NewGame.Start());

    GameManager Planted() => Logging(Farm.Planted());

    /// <summary>
    /// This has to run after NewGame.Start, which sets Engine.Log to a handler that drops every
    /// line.
    /// </summary>
    GameManager Logging(GameManager gm)
    {
        Engine.Log = log.Add;
        return gm;
    }

    /// <summary>Quits, and starts the app again (statics fresh, as in a new process) that many seconds later.</summary>
    GameManager Reopen(float away)
    {
        // The prefs path and target time are read before Engine.Reset and set again after it, so
        // the rebuilt game loads the saves written at Quit, `away` seconds later.
        string prefs = Engine.PrefsPath;
        DateTime at = Engine.Now.AddSeconds(away);
        Engine.Quit();
        Engine.Reset();
        Engine.PrefsPath = prefs;
        Engine.Now = at;
        // GameManager.isCloseOffline is set back to false here before the rebuild.
        GameManager.isCloseOffline = false;
        GameManager gm = Logging(Player.Scene.Build());
        Engine.Step();
        return gm;
    }

    /// <summary>
    /// The default empty part matches any line, since every string contains "".
    /// </summary>
    bool Logged(string start, string part = "") => log.Any(l => l.StartsWith(start) && l.Contains(part));

    /// <summary>
    /// xUnit calls this after each test, so an error line fails even a test whose asserts all
    /// passed.
    /// </summary>
    public void Dispose() => Assert.DoesNotContain(log, l => l.StartsWith("exception") || l.StartsWith("error"));

    [Fact]
    public void ProgressIsSavedAtQuitAndLoadedAtTheNextStart()
    {
        GameManager gm = Planted();
        gm.Profit = 1000;
        // Before the restart, one plot upgrade has cost 4 of the 1000, so the reopened game shows
        // 996.
        gm.UpGradeButton();
        gm.productControl[0].OnClickUpgrade();
        gm.UpGradeButton();
        gm.Gem = 12;

        gm = Reopen(0);
        Assert.Equal("p00", gm.productControl[0].baseProduct.idProduct);
        Assert.Equal("Lv 2", gm.productControl[0].txtLevel.text);
        Assert.Equal("996", gm.uIControl.ProfitTxt.text);
        Assert.Equal("12", gm.uIControl.gemTxt.text);
        Assert.Equal("150", gm.productControl[1].txtPriceUnlock.text);
        Assert.Equal(11, gm.dataConfig.indexTur);
    }

    [Fact]
    public void TimeAwayIsPaidAtStartUpToEightHours()
    {
        GameManager gm = Planted();
        gm.listGroundData.data[0].isAuto = true;

        // Ten hours away are capped at eight: 8 × 3600 s × 2 per second = 57600, shown as "57.6K".
        gm = Reopen(10 * 3600);
        Assert.True(gm.getOffline.gameObject.activeSelf);
        Assert.False(gm.uIControl.obj.activeSelf);
        Assert.Equal("57.6K", gm.getOffline.txtProfit.text);
        Assert.Equal(8 * 3600 * 2, gm.Profit);
        Assert.True(Logged("analytics: event open_game"));

        // Closing it offers the day's sale.
        gm.getOffline.Close();
        Assert.False(gm.getOffline.gameObject.activeSelf);
        Assert.True(gm.uIControl.gameplayObj.activeSelf);
        Assert.Contains(Engine.Objects, g => g.activeSelf && g.GetComponent<Sale>() != null);
    }

    [Fact]
    public void RemindersAreScheduledOnLeavingAndBoostsAndCancelledOnReturn()
    {
        GameManager gm = Start();
        Engine.Pause(true);
        // Leaving schedules the new-day reminder for the next midnight, plus reminders 8 hours and
        // 2 days out. Returning cancels all four.
        Assert.True(Logged("notification #1 scheduled", $"(at {Engine.Now.Date.AddDays(1):yyyy-MM-dd} 00:00:00): Idle Bud Farming: New day"));
        Assert.True(Logged("notification #2 scheduled in 08:00:00"));
        Assert.True(Logged("notification #4 scheduled in 2.00:00:00"));
        Engine.Pause(false);
        Assert.Equal(4, log.Count(l => l.EndsWith("cancelled")));

        gm.EndShowAdsRain();
        // The second rain cancels the first rain's reminder #5 and schedules #6 for two four-hour
        // rains minus 15 minutes: 7:45.
        gm.EndShowAdsRain();
        Assert.True(Logged("notification #5 cancelled"));
        Assert.True(Logged("notification #6 scheduled in 07:45:00", "water pump"));
        gm.EndShowAdsLoa();
        // The one-hour speaker reminds at 60 − 15 = 45 minutes.
        Assert.True(Logged("notification #7 scheduled in 00:45:00", "speaker"));

        log.Clear();
        // The quit schedules four reminders, numbered 8 to 11, and the next start cancels exactly
        // those.
        Reopen(60);
        Assert.Equal(new[] { 8, 9, 10, 11 }.Select(i => $"notification #{i} cancelled"), log.Where(l => l.EndsWith("cancelled")));
    }

    [Fact]
    public void TutorialStepsAdvanceOnTheirGoalsAndThePointerTaps()
    {
        GameManager gm = Start();
        UIControl ui = gm.uIControl;
        ButtonTur tur = ui.buttonTur;
        tur.OnClick();
        tur.OnClick();
        // Setting Profit while a step goal is met pays that step's reward at once, so 10 reads
        // back as 20.
        gm.Profit = 10;
        Assert.Equal(20, gm.Profit);
        Assert.True(ui.btnUpgrade.activeSelf);
        tur.OnClick();
        for (int i = 0; i < 4; i++) gm.productControl[0].OnClickUpgrade();
        Assert.Equal("Unlock Second Plot.\nReward : 500 gold", ui.missionTxt.text);
        double paid = gm.Profit;
        // The four upgrades cost 4 × 1.07^k for k = 0..3, a geometric sum of 4 × (1.07^4 − 1) /
        // 0.07 ≈ 17.86. The step pays 100 on top.
        Assert.Equal(20 - 4 * (Math.Pow(1.07, 4) - 1) / 0.07 + 100, paid, 6);

        gm.Profit += 100;
        gm.UpGradeButton();
        tur.OnClick();
        gm.choseProductControl.itemChoseProducts[0].ClickMe();
        // The 100 added, the 500 second-plot reward, minus the 150 plot price.
        Assert.Equal(paid + 100 + 500 - 150, gm.Profit, 6);
        gm.Profit = 1000;
        Assert.True(ui.uiGem.activeSelf && ui.btnShopItem.activeSelf);
        tur.OnClick();
        Assert.True(gm.shop.activeSelf);
        tur.OnClick();
        Assert.True(gm.listGroundData.data[0].isAuto);
        // The 1000 set above has already been paid to 2000 by its step.
        Assert.Equal(2000 - 1000 + 50000, gm.Profit); // the farmer's price is paid before the reward

        gm.OpenShop(0);
        tur.OnClick();
        Assert.True(ui.rainAskObj.activeSelf);
        Assert.Equal("Collect 100k Gold. Remember to Upgrade!\nReward : 100.K gold", ui.missionTxt.text);
        gm.RainClick();
        gm.Profit = 100000;
        // The 100k goal pays its 100k reward the moment Profit reaches it.
        Assert.Equal(200000, gm.Profit);
        tur.OnClick();
        Assert.True(ui.highObj.activeSelf);
        Assert.Equal(20200000, gm.Profit);
        Assert.Equal(9, gm.dataConfig.indexTur);

        // The plot-5 pointer, armed above its price, pays on what is left after spending.
        gm.Profit = gm.priceUnlock[4] + 1;
        // Profit drops to 1 after the pointer is armed, and the click still pays its 1.5e9 on top.
        gm.Profit = 1;
        tur.OnClick();
        Assert.Equal(1 + 1500000000, gm.Profit);
        Assert.Equal(10, gm.dataConfig.indexTur);
    }

    [Fact]
    public void StepSevenRewardIsCreditedAtOneStartOnly()
    {
        GameManager gm = Planted();
        gm.listGroundData.data[0].isAuto = true;
        gm.dataConfig.indexTur = 7;
        gm.Profit = 0;
        gm = Reopen(60);
        // One minute away at 2 per second pays 120, and step seven's 50000 is added at this start.
        Assert.Equal(120 + 50000, gm.Profit);
        gm.getOffline.Close();

        gm = Reopen(60);
        // The next start adds only another 120. Closing the offline panel after moving to step 8
        // pays nothing either.
        Assert.Equal(240 + 50000, gm.Profit);
        gm.dataConfig.indexTur = 8;
        gm.getOffline.Close();
        Assert.Equal(240 + 50000, gm.Profit);
    }

    [Fact]
    public void SavedTutorialStepResumesAtStartAndTheHarvestPointerEndsIt()
    {
        GameManager gm = Planted();
        Farm.Buy(gm, 5);
        gm.dataConfig.indexTur = 10;
        gm = Reopen(0);
        // The resumed game opens a sale first, and it must be closed before the tutorial button is
        // checked.
        Sale sale = Engine.Objects.Select(g => g.GetComponent<Sale>()).Single(s => s != null && s.gameObject.activeSelf);
        sale.Close();
        Assert.True(gm.uIControl.buttonTur.gameObject.activeSelf);

        gm.uIControl.buttonTur.OnClick();
        // The harvest pointer ends the tutorial: the reset, daily bonus and settings buttons show,
        // and the mission bar is hidden.
        Assert.True(gm.uIControl.resetObj.activeSelf);
        Assert.True(gm.uIControl.btndailyBonus.activeSelf && gm.uIControl.btnSetting.activeSelf);
        Assert.False(gm.uIControl.missionTxt.transform.parent.gameObject.activeSelf);
        Assert.Equal(11, gm.dataConfig.indexTur);
    }

    [Fact]
    public void DailyBonusPaysOncePerDayAndTheNextDayTheNextSlot()
    {
        GameManager gm = Start();
        // Moving the clock to 10 March of the next year makes the month text read "March!".
        Engine.Now = new DateTime(Engine.Now.Year + 1, 3, 10, 12, 0, 0);
        gm.ShowDailyBonus();
        Assert.True(gm.uIControl.dailyBonusObj.activeSelf);
        Assert.Equal("March!", gm.uIControl.txtMonth.text);
        gm.ClampDaily();
        Assert.Equal("5", gm.uIControl.gemTxt.text);
        Assert.True(gm.uIControl.collectedDaily[0].activeSelf);
        gm.CloseDaily();
        Assert.False(gm.uIControl.dailyBonusObj.activeSelf);
        Assert.True(gm.uIControl.obj.activeSelf);

        // Claimed today: no badge after a restart, and no second claim.
        gm = Reopen(3600);
        Assert.False(gm.uIControl.notiRedDailyBonus.activeSelf);
        gm.ShowDailyBonus();
        gm.ClampDaily();
        Assert.Equal("5", gm.uIControl.gemTxt.text);
        gm.CloseDaily();
        // A day later the next slot is offered. Its claim adds a free box, bringing CountFreeBox
        // to 2.
        Engine.Sleep(24 * 3600);
        gm.ShowDailyBonus();
        Assert.True(gm.uIControl.collectedDaily[0].activeSelf);
        Assert.False(gm.uIControl.collectedDaily[1].activeSelf);
        gm.ClampDaily();
        Assert.Equal(2, gm.CountFreeBox);
        Assert.True(gm.uIControl.collectedDaily[1].activeSelf);
    }

    [Fact]
    public void StatsFeedbackAndTheEscapeKeyExit()
    {
        GameManager gm = Planted();
        // After 1.1 seconds and one tap on the plot, stats read level 1, no harvests, 2 gold and 1
        // crop.
        Engine.Run(1.1f);
        gm.productControl[0].OnMouseDown();
        gm.OpenStats();
        Assert.True(gm.uIControl.statsObj.activeSelf);
        Assert.Equal(new[] { "1", "0", "2", "1" }, new[] { gm.uIControl.statsLevelTxt, gm.uIControl.statsHarvestTxt, gm.uIControl.statsGoldTxt, gm.uIControl.statsCropTxt }.Select(t => t.text));
        gm.CloseStats();
        gm.OpenFeedBack();
        Assert.True(gm.uIControl.panelFeedBack.activeSelf);
        Assert.False(gm.uIControl.statsObj.activeSelf || gm.uIControl.obj.activeSelf);
        gm.CloseFeedBack();
        Assert.True(gm.uIControl.obj.activeSelf);

        Engine.PressKey(KeyCode.Escape);
        // The Escape key is only handled on the next frame, so one step runs before the exit panel
        // is checked.
        Engine.Step();
        Assert.True(gm.uIControl.panelExitGame.activeSelf);
        gm.CloseExitGame();
        Assert.False(gm.uIControl.panelExitGame.activeSelf);
        gm.ExitGame();
        Assert.True(Engine.QuitRequested);
        Assert.True(Logged("application: quit requested"));
    }

    [Fact]
    public void LinksOpenTheirPagesAndTheChannelPaysOnlyOnce()
    {
        GameManager gm = Start();
        gm.yotube();
        Assert.Equal("30", gm.uIControl.gemTxt.text);
        Assert.False(gm.btnYoutube.activeSelf);
        gm.shareFB();
        gm.showRate();
        Assert.True(gm.popupRate.activeSelf);
        gm.UpdateGameNow(0);
        gm.OpenMoreGame();
        gm.CommingSoon();
        Assert.Equal("Coming Soon!", gm.uIControl.txtNoti.text);
        string[] pages = { "https://www.youtube.com/", "https://www.facebook.com/sharer/", "https://play.google.com/store/", "market://details" };
        // Each opened url is mapped to the expected prefix it starts with, or to null if none
        // matches. This checks all four pages in order.
        Assert.Equal(pages, log.Where(l => l.StartsWith("url opened: ")).Select(l => pages.FirstOrDefault(p => l.StartsWith("url opened: " + p))));

        gm = Reopen(0);
        gm.OpenShop(0);
        // The channel button stays hidden after the restart.
        Assert.False(gm.btnYoutube.activeSelf);
        gm.yotube();
        Assert.Equal("60", gm.uIControl.gemTxt.text);
        Assert.Equal(2, log.Count(l => l.StartsWith("url opened: https://www.youtube.com/")));
    }

    [Fact]
    public void ChairAndSlideTapsCountForTheirMissions()
    {
        GameManager gm = Start();
        gm.OpenMission();
        gm.dataConfig.listMission[0].baseMission = 7;
        gm.dataConfig.listMission[1].baseMission = 8;
        // Slots 0 and 1 are given missions 7 and 8 so the chair and slide taps count toward them.
        NgoaiCanh Prop(string name) => Engine.Objects.Single(g => g.name == name).GetComponent<NgoaiCanh>();
        for (int i = 0; i < 10; i++) Prop("ghe").OnClickUI();
        Prop("vanTruot").OnClickUI();
        Prop("house").OnClickUI();
        // Ten chair taps fill the first slot, and one slide tap counts 1 in the second. The house
        // tap counts for neither and only plays its sound once.
        Assert.Equal("10/10", gm.uIControl.missionUI[0].txtCount.text);
        Assert.Equal("1/10", gm.uIControl.missionUI[1].txtCount.text);
        Assert.True(gm.uIControl.greenDailyMission.activeSelf);
        Assert.Equal(1, gm.audioControl.houseSource.PlayCount);
    }

    [Fact]
    public void OnlineTimeAndEventsReachTheAnalytics()
    {
        GameManager gm = Start();
        Engine.Run(3);
        Engine.Pause(true);
        // Pausing pushes the three seconds played as the play_online_time user property.
        Assert.True(Logged("analytics: user property play_online_time = 3"));
        Assert.True(Logged("analytics: user property tur_step = 0"));
        gm.BuyCowx5();
        Assert.True(Logged("analytics: event Item_Tab {id=super_Eagle_eye}"));
    }

    [Fact]
    public void LoadingOverlayShowsATipUntilTheLoadEnds()
    {
        Start();
        ReloadControl r = ReloadControl.Instance;
        // The tip shown is one of the tips in r.tip, both at start and again after Load.
        Assert.Contains(r.txtTip.text, r.tip);
        r.OutLoad();
        Assert.False(r.gameObject.activeSelf);
        r.Load();
        Assert.True(r.gameObject.activeSelf);
        Assert.Equal("reload", r.anim.CurrentClip);
        Assert.Contains(r.txtTip.text, r.tip);
    }

    [Fact]
    public void PackageCheckAsksAndroidAndFindsNothingInstalled()
    {
        Start();
        // No package reports as installed, and the log line shows the Android call that was made.
        Assert.False(checkInstall.CheckInstallPackage("com.example.other"));
        Assert.True(Logged("android: com.aaa.MoreGames.isPackageInstalled(com.example.other, com.unity3d.player.UnityPlayer.currentActivity) -> False"));
    }
}
