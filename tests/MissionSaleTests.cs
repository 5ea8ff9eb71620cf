/*
 * Checks the daily mission slots, the rainbow earned by claiming them, and the timed sale popups.
 * Mission reads a slot's mission from gm.baseMission through the index stored in dataConfig, and
 * Complete feeds CheckMission with that mission's own type and goal before claiming the card.
 * SaleReady puts a started game past the tutorial with a chosen sale and a chosen time already
 * shown, and Popup finds the one object carrying a given sale component. Store.Pays decides
 * whether a purchase goes through.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Scene")]
public class MissionSaleTests
{
    /// <summary>
    /// A waiting slot holds 100 as its mission index, as the tests below show.
    /// </summary>
    static BaseMission Mission(GameManager gm, int slot) => gm.baseMission[gm.dataConfig.listMission[slot].baseMission];

    // Brings the slot's mission to its goal through the kind's own progress, then claims it on the card.
    static void Complete(GameManager gm, int slot)
    {
        // CheckMission takes ints, so the mission's type and count are cast.
        gm.CheckMission((int)Mission(gm, slot).type, (int)Mission(gm, slot).Count);
        gm.uIControl.missionUI[slot].Claim();
    }

    [Fact]
    public void ClaimedMissionsEarnTheRainbow()
    {
        GameManager gm = NewGame.Start();
        gm.OpenMission();
        for (int i = 0; i < 3; i++) Complete(gm, i);
        // Three claims on the first day are not yet enough for the rainbow.
        Assert.False(gm.uIControl.rainBowBt.interactable);
        // One second past a day the missions renew, and two more claims make the rainbow
        // available, with its second sprite.
        Engine.Sleep(24 * 3600 + 1);
        gm.CloseMission();
        gm.OpenMission();
        Complete(gm, 0);
        Complete(gm, 1);
        Assert.True(gm.uIControl.rainBowBt.interactable);
        Assert.Same(gm.uIControl.rainbowSpr[1], gm.uIControl.rainbowImg.sprite);

        gm.ShowRainBow();

        // Using the rainbow sets its scale to 3 and uses up the claim count.
        Assert.Equal(3, gm.scaleRainbow);
        Assert.True(gm.rainbowObj.activeSelf);
        Assert.Equal(0, gm.dataConfig.countMission);
        Assert.False(gm.uIControl.rainBowBt.interactable);
        Engine.Pause(true);
        Engine.Pause(false);
        // A pause and resume do not move its 24-hour countdown, which reads 23:59:58 after two run
        // seconds.
        Engine.Run(2, 1);
        Assert.Equal("23:59:58", gm.uIControl.txtTimeRainBow.text);
    }

    [Fact]
    public void MissionClaimPaysAndTheSlotWaitsForTheNextDay()
    {
        GameManager gm = NewGame.Start();
        gm.OpenMission();
        Assert.Equal(3, gm.dataConfig.listMission.Select(m => m.baseMission).Distinct().Count());
        BaseMission b = Mission(gm, 0);
        MissionUIControl card = gm.uIControl.missionUI[0];

        // One short of the goal, the claim pays nothing.
        gm.CheckMission((int)b.type, (int)b.Count - 1);
        card.Claim();
        Assert.Equal(0, gm.Gem);
        gm.CheckMission((int)b.type);
        Assert.True(gm.uIControl.greenDailyMission.activeSelf);
        card.Claim();

        // The exp may raise the level, which pays 15 gems more and starts the bar again.
        bool levelUp = b.exp >= 40;
        Assert.Equal(b.gem + (levelUp ? 15 : 0), gm.Gem);
        Assert.Equal(levelUp ? 0 : b.exp, gm.dataConfig.exp);
        // A claimed slot holds 100 and stays locked until the next midnight. The wait shows as
        // hours, minutes and seconds without zero padding.
        Assert.Equal(100, gm.dataConfig.listMission[0].baseMission);
        Assert.True(card.lockObj.activeSelf);
        System.TimeSpan wait = Engine.Now.Date.AddDays(1) - Engine.Now;
        Assert.Equal(wait.Hours + "h " + wait.Minutes + "m " + wait.Seconds + "s", card.txtTime.text);

        // Sleeping one second past midnight and opening the panel again gives the slot a new
        // mission, with progress back at 0.
        Engine.Sleep((float)wait.TotalSeconds + 1);
        gm.CloseMission();
        gm.OpenMission();
        Assert.NotEqual(100, gm.dataConfig.listMission[0].baseMission);
        Assert.True(card.unlockObj.activeSelf);
        Assert.Equal(0, gm.dataConfig.listMission[0].currentValue);
    }

    [Fact]
    public void DroppedMissionComesBackAfterAnHour()
    {
        GameManager gm = NewGame.Start();
        gm.OpenMission();
        MissionUIControl card = gm.uIControl.missionUI[1];
        // Dropping the mission sets the slot to 100 with a one-hour wait.
        card.Ress();
        Assert.Equal(100, gm.dataConfig.listMission[1].baseMission);
        Assert.Equal("1h 0m 0s", card.txtTime.text);
        gm.OpenMission();
        // After 3598 seconds, 2 seconds are left and the card is still locked. Two more seconds
        // bring a new mission.
        Engine.Run(3598, 1);
        Assert.Equal("0h 0m 2s", card.txtTime.text);
        Assert.True(card.lockObj.activeSelf);
        Engine.Run(2, 1);
        Assert.NotEqual(100, gm.dataConfig.listMission[1].baseMission);
        Assert.True(card.unlockObj.activeSelf);
    }

    static GameManager SaleReady(int indexSale, double secondsShown)
    {
        GameManager gm = NewGame.Start();
        gm.dataConfig.indexTur = 10;
        // The first start and the sale's show time are both written as timestamps; moving
        // timeShowSale back by secondsShown leaves 2 hours minus that on the sale.
        gm.dataConfig.firstTime = gm.WriteTimestamp(Engine.Now);
        gm.dataConfig.timeShowSale = gm.WriteTimestamp(Engine.Now.AddSeconds(-secondsShown));
        gm.dataConfig.indexSale = indexSale;
        return gm;
    }

    static T Popup<T>() where T : Sale => Engine.Objects.Select(g => g.GetComponent<T>()).Single(s => s != null);

    [Fact]
    public void SaleOfferIsBoughtOnlyWhenTheStorePays()
    {
        GameManager gm = SaleReady(7, 0);
        gm.CallSale();
        Sale7 sale = Popup<Sale7>();
        Assert.True(sale.gameObject.activeSelf);
        Assert.StartsWith("0", sale.txtTime.text);
        // Depending on the sub-second part of the clock, a full two hours reads 02:00:00 or
        // 01:59:59.
        Assert.True(sale.txtTime.text == "02:00:00" || sale.txtTime.text == "01:59:59");

        // While the store does not pay, Buy grants nothing and the popup stays open.
        sale.Buy();
        Assert.False(gm.dataConfig.x5Offline);
        Assert.True(sale.gameObject.activeSelf);

        Store.Pays = true;
        sale.Buy();
        Assert.True(gm.dataConfig.x5Offline);
        Assert.False(sale.gameObject.activeSelf);
        Assert.True(gm.uIControl.obj.activeSelf);
    }

    [Fact]
    public void SaleCountdownClosesThePopupAfterTwoHours()
    {
        // Shown 2 h − 3 s ago, 3 seconds remain: still open after 2 seconds, closed after 4, with
        // the main UI back.
        GameManager gm = SaleReady(0, 2 * 3600 - 3);
        gm.CallSale();
        Sale0 sale = Popup<Sale0>();
        Assert.Equal("00:00:03", sale.txtTime.text);
        Engine.Run(2);
        Assert.True(sale.gameObject.activeSelf);
        Engine.Run(2);
        Assert.False(sale.gameObject.activeSelf);
        Assert.True(gm.uIControl.obj.activeSelf);
    }

    [Fact]
    public void PaidProductSaleUnlocksTheLockedProduct()
    {
        GameManager gm = SaleReady(2, 0);
        // The sale is pointed at the first locked product.
        gm.dataConfig.idProfitsSale = gm.listLock[0].idProduct;
        BaseProduct p = gm.listLock[0];
        gm.CallSale();
        Sale2 sale = Popup<Sale2>();
        Assert.Equal(p.nameProduct, sale.txtName.text);
        Store.Pays = true;
        // The paid purchase puts that product at tier 1 and removes it from listLock.
        sale.Buy();
        Assert.Equal(1, gm.GetDatazigg(p.idProduct).index);
        Assert.DoesNotContain(p, gm.listLock);
        Assert.Equal(1, gm.CountProductUnlock);
    }
}
