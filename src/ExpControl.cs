/*
 * Shows a level number and an experience bar whose fill amount runs from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpControl : MonoBehaviour
{
    public Text lvTxt;
    public Image bar;

    public void Change(double lv, float value) {
        lvTxt.text = lv.ToString();
        bar.fillAmount = value;
    }

    public void Change(float value) {
        bar.fillAmount = value;
    }
}
