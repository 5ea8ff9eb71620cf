/*
 * Checks the shop's boxes and the piece grids behind each product's tier. NewGame builds each test
 * a fresh scene with its own prefs file and runs one frame. Tests then set counters or grid cells
 * in dataConfig directly, open a box, and check the grids, listLock, CountProductUnlock and the
 * shop texts. Pieces counts filled cells so a test can check how many pieces a box handed out.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A new game built by the start, its first frame run.</summary>
static class NewGame
{
    public static GameManager Start()
    {
        // Engine state from an earlier test is cleared before the scene is built.
        Engine.Reset();
        Engine.Log = _ => { };
        // A random file under the temp folder keeps each game's saves apart from every other
        // test's.
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        GameManager gm = Player.Scene.Build();
        Engine.Pause(false); // the start's own resume, as player/ sends it
        // One step runs the first frame, so the start logic has run before the game is returned.
        Engine.Step();
        return gm;
    }

    /// <summary>
    /// Counts the nonzero cells across all six grids of one product; for example, normal {1, 1, 1,
    /// 0} with the rest empty counts 3.
    /// </summary>
    public static int Pieces(DataZiggProduct d) =>
        new[] { d.normal, d.Cu, d.silver, d.gold, d.blue, d.blue1 }.Sum(g => g.Count(c => c != 0));
}

[Collection("Scene")]
public class BoxTests
{
    [Fact]
    public void FreeBoxGivesOnePieceAndShowsIt()
    {
        GameManager gm = NewGame.Start();
        // With one free box held, the box price reads "Free".
        gm.CountFreeBox = 1;
        gm.OpenShop(0);
        gm.OpenShopBox();
        Assert.True(gm.uIControl.openBoxObj.activeInHierarchy);
        Assert.Equal("Free", gm.uIControl.itemOpenBox.txtPrice.text);

        gm.BuyFreeBox();

        Assert.Equal(0, gm.CountFreeBox);
        Assert.True(gm.uIControl.uiRewardedOpenBox.gameObject.activeSelf);
        Assert.Equal(1, gm.dataConfig.dataZiggProducts.Sum(NewGame.Pieces));
        // With no free box left, the price falls back to its paid text.
        Assert.Equal("10bb", gm.uIControl.itemOpenBox.txtPrice.text);
    }

    [Fact]
    public void AlbumCountsTheCropAGoldBoxUnlocks()
    {
        GameManager gm = NewGame.Start();
        // Every rare and legendary product misses one piece of its first grid.
        foreach (BaseProduct p in gm.baseProducts.Where(p => p.qualityItem >= 2))
        {
            gm.GetDatazigg(p.idProduct).normal = new[] { 1, 1, 1, 0 };
        }
        // The gold box's one piece goes to a rare or legendary product and fills its last open
        // cell, so exactly one crop unlocks and exactly one rare or legendary card loses its lock.
        gm.CountGoldBox = 1;
        gm.BuyGoldBox();
        gm.OpenShop(0);
        gm.OpenShopZigg();

        Assert.Equal("1/" + gm.baseProducts.Length, gm.uIControl.unlockCropsTxt.text);
        Assert.Equal("0/" + gm.baseProducts.Length, gm.uIControl.bronzeCropsTxt.text);
        // The count shown here is checked against the fixed 53.
        Assert.Equal("1/53", gm.uIControl.txtCountProductUnlock.text);
        Assert.Equal(1, gm.uIControl.itemRare.Concat(gm.uIControl.itemLegendary).Count(c => !c.objLock.activeSelf));
    }

    [Fact]
    public void FullGridRaisesTierAndUnlocksForPlanting()
    {
        GameManager gm = NewGame.Start();
        foreach (BaseProduct p in gm.baseProducts.Where(p => p.qualityItem >= 2))
        {
            // Here the open cell is the first one; the gold box still fills it wherever it is.
            gm.GetDatazigg(p.idProduct).normal = new[] { 0, 1, 1, 1 };
        }
        int locked = gm.listLock.Count;
        gm.CountGoldBox = 1;
        gm.BuyGoldBox();

        // Single also proves that exactly one product advanced to a higher tier.
        DataZiggProduct d = gm.dataConfig.dataZiggProducts.Single(z => z.index > 0);
        Assert.Equal(1, d.index);
        Assert.All(d.normal, c => Assert.Equal(1, c));
        Assert.All(d.Cu, c => Assert.Equal(0, c));
        Assert.DoesNotContain(gm.GetBaseProduct(d.idProduct), gm.listLock);
        // The completed product leaves listLock, which is one shorter.
        Assert.Equal(locked - 1, gm.listLock.Count);
        Assert.Equal(1, gm.CountProductUnlock);
        Assert.Equal(0, gm.CountGoldBox);
    }

    [Fact]
    public void TiersAboveFourStartTheirGridEmpty()
    {
        GameManager gm = NewGame.Start();
        foreach (DataZiggProduct d in gm.dataConfig.dataZiggProducts)
        {
            // Every product sits at tier 5 with blue full and blue1 missing only cell 7.
            d.index = 5;
            d.blue = Enumerable.Repeat(1, 16).ToArray();
            d.blue1 = Enumerable.Repeat(1, 16).ToArray();
            d.blue1[7] = 0;
        }
        // Filling that cell raises the product to tier 6: blue1 stays full and blue is left empty.
        gm.OpenBoxNormal(1);

        DataZiggProduct up = gm.dataConfig.dataZiggProducts.Single(z => z.index == 6);
        Assert.All(up.blue1, c => Assert.Equal(1, c));
        Assert.All(up.blue, c => Assert.Equal(0, c));
    }
}
