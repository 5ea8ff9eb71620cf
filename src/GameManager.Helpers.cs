using System;
using System.Globalization;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Times are kept as round-trip text, so ReadTimestamp(WriteTimestamp(t)) gives t back. A stamp
    /// never written (null, or "" once saved) reads as DateTime.MinValue, long past.
    /// </summary>
    public string WriteTimestamp(DateTime time)
    {
        return time.ToString("o", CultureInfo.InvariantCulture);
    }

    public DateTime ReadTimestamp(string stamp)
    {
        if (string.IsNullOrEmpty(stamp))
        {
            return DateTime.MinValue;
        }
        return DateTime.Parse(stamp, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    /// <summary>
    /// Shows the upgrade badge while the cheapest gold or seed offer is affordable and is not the
    /// one the player already saw when opening the shop.
    /// </summary>
    public void CheckUpgrade()
    {
        uIControl.redCheckUpgrade.SetActive(
            (Profit >= listGroundData.structItemList[0].price && checkUpgradeGold != listGroundData.structItemList[0]) ||
            (Seed >= listGroundData.itemSeedList[0].price && checkUpgradeSeed != listGroundData.itemSeedList[0]));
    }

    /// <summary>
    /// Hides every popup panel; the callers restore the main UI themselves.
    /// </summary>
    public void CloseAllPopUp()
    {
        shop.SetActive(false);
        uIControl.highObj.SetActive(false);
        uIControl.rainAskObj.SetActive(false);
        uIControl.loaAskObj.SetActive(false);
        uIControl.resetObj.SetActive(false);
        uIControl.seedInfo.SetActive(false);
        uIControl.dailyBonusObj.SetActive(false);
        uIControl.settingObj.SetActive(false);
        uIControl.statsObj.SetActive(false);
        uIControl.missionObj.SetActive(false);
    }

    /// <summary>
    /// The seeds a harvest gives now: the square root of the gold earned this season in millions,
    /// doubled once x2Seed is bought.
    /// </summary>
    public double GetSeedReset()
    {
        return Math.Floor(Math.Sqrt(ProfitTotal / 1000000)) * (dataConfig.x2Seed ? 2 : 1);
    }

    /// <summary>
    /// The loading overlay has gone after the harvest reload, so later starts are ordinary ones.
    /// </summary>
    public void EndReload()
    {
        isReset = false;
    }
}
