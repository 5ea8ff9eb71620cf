using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gold-box shop entry: shows "Free" with the remaining free count while GameManager.CountGoldBox
/// is above zero, otherwise the price in gems.
/// </summary>
public class ItemOpenBoxGold : MonoBehaviour
{
    public Image btImg;

    public Text txtPrice;

    public Text txtFreeCount;

    public GameObject objTien;

    public GameObject freeObj;

    double price = 150;
    public void Init() {
        if (GameManager.Instance.CountGoldBox > 0)
        {
            txtPrice.text = "Free";
            // The label shifts left when free because the coin icon objTien is hidden; the paid
            // branch moves it back to x = 64.
            txtPrice.gameObject.transform.localPosition = new Vector3(24, 1.4f, 0);
            txtFreeCount.text = GameManager.Instance.CountGoldBox.ToString();
            if (objTien.activeSelf)
            {
                objTien.SetActive(false);
            }
            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
        }
        else {
            txtPrice.text = GameManager.Instance.GetTextUnit(price);
            txtPrice.gameObject.transform.localPosition = new Vector3(64, 1.4f, 0);
            // The paid branch always shows "3" here rather than reading a count.
            txtFreeCount.text = "3";
            if (!objTien.activeSelf) {
                objTien.SetActive(true);
            }
            // The bundle is paid in gems: sprite 0 when Gem covers the price, sprite 1 otherwise.
            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[price <= GameManager.Instance.Gem ? 0 : 1];
        }
    }

}
