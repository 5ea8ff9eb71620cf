/*
 * Checks the timed boosts of a planted farm: the trash-bin gem reward, the rain and speaker profit
 * multipliers, the party and the harvest that starts a new season with seeds. Each test drives
 * GameManager through its click and ad-callback methods, moves the clock with Engine.Run, Pause
 * and Step, and reads results back from UIControl texts and ground data. The Scene collection
 * makes xUnit run these tests one after another, because they share Engine and
 * GameManager.Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class BoostTests
{
    [Fact]
    public void TrashBinGivesGemsOnceThenWaits()
    {
        GameManager gm = Farm.Planted();
        // Shown as tutorial step 5 shows it.
        gm.ThungRac[0].gameObject.SetActive(true);
        gm.clickthungRac();
        // The second click must not pay again, so Gem stays at 15 instead of doubling.
        gm.clickthungRac();
        Assert.Equal(15, gm.Gem);
        // Two seconds off a four-hour wait gives 03:59:58.
        Engine.Run(2, 1);
        Assert.Equal("03:59:58", gm.uIControl.timeThungRactxt.text);
        // A pause and resume between runs must not move the countdown: it drops by exactly the two
        // run seconds, to 03:59:56.
        Engine.Pause(true);
        Engine.Pause(false);
        Engine.Run(2, 1);
        Assert.Equal("03:59:56", gm.uIControl.timeThungRactxt.text);
    }

    [Fact]
    public void RainAndSpeakerDoubleProfitsUntilTheirTimeEnds()
    {
        GameManager gm = Farm.Planted();
        GroundData data = gm.listGroundData.data[0];
        // Rain doubles the plot's profit from 2 to 4, and the speaker doubles it again to 8.
        gm.EndShowAdsRain();
        Assert.Equal(4, data.currentProfit);
        Assert.Equal("04:00:00", gm.uIControl.rainTimeTxt.text);
        gm.EndShowAdsLoa();
        Assert.Equal(8, data.currentProfit);

        // 3601 seconds outlasts the speaker, so scaleLoa returns to 1 and profit falls back to 4.
        // Rain still runs: 14400 − 3601 = 10799 s, which reads 02:59:59.
        Engine.Run(3601, 1);
        Assert.Equal(1, gm.scaleLoa);
        Assert.Equal(4, data.currentProfit);
        Assert.Equal("02:59:59", gm.uIControl.rainTimeTxt.text);
    }

    [Fact]
    public void PartyHarvestsEveryPlotAndPaysItDoubleAtTheEnd()
    {
        GameManager gm = Farm.Planted();
        // CallToHigh only shows the offer; ChangeToHigh hides it and switches the state.
        gm.CallToHigh();
        Assert.True(gm.uIControl.highObj.activeSelf);
        gm.ChangeToHigh();
        Assert.False(gm.uIControl.highObj.activeSelf);
        Assert.Equal(GameManager.StateGame.high, gm.stateGame);

        // Just past 20 seconds the party is over: 40 is gathered into totalProfitHigh while Profit
        // is still 0.
        Engine.Run(20.05f);
        Assert.Equal(GameManager.StateGame.normal, gm.stateGame);
        Assert.Equal(40, gm.totalProfitHigh);
        Assert.Equal(0, gm.Profit);
        // Five seconds later the party's 40 is paid doubled, as 80.
        Engine.Run(5);
        Assert.Equal(80, gm.Profit);
    }

    [Fact]
    public void HarvestSendsTheCropsToTheTruckAndStartsANewSeasonWithSeeds()
    {
        GameManager gm = Farm.Planted();
        Farm.Buy(gm, 5);
        Assert.True(gm.uIControl.btnResetObj.activeSelf);
        // A lifetime profit of 4e12 makes the reset offer 2000 seeds, shown as "2K".
        gm.ProfitTotal = 4e12;
        gm.ResetObj();
        Assert.Equal("2K", gm.uIControl.totalSeedReset.text);
        gm.HarvestNow();
        Assert.All(gm.productControl.Take(6), p => Assert.False(p.productObj.activeSelf));
        // After three seconds the market confirmation appears with the same seed count.
        Engine.Run(3);
        Assert.True(gm.uIControl.confirmMarketObj.activeSelf);
        Assert.Equal("2K", gm.uIControl.txtConfirmToMarket.text);

        var log = new List<string>();
        // Log lines are captured from here on so the reset analytics event can be checked.
        Engine.Log = log.Add;
        gm.ConfirmMarket();
        gm.animXe.GetComponent<XeControl>().EndMove();
        // play_online_time=3 matches the three seconds run above.
        Assert.Contains(log, l => l.StartsWith("analytics: event reset") && l.Contains("time_reset=1, total_ads_view=0, play_online_time=3,"));
        // The overlay's load and unload around one second brings up a new GameManager.Instance for
        // the next season.
        ReloadControl.Instance.OnLoad();
        Engine.Run(1);
        ReloadControl.Instance.OutLoad();

        GameManager next = GameManager.Instance;
        Assert.NotSame(gm, next);
        Assert.False(GameManager.isReset);
        Assert.Equal(2000, next.Seed);
        Assert.Equal(1, next.dataConfig.countReset);
        Assert.All(next.productControl, p => Assert.Null(p.baseProduct));
        // The seeds raise the new season's profits by Seed * PowerSeedBonus percent.
        next.productControl[0].OnClickLock();
        next.choseProductControl.itemChoseProducts[0].ClickMe();
        // With base profit 2, Seed 2000 and a bonus of 2 percent per seed: 2 × (1 + 2000 × 2 /
        // 100) = 82.
        Assert.Equal(2 * (1 + 2000 * 2 / 100.0), next.listGroundData.data[0].currentProfit, 6);
    }

    [Fact]
    public void SettingsVolumesAreKeptAndAppliedAtStart()
    {
        GameManager gm = NewGame.Start();
        gm.OpenSetting();
        // Each slider value only takes effect through its Change call.
        gm.uIControl.musicSlider.value = 0.25f;
        gm.ChangeMusic();
        gm.uIControl.soundSlider.value = 0.5f;
        gm.ChangeSound();
        gm.CloseSetting();
        Assert.Equal(0.25f, gm.audioControl.musicSource.volume);
        // Before the restart the sound slider shows on misionSource; after it, the same value is
        // on soundSource.
        Assert.Equal(0.5f, gm.audioControl.misionSource.volume);

        // The restart keeps the saved volumes, so both sources and the music slider come back at
        // 0.25 and 0.5.
        gm = Farm.Restart();
        Assert.Equal(0.25f, gm.audioControl.musicSource.volume);
        Assert.Equal(0.5f, gm.audioControl.soundSource.volume);
        gm.OpenSetting();
        Assert.Equal(0.25f, gm.uIControl.musicSlider.value);
    }
}
