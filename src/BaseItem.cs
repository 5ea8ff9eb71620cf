using System;
using UnityEngine;

/// <summary>
/// One shop item as the scene held it: gold and seed items price their levels from startlevelPrice
/// (or basePrice times scaleValue to the level) and give startlevelValueItem or level[] as value;
/// gem and IAP offers are keyed by idTypeItem.
/// </summary>
[System.Serializable]
public class BaseItem
{
    public enum State { gold, seed, gem, iap }

    public string name;
    public int idTypeItem;
    public double basePrice;
    public double scaleValue;
    public double[] level;
    public double[] startlevelPrice;
    public double[] startlevelValueItem;
    public string txtItem;
    public Sprite sprAva, sprAvax3;
}
