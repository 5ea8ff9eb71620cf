/*
 * Serializable save-data containers for the farm. GroundData holds one plot's state, and
 * ListGroundData holds nine such plots together with farm-wide totals, multipliers, playtime
 * counters and two item lists. DataConfig holds player-wide progress, currencies, purchase flags,
 * string timestamps and the per-product piece grids. The small classes at the end group prices,
 * item entries, levels and missions. Each class holds only fields and constructor defaults, so a
 * freshly constructed instance is the starting state of a new save.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

/// <summary>
/// One plot: which product it grows, its level, its cooldown and accumulated profit, and its
/// per-plot modifiers.
/// </summary>
[System.Serializable]
public class GroundData
{
    public string idProduct;
    public int levelProduct;

    public float currentCoolDown;

    public double
        currentProfit;

    public bool isAuto;

    public double cutTime;
    public double saleUpgrade;
    public double ScaleProfit;

    /// <summary>
    /// An empty idProduct marks a plot with no product. currentCoolDown starts at 100 and
    /// ScaleProfit at 1, while the other numeric modifiers start at 0 and isAuto starts off.
    /// </summary>
    public GroundData()
    {
        idProduct = string.Empty;
        levelProduct = 0;
        currentCoolDown = 100;
        currentProfit = 0;
        isAuto = false;
        cutTime = 0;
        saleUpgrade = 0;
        ScaleProfit = 1;
    }
}

/// <summary>
/// Farm-wide save block that owns the plot list and the shop and seed item lists.
/// </summary>
[System.Serializable]
public class ListGroundData
{
    
    public List<GroundData> data;
    public double profit;
    public double powerSeedBonus;
    public double profitTotal;
    public String lastTime;
    public float cutAllTime;
    public float scaleAllProfit;
    public int maxIndexScaleAllProfit;
    public int maxIndexScaleAllProfitSeed;
    public List<StructItemList> structItemList;
    public List<StructItemList> itemSeedList;

    public double timeOnline;
    public double timeOffline;
    public double timeOpen;
    public double countAds;
    /// <summary>
    /// lastTime and maxIndexScaleAllProfitSeed are not assigned here, so they keep their C#
    /// defaults of null and 0.
    /// </summary>
    public ListGroundData()
    {
        profit = 0;
        profitTotal = 0;
        cutAllTime = 0;
        powerSeedBonus = 2;
        scaleAllProfit = 1;
        maxIndexScaleAllProfit = 10;
        timeOnline = 0;
        timeOffline = 0;
        timeOpen = 0;
        countAds = 0;
        data = new List<GroundData>();
        // Exactly nine default plots are created, so a new save always starts with nine entries in
        // data, in index order 0 to 8.
        for (int i = 0; i < 9; i++)
        {
            GroundData data = new GroundData();
            this.data.Add(data);
           
        }
        // Both item lists start empty rather than null, so callers can add to them or iterate them
        // without a null check.
        structItemList = new List<StructItemList>();
        itemSeedList = new List<StructItemList>();
    }
}
/// <summary>
/// Player-wide settings and progress: level, experience, currencies, box and reset counters,
/// feature timestamps and purchase flags.
/// </summary>
[System.Serializable]
public class DataConfig
{
    public double profitEarn;
    public double exp;
    public double level;

    public int countFreeBox;
    public int countGoldBox;
  
    public double countOpenBox;
    public double countReset;
    public double scaleProfitGem;
    public int countMission;
    public double seed;
    public double gem;
    public double countIap;
    public double countClickSale;
    public string timeLoa;
    public string timeClound;
    public string timeRainBow;
    public string timeHarvest;
    public string timeDailybonus;
    public string firstTime;
    public string timeShowSale;
    public string idProfitsSale;
    public string timeThungRac;
    public double countStartTime;
    public int indexTur;
    /// <summary>
    /// The field initializer runs before the constructor, and the constructor does not touch
    /// indexSale, so a new config has indexSale 2.
    /// </summary>
    public int indexSale = 2;
    public int indexOpenLastGround;
    public int indexDailyBonus;
    public int scaleCloud;
    public int scaleSun;
    public int scaleLoa;
    public double timeOnline;
    public double timeOffline;
    public bool x5Offline;
    public bool x2Seed;
    public bool buyMonthPack;
    public bool SunRain100;
    public bool loa100;
    public bool buyFullAds;
    public bool rewardTur7Paid;
    public double gemPurchase;
    public double gemEran;
    public double gemSpend;

    public List<DataZiggProduct> dataZiggProducts;
    public List<ListMission> listMission;
    /// <summary>
    /// level starts at 1, and scaleCloud, scaleSun and scaleLoa start at 2. The string timestamps,
    /// such as timeThungRac, are not assigned, so they stay null until something writes them.
    /// </summary>
    public DataConfig()
    {
        profitEarn = 0;
        exp = 0;
        level = 1;
        seed = 0;

        countFreeBox = 0;
        countGoldBox = 0;
        
        countOpenBox = 0;
        countReset = 0;
        scaleProfitGem = 0;
        countMission = 0;
        scaleCloud = 2;
        scaleLoa = 2;
        buyMonthPack = false;
        buyFullAds = false;
        scaleSun = 2;
        dataZiggProducts = new List<DataZiggProduct>();
        listMission = new List<ListMission>();
    }
}

/// <summary>
/// Unlock grids for one product's pieces. The array sizes are 4, 4, 9, 9, 16 and 16, which match
/// the 2x2, 3x3 and 4x4 grids that UIRewardOpenBox.Change crops a product texture into.
/// </summary>
[System.Serializable]
public class DataZiggProduct
{
    public string idProduct;
    public int index;
    public int[] normal;
    public int[] Cu;
    public int[] silver = new int[9];
    public int[] gold = new int[9];
    public int[] blue = new int[16];
    public int[] blue1 = new int[16];

    /// <summary>
    /// normal and Cu are sized here, while the other four arrays get their sizes from field
    /// initializers, so every array exists on a new instance.
    /// </summary>
    public DataZiggProduct()
    {
        normal = new int[4];
        Cu = new int[4];
     
    }
}
/// <summary>
/// Pairs an upgrade level with its price so a single call can return both.
/// </summary>
public class ReturnGetPriceUpgrade
{
    public int level;
    public double price;
}
/// <summary>
/// One shop or seed item entry that sorts by price.
/// </summary>
[Serializable]
public class StructItemList : IComparable<StructItemList>
{
    /// <summary>
    /// The item ids that ItemShopItem names; the per-plot ids (5..13, 16..24) have no name.
    /// </summary>
    public enum IdItem
    {
        upSale = 0, speed = 1, sale = 2, sxPro20 = 3, bossSpeed = 4, sxPro = 14, goldSale = 15, detailssSale = 25
    }

    /// <summary>
    /// Every numeric field starts at -1 and state starts at iap until the entry is filled in.
    /// </summary>
    public int idItem = -1;
    public int index = -1;
    public double price = -1;
    public double value = -1;
    public BaseItem.State state = BaseItem.State.iap;

    /// <summary>
    /// Orders entries by price alone, from cheaper to dearer. Equal prices return 0, and List.Sort
    /// is not stable, so entries with the same price can come out in any order. A null other throws
    /// NullReferenceException.
    /// </summary>
    public int CompareTo(StructItemList other)
    {
        if (price > other.price)
        {
            return 1;
        }

        else if (price < other.price)
        {
            return -1;
        }
        return 0;
    }
}
/// <summary>
/// A typed float value; type is a plain int with no enum attached.
/// </summary>
[Serializable]
public class BaseLevel
{
    public int type;
    public float value;
}
/// <summary>
/// One mission's progress: which base mission it is, the value reached so far, and a string reset
/// time.
/// </summary>
[Serializable]
public class ListMission
{
    public int baseMission;
    public double currentValue;
    public string timeReset;

}
