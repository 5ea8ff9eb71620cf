/*
 * Opens a product-choice panel for one ground index and hides the main UI and gameplay objects
 * while it is open. It fills the panel's slots in order with the products whose indexGround
 * matches, and Close restores both objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoseProductControl : MonoBehaviour
{
    public ItemChoseProduct[] itemChoseProducts;

    public void Init(int index) {
        gameObject.SetActive(true);
        GameManager.Instance.uIControl.obj.SetActive(false);
        GameManager.Instance.uIControl.gameplayObj.SetActive(false);
        int slot = 0;
        // Slots are filled in the order of baseProducts, so the first matches take the first
        // slots.
        for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++) {
            if (GameManager.Instance.baseProducts[i].indexGround == index) {
                itemChoseProducts[slot].Init(GameManager.Instance.GetDatazigg(GameManager.Instance.baseProducts[i].idProduct));
                slot++;
                // Stop once every slot is filled, so any further matching products are not shown.
                if (slot >= itemChoseProducts.Length) {
                    break;
                }
            }
        }
        // For example, with five slots and three matches, slots 3 and 4 are initialised with null.
        if (slot < itemChoseProducts.Length) {
            for (int i = slot; i < itemChoseProducts.Length; i++) {
                itemChoseProducts[i].Init((DataZiggProduct)null);
            }
        }
    }

    public void Close() {
        gameObject.SetActive(false);
        GameManager.Instance.uIControl.obj.SetActive(true);
        GameManager.Instance.uIControl.gameplayObj.SetActive(true);

    }
}
