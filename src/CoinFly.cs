/*
 * Flies a pooled coin from the given position to the coin counter over one second, then hides it,
 * returns it to coinFlyList and plays the counter's "scalenhe" animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinFly : MonoBehaviour
{
    public void Init(Vector3 trs) {
        gameObject.SetActive(true);
        // Taking the coin out of the pool marks it as in flight until the tween completes.
        if (GameManager.Instance.coinFlyList.Contains(this)) {
            GameManager.Instance.coinFlyList.Remove(this);
        }
        transform.position = trs;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.coinAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            gameObject.SetActive(false);
            GameManager.Instance.coinFlyList.Add(this);
            GameManager.Instance.uIControl.coinAnim.Play("scalenhe");
        });
    }
}
