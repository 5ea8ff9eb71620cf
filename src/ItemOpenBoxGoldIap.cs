/*
 * Requests the in-app product by id with a callback that grants gold box indexBox.
 */
using UnityEngine;

public class ItemOpenBoxGoldIap : MonoBehaviour
{
    public int indexBox;
    public void buyGoldBox(string idIAP)
    {
        IapControl.Instance.BuyProductID(idIAP, () => {
            GameManager.Instance.BuyGoldBoxIAP(indexBox);
        });
    }
}
