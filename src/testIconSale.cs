/*
 * Each time the object is enabled, it shows one of two sale icons with equal odds and stores the
 * chosen icon's name in PlayerPrefs under "icon".
 */
using UnityEngine;

public class testIconSale : MonoBehaviour
{
    public GameObject spr1, spr2;
    private void OnEnable()
    {
        // Random.Range with int arguments returns 0 to 99, so a roll below 50 happens exactly half
        // the time.
        int roll = Random.Range(0, 100);
        if (roll < 50)
        {
            spr1.SetActive(true);
            spr2.SetActive(false);
            PlayerPrefs.SetString("icon", "icon_sale_1");
        }
        else
        {
            spr1.SetActive(false);
            spr2.SetActive(true);
            PlayerPrefs.SetString("icon", "icon_sale_2");
        }
    }
}
