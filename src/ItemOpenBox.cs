/*
 * Sets the label and button look of a box-opening button. While GameManager.Instance.CountFreeBox
 * is above zero it shows "Free" with the remaining count. Otherwise it shows a price that triples
 * with each box opened, and the button sprite shows whether Profit covers it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemOpenBox : MonoBehaviour
{
    public Image btImg;
    public Text txtPrice,txtFreeCount;
    public GameObject objTien;
    public GameObject freeObj;
    private double price;

    public void Init()
    {
        if (GameManager.Instance.CountFreeBox > 0)
        {
            txtPrice.text = "Free";

            txtFreeCount.text = GameManager.Instance.CountFreeBox.ToString();

            if (!freeObj.activeSelf)
            {
                freeObj.SetActive(true);
            }

            if (objTien.activeSelf)
            {
                objTien.SetActive(false);
            }

            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
        }
        else
        {
            // The price is 10^19 times 3 to the power of dataConfig.countOpenBox, so 0 opens give
            // 1e19 and 2 opens give 9e19.
            price = Math.Pow(10, 19) * Math.Pow(3, GameManager.Instance.dataConfig.countOpenBox);
            txtPrice.text = GameManager.Instance.GetTextUnit(price);
            // A price equal to Profit still gets the affordable sprite.
            if (price <= GameManager.Instance.Profit)
            {
                btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
            }
            else
            {
                btImg.sprite = GameManager.Instance.uIControl.btShopSpr[1];
            }

            if (freeObj.activeSelf)
            {
                freeObj.SetActive(false);
            }

            if (!objTien.activeSelf)
            {
                objTien.SetActive(true);
            }
        }
        
    }
}
