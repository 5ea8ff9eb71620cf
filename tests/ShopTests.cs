/*
 * Scene tests for the shop cover the upgrade badge, buying a farmer, seed offers, and store
 * purchases that are refused or paid. Store.Pays switches the store between refusing and paying,
 * and each test starts from Farm.Planted or a new game in the shared Scene collection.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Scene")]
public class ShopTests
{
    [Fact]
    public void BadgeShowsTheAffordableFarmerAndBuyingItMakesThePlotAuto()
    {
        GameManager gm = Farm.Planted();
        Assert.False(gm.uIControl.redCheckUpgrade.activeSelf);
        // A profit of 1500 lights the badge, and opening the shop clears it.
        gm.Profit = 1500;
        Assert.True(gm.uIControl.redCheckUpgrade.activeSelf);

        gm.OpenShop(0);
        Assert.False(gm.uIControl.redCheckUpgrade.activeSelf);
        // Farmer 0 costs 1000. Plot 0 turns auto, its item entry leaves the list, and a 2/s rate
        // shows.
        gm.itemShopNormal[0].Buy();

        Assert.True(gm.listGroundData.data[0].isAuto);
        Assert.Equal(500, gm.Profit);
        Assert.DoesNotContain(gm.listGroundData.structItemList, s => s.idItem == 0);
        Assert.Equal("2/s", gm.uIControl.txtProfitsPerSeconds.text);
        gm.OpenShop(0);
        // One auto harvest in 1.05 s adds 2, and the badge stays off.
        Engine.Run(1.05f);
        Assert.Equal(502, gm.Profit);
        Assert.False(gm.uIControl.redCheckUpgrade.activeSelf);
    }

    [Fact]
    public void SeedOffersTripleACropAndTheNextAllProfitOfferIsBoughtWithSeeds()
    {
        GameManager gm = Farm.Planted();
        gm.Seed = 30;
        gm.OpenShop(0);
        gm.OpenShopSeed();
        // Item 14 costs 15 seeds and triples plot 0. The remaining 15 seeds add 2% each: 2·3·1.3.
        gm.itemShopItems[gm.listGroundData.itemSeedList.FindIndex(s => s.idItem == 14)].Buy();
        Assert.Equal(15, gm.Seed);
        Assert.Equal(2 * 3 * (1 + 15 * 2 / 100.0), gm.listGroundData.data[0].currentProfit, 6);

        gm.itemShopItems[gm.listGroundData.itemSeedList.FindIndex(s => s.idItem == 15)].Buy();
        StructItemList next = gm.listGroundData.itemSeedList[^1];
        // Paying twice the last offer's seed price raises ScaleAllProfit to 4.
        gm.Seed = 2 * next.price;
        gm.buyItemSeed(next);
        Assert.Equal(4, gm.ScaleAllProfit);
    }

    [Fact]
    public void RefusedPurchaseChangesNothingAndAPaidOneRunsItsCallback()
    {
        GameManager gm = NewGame.Start();
        // While the store refuses, neither purchase sets its flag, counts, or shows thanks.
        gm.BuyCowx5();
        gm.BuyGreenTrash();
        Assert.False(gm.dataConfig.x5Offline);
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockTrash2"));
        Assert.Equal(0, gm.dataConfig.countIap);
        Assert.False(gm.uIControl.thankIap.activeSelf);

        Store.Pays = true;
        gm.BuyCowx5();
        gm.BuyGreenTrash();
        gm.OpenIapShop();
        // IAP item 1 gives 250 gems, and CashPurchase counts 250. All three paid purchases count.
        gm.itemShopItems[1].Buy();

        Assert.True(gm.dataConfig.x5Offline);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockTrash2"));
        Assert.True(gm.ThungRac[1].gameObject.activeSelf);
        Assert.Equal(250, gm.Gem);
        Assert.Equal(250, gm.CashPurchase);
        Assert.Equal(3, gm.dataConfig.countIap);
        Assert.True(gm.uIControl.thankIap.activeSelf);
    }
}
