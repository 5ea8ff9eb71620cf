using UnityEngine;

/// <summary>
/// One crop as the scene held it. indexGround is the plot it grows on; qualityItem runs 0 to 3 from
/// common to legendary. A harvest pays baseProfit per level every coolDown seconds, and the level
/// after level L costs basePriceUpgrade * scalePriceUpgrade^(L-1), so scalePriceUpgrade must be
/// above 1.
/// </summary>
[System.Serializable]
public class BaseProduct
{
    public string idProduct;
    public string nameProduct;
    public int indexGround;
    public int qualityItem;
    public Sprite defaultGroundSpr;
    public double baseProfit;
    public float coolDown;
    public double basePriceUpgrade;
    public double scalePriceUpgrade;
}
