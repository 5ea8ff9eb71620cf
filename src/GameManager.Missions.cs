using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Gives one piece of a product's grid: indexBox 0 is a free/normal box, 1 a gold box. A full
    /// grid raises the product's tier.
    /// </summary>
    public void OpenBoxNormal(int indexBox)
    {
        // A normal box draws common 40%, uncommon 30%, rare 20%, legendary 10%; a gold box only
        // rare (2/3) or legendary (1/3).
        int r = UnityEngine.Random.Range(indexBox * 70, 100);
        List<BaseProduct> list = r < 40 ? listComon : r < 70 ? listUnComon : r < 90 ? listRare : listLegendary;
        DataZiggProduct d = GetDatazigg(list[UnityEngine.Random.Range(0, list.Count)].idProduct);
        int[] grid = GetGridZigg(d);
        listIndexBox.Clear();
        for (int i = 0; i < grid.Length; i++)
        {
            if (grid[i] == 0)
            {
                listIndexBox.Add(i);
            }
        }
        // A gold box always gives a missing piece; a normal box any piece, so it may be a duplicate.
        int index = indexBox == 1 && listIndexBox.Count > 0 ? listIndexBox[UnityEngine.Random.Range(0, listIndexBox.Count)] : UnityEngine.Random.Range(0, grid.Length);
        bool isDuplicate = grid[index] != 0;
        grid[index] = 1;
        listIndexBox.Remove(index);
        bool isUpgrade = listIndexBox.Count == 0;
        if (isUpgrade)
        {
            // UIRewardOpenBox.Change counts the raised tier.
            UpgradeZigg(d, false);
        }
        uIControl.uiRewardedOpenBox.Change(d, index, isUpgrade, isDuplicate, indexBox);
    }

    /// <summary>
    /// The grid the product's tier collects: normal, Cu (2x2), silver, gold (3x3), blue (4x4);
    /// tiers above 4 take turns on blue1 (odd) and blue (even).
    /// </summary>
    int[] GetGridZigg(DataZiggProduct d)
    {
        switch (d.index)
        {
            case 0: return d.normal;
            case 1: return d.Cu;
            case 2: return d.silver;
            case 3: return d.gold;
            case 4: return d.blue;
            default: return d.index % 2 == 1 ? d.blue1 : d.blue;
        }
    }

    /// <summary>
    /// Raises a product one tier with an empty grid for the next one; tier 1 unlocks it for
    /// planting.
    /// </summary>
    public void UpgradeZigg(DataZiggProduct d, bool countUnlock = true)
    {
        d.index++;
        int[] grid = GetGridZigg(d);
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i] = 0;
        }
        if (d.index == 1)
        {
            if (countUnlock) CountProductUnlock++;
            listLock.Remove(GetBaseProduct(d.idProduct));
        }
        // The tier sets the crop's boost, and changeBootsValue works the profit out again.
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].changeBootsValue();
        }
    }

    /// <summary>
    /// The shop's box tab: the free/normal and gold box buttons.
    /// </summary>
    public void OpenShopBox()
    {
        OpenShopPage(uIControl.openBoxObj);
        uIControl.itemOpenBox.Init();
        uIControl.itemOpenBoxGold.Init();
    }

    /// <summary>
    /// The shop's crop tab: every product by quality at the tier it reached, and how many
    /// reached each tier.
    /// </summary>
    public void OpenShopZigg()
    {
        OpenShopPage(uIControl.listZiggObj);
        ShowZigg(uIControl.itemCommon, listComon);
        ShowZigg(uIControl.itemUncommon, listUnComon);
        ShowZigg(uIControl.itemRare, listRare);
        ShowZigg(uIControl.itemLegendary, listLegendary);
        int[] count = new int[5];
        for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
        {
            for (int k = 0; k < count.Length && k < dataConfig.dataZiggProducts[i].index; k++)
            {
                count[k]++;
            }
        }
        uIControl.unlockCropsTxt.text = count[0] + "/" + baseProducts.Length;
        uIControl.bronzeCropsTxt.text = count[1] + "/" + baseProducts.Length;
        uIControl.silverCropsTxt.text = count[2] + "/" + baseProducts.Length;
        uIControl.goldCropsTxt.text = count[3] + "/" + baseProducts.Length;
        uIControl.platinumCropsTxt.text = count[4] + "/" + baseProducts.Length;
    }

    void OpenShopPage(GameObject page)
    {
        shopItem.SetActive(false);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        uIControl.openBoxObj.SetActive(page == uIControl.openBoxObj);
        uIControl.listZiggObj.SetActive(page == uIControl.listZiggObj);
        audioControl.OpenButtonNormal();
    }

    void ShowZigg(List<ItemChoseProduct> items, List<BaseProduct> products)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i < products.Count)
            {
                DataZiggProduct d = GetDatazigg(products[i].idProduct);
                items[i].Init(d, d.index);
            }
            else
            {
                items[i].Init(null, 0);
            }
        }
    }

    public void OpenMission()
    {
        audioControl.OpenButtonNormal();
        uIControl.missionObj.SetActive(true);
        ChangeActiveAnimationProduct(false);
        uIControl.obj.SetActive(false);
        GiveMissionSlots();
        for (int i = 0; i < uIControl.missionUI.Length; i++)
        {
            uIControl.missionUI[i].Init(i);
        }
        ShowRainbowMission();
    }

    public void CloseMission()
    {
        audioControl.OpenButtonBack();
        uIControl.missionObj.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
    }

    /// <summary>
    /// One mission slot per card of the panel; a new save has none.
    /// </summary>
    void GiveMissionSlots()
    {
        for (int i = dataConfig.listMission.Count; i < uIControl.missionUI.Length; i++)
        {
            CreateMission(i);
        }
    }

    /// <summary>
    /// Adds amount to the progress of every running mission of this kind (MissionBase.name).
    /// </summary>
    public void CheckMission(int kind, int amount = 1)
    {
        GiveMissionSlots();
        for (int i = 0; i < dataConfig.listMission.Count; i++)
        {
            if (dataConfig.listMission[i].baseMission != 100 && (int)baseMission[dataConfig.listMission[i].baseMission].type == kind)
            {
                dataConfig.listMission[i].currentValue += amount;
                if (uIControl.missionObj.activeInHierarchy)
                {
                    uIControl.missionUI[i].Init(i);
                }
            }
        }
        CheckDailyMission();
    }

    /// <summary>
    /// Gives the slot a new mission, one no other slot holds while there is one.
    /// </summary>
    public void CreateMission(int slot)
    {
        if (slot == dataConfig.listMission.Count)
        {
            dataConfig.listMission.Add(new ListMission { baseMission = 100 });
        }
        List<int> free = new List<int>();
        for (int i = 0; i < baseMission.Length; i++)
        {
            if (!dataConfig.listMission.Exists(m => m.baseMission == i))
            {
                free.Add(i);
            }
        }
        dataConfig.listMission[slot].baseMission = free.Count > 0 ? free[UnityEngine.Random.Range(0, free.Count)] : UnityEngine.Random.Range(0, baseMission.Length);
        dataConfig.listMission[slot].currentValue = 0;
        uIControl.missionUI[slot].Init(slot);
        CheckDailyMission();
    }

    /// <summary>
    /// Pays the mission's gems and exp, adds a rainbow check, and the slot waits for the next day
    /// for its next mission.
    /// </summary>
    public void ClaimMission(int slot)
    {
        BaseMission b = baseMission[dataConfig.listMission[slot].baseMission];
        audioControl.misionSource.Play();
        Gem += b.gem;
        CashEarn += b.gem;
        CollectExp(uIControl.missionUI[slot].transform, b.exp);
        dataConfig.countMission++;
        ShowRainbowMission();
        WaitMission(slot, UnbiasedTime.Instance.Now().Date.AddDays(1));
    }

    /// <summary>
    /// Drops the slot's mission; a new one comes after an hour.
    /// </summary>
    public void ResetMission(int slot)
    {
        audioControl.OpenButtonNormal();
        WaitMission(slot, UnbiasedTime.Instance.Now().AddHours(1));
    }

    void WaitMission(int slot, System.DateTime time)
    {
        dataConfig.listMission[slot].baseMission = 100;
        dataConfig.listMission[slot].timeReset = WriteTimestamp(time);
        uIControl.missionUI[slot].Init(slot);
        CheckDailyMission();
    }

    /// <summary>
    /// One check per claimed mission; with every check earned the rainbow button works
    /// (ShowRainBow spends them).
    /// </summary>
    void ShowRainbowMission()
    {
        for (int i = 0; i < uIControl.imgRainbow.Length; i++)
        {
            uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[i < dataConfig.countMission ? 0 : 1];
        }
        uIControl.rainBowBt.interactable = dataConfig.countMission >= uIControl.imgRainbow.Length;
        uIControl.rainbowImg.sprite = uIControl.rainbowSpr[uIControl.rainBowBt.interactable ? 1 : 0];
    }
}
