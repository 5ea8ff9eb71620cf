/*
 * Scene tests for farm plots cover tutorial planting, plot purchase, harvesting, upgrades, boosts,
 * offline earnings and saved timestamps. The Farm helpers build shared starting states. Planted
 * plays the tutorial's two taps. Buy unlocks and plants plots in index order. Restart rebuilds the
 * scene on the same prefs path and clock, so saved data is read back. Tests in the Scene
 * collection share the static Engine, so xUnit runs them one at a time, and each test starts its
 * own game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Farms past the tutorial's first plot.</summary>
static class Farm
{
    /// <summary>A new game whose first plot the tutorial's two taps planted; the tutorial then ends, so its rewards stay out.</summary>
    public static GameManager Planted()
    {
        GameManager gm = NewGame.Start();
        gm.uIControl.buttonTur.OnClick();
        gm.uIControl.buttonTur.OnClick();
        gm.dataConfig.indexTur = 11;
        return gm;
    }

    /// <summary>Plots 1 .. last bought in order, each paid for and planted with its first crop.</summary>
    public static void Buy(GameManager gm, int last)
    {
        for (int i = 1; i <= last; i++)
        {
            // Profit is set to exactly each plot's price, so balance from earlier steps doesn't
            // carry into the next purchase.
            gm.Profit = gm.priceUnlock[i];
            gm.productControl[i].OnClickLock();
            // Card 0 is the plot's first crop. The lock tap has to open the chooser before a card
            // can plant.
            gm.choseProductControl.itemChoseProducts[0].ClickMe();
        }
    }

    /// <summary>Quits, then starts the game again on the same prefs and clock.</summary>
    public static GameManager Restart()
    {
        // Path and clock are read before Quit and Reset and restored afterwards, so the rebuilt
        // scene loads what the quit game saved, at the same time.
        string prefs = Engine.PrefsPath;
        DateTime now = Engine.Now;
        Engine.Quit();
        Engine.Reset();
        Engine.Log = _ => { };
        Engine.PrefsPath = prefs;
        Engine.Now = now;
        GameManager gm = Player.Scene.Build();
        // One step runs the new scene's startup before the caller reads it.
        Engine.Step();
        return gm;
    }
}

[Collection("Scene")]
public class PlotTests
{
    [Fact]
    public void TutorialPlantsTheFirstPlotAndTheNextIsBoughtForItsPrice()
    {
        GameManager gm = NewGame.Start();
        // The first tutorial tap opens the chooser and the second plants plot 0.
        gm.uIControl.buttonTur.OnClick();
        Assert.True(gm.choseProductControl.gameObject.activeSelf);
        gm.uIControl.buttonTur.OnClick();

        ProductControl plot1 = gm.productControl[1];
        Assert.Equal("p00", gm.productControl[0].baseProduct.idProduct);
        Assert.Equal(1, gm.listGroundData.data[0].levelProduct);
        Assert.Equal(1, gm.dataConfig.indexTur);
        Assert.True(plot1.lockObj.activeSelf);
        Assert.Equal("150", plot1.txtPriceUnlock.text);

        gm.dataConfig.indexTur = 11;
        // The profit is still below the 150 price, so this tap opens no chooser.
        plot1.OnClickLock();
        Assert.False(gm.choseProductControl.gameObject.activeSelf);
        // Buying at 200 leaves 200 − 150 = 50. Plot 1's first crop is p10, where plot 0's is p00.
        gm.Profit = 200;
        plot1.OnClickLock();
        gm.choseProductControl.itemChoseProducts[0].ClickMe();

        Assert.Equal("p10", plot1.baseProduct.idProduct);
        Assert.Equal(50, gm.Profit);
        // Planting plot 1 adds an entry with item id 0 and index 1.
        Assert.Contains(gm.listGroundData.structItemList, s => s.idItem == 0 && s.index == 1);
    }

    [Fact]
    public void ChooserCardWithNoCropForThePlotShowsTheLockAndPlantsNothing()
    {
        GameManager gm = Farm.Planted();
        ItemChoseProduct card = gm.choseProductControl.itemChoseProducts[3];
        gm.GetDatazigg("p03").index = 1;
        // Content where plot 1 has one crop fewer than the chooser has cards.
        gm.baseProducts = gm.baseProducts.Where(p => p.idProduct != "p13").ToArray();
        // Profit still equals the price at the end, so the lock tap alone doesn't charge for the
        // plot.
        gm.Profit = gm.priceUnlock[1];
        gm.productControl[1].OnClickLock();

        // Card 3 has no crop for plot 1, so it shows its lock and hides its grid, and tapping it
        // plants and charges nothing.
        Assert.True(card.objLock.activeSelf);
        Assert.False(card.gridLayout.gameObject.activeSelf);
        card.ClickMe();
        Assert.Equal("p00", gm.productControl[0].baseProduct.idProduct);
        Assert.Equal(gm.priceUnlock[1], gm.Profit);
    }

    [Fact]
    public void GrownCropPaysOnTapAndByItselfOnceAuto()
    {
        GameManager gm = Farm.Planted();
        ProductControl plot = gm.productControl[0];
        // A tap right after planting pays nothing. After 1.1 s the tap pays 2 profit and 5 exp.
        plot.OnMouseDown();
        Assert.Equal(0, gm.Profit);
        Engine.Run(1.1f);
        plot.OnMouseDown();
        Assert.Equal(2, gm.Profit);
        Assert.Equal(5, gm.dataConfig.exp);

        // Once the plot is auto and the rate is refreshed, 3.15 s brings three more harvests of 2:
        // 2 + 3·2 = 8.
        gm.listGroundData.data[0].isAuto = true;
        gm.ShowProfitsPerSeconds();
        Engine.Run(3.15f);

        Assert.Equal(8, gm.Profit);
        Assert.Equal("8", gm.uIControl.ProfitTxt.text);
        Assert.Equal("2/s", gm.uIControl.txtProfitsPerSeconds.text);
    }

    [Fact]
    public void UpgradeModeBuysOneTenOrAsManyLevelsAsProfitPays()
    {
        GameManager gm = Farm.Planted();
        ProductControl plot = gm.productControl[0];
        gm.Profit = 1000;
        gm.UpGradeButton();
        Assert.True(plot.upgradeObj.activeSelf);
        // One level from 1 to 2 costs 4, leaving 996.
        plot.OnClickUpgrade();
        Assert.Equal(2, gm.listGroundData.data[0].levelProduct);
        Assert.Equal(996, gm.Profit, 6);

        // The mode moves from one to ten. Ten levels from level 2 cost the geometric sum
        // 4·1.07·(1.07^10 − 1)/0.07.
        gm.ChangeTypeUpgrade();
        Assert.Equal("+10", plot.txtLevelUpgrade.text);
        plot.OnClickUpgrade();
        Assert.Equal(12, gm.listGroundData.data[0].levelProduct);
        Assert.Equal(996 - 4 * 1.07 * (Math.Pow(1.07, 10) - 1) / 0.07, gm.Profit, 6);

        // A second change selects max, which buys levels while profit lasts. What is left is below
        // the next level's price, 4·1.07^(level − 1).
        gm.ChangeTypeUpgrade();
        plot.OnClickUpgrade();
        int level = gm.listGroundData.data[0].levelProduct;
        Assert.True(level > 13);
        Assert.InRange(gm.Profit, 0, 4 * Math.Pow(1.07, level - 1));
        Assert.Equal("Lv " + level, plot.txtLevel.text);

        gm.UpGradeButton();
        Assert.False(plot.upgradeObj.activeSelf);
    }

    [Fact]
    public void ProfitFollowsBoostsAndCooldownFollowsCuts()
    {
        GameManager gm = Farm.Planted();
        GroundData data = gm.listGroundData.data[0];
        // Both ad boosts together turn 2 into 8. Then 10 seeds add 20%, giving 9.6.
        Assert.Equal(2, data.currentProfit);
        gm.EndShowAdsRain();
        gm.EndShowAdsLoa();
        Assert.Equal(8, data.currentProfit);
        gm.Seed = 10;
        Assert.Equal(8 * 1.2, data.currentProfit, 6);

        // A cut of 50 gives a 0.5 s cooldown, and the rainbow then divides it by 3.
        gm.CutAllTime = 50;
        Assert.Equal(0.5f, data.currentCoolDown, 5);
        gm.ShowRainBow();
        Assert.Equal(0.5f / 3, data.currentCoolDown, 5);
    }

    [Fact]
    public void UpgradePriceIsTheGeometricSumLessTheSale()
    {
        GameManager gm = Farm.Planted();
        ProductControl plot = gm.productControl[0];
        gm.stateUpgrade = GameManager.StateUpgrade.ten;
        // Ten levels from level 1 cost 4·(1.07^10 − 1)/0.07 ≈ 55.27. A sale of 90 leaves a tenth,
        // ≈ 5.53.
        double ten = 4 * (Math.Pow(1.07, 10) - 1) / 0.07;
        Assert.Equal(ten, plot.GetPriceUpgrade().price, 6);
        gm.listGroundData.data[0].saleUpgrade = 90;
        Assert.Equal(ten / 10, plot.GetPriceUpgrade().price, 6);

        gm.stateUpgrade = GameManager.StateUpgrade.max;
        // Max mode still quotes 1 level when profit covers none. With just over the sale price of
        // ten, it quotes 10.
        gm.Profit = 0.1;
        Assert.Equal(1, plot.GetPriceUpgrade().level);
        gm.Profit = ten / 10 + 0.01;
        Assert.Equal(10, plot.GetPriceUpgrade().level);
    }

    [Fact]
    public void TimeAwayPaysAutoPlotsAndTheAdDoublesIt()
    {
        GameManager gm = Farm.Planted();
        // Plot 1 is bought but not auto. An hour away pays only plot 0: 3600 s × 2/s = 7200, and
        // the ad doubles it to 14400.
        Farm.Buy(gm, 1);
        gm.Profit = 0;
        gm.listGroundData.data[0].isAuto = true;
        Engine.Pause(true);
        Engine.Sleep(3600);
        Engine.Pause(false);

        Assert.True(gm.getOffline.gameObject.activeSelf);
        Assert.Equal(7200, gm.Profit);
        gm.ShowAdsx2Start();
        Assert.Equal(14400, gm.Profit);
        Assert.Equal(gm.GetTextUnit(14400), gm.getOffline.txtProfit.text);
        // The other plot earned nothing away, but its crop has grown.
        gm.productControl[1].OnMouseDown();
        Assert.Equal(14420, gm.Profit);
    }

    [Fact]
    public void TimestampsRoundTripAndUnsetOnesReadAsLongAgo()
    {
        GameManager gm = NewGame.Start();
        // A time with sub-second ticks must survive the write/read pair exactly. Null and empty
        // read as MinValue.
        DateTime t = new DateTime(2024, 2, 29, 23, 59, 58, DateTimeKind.Local).AddTicks(1234567);
        Assert.Equal(t, gm.ReadTimestamp(gm.WriteTimestamp(t)));
        Assert.Equal(DateTime.MinValue, gm.ReadTimestamp(null));
        Assert.Equal(DateTime.MinValue, gm.ReadTimestamp(""));

        // Both boosts are started before the restart, so the reloaded game shows the rain boost
        // active with scaleCloud 2.
        gm.EndShowAdsRain();
        gm.EndShowAdsLoa();
        gm = Farm.Restart();
        Assert.Equal(2, gm.scaleCloud);
        Assert.True(gm.uIControl.rainCountObj.activeSelf);
        // Each boost counts down its own time.
        Engine.Run(2, 1);
        // Both boost timers show three seconds fewer than their full length.
        Assert.Equal("03:59:57", gm.uIControl.rainTimeTxt.text);
        Assert.Equal("00:59:57", gm.uIControl.loaTimeTxt.text);
    }
}
