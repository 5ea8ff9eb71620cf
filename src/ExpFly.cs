/*
 * Flies a pooled experience icon from the given position to the experience counter over one
 * second, then hides it, returns it to expFlyList and plays the counter's "scalenhe" animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpFly : MonoBehaviour
{
    public void Init(Vector3 trs) {
        gameObject.SetActive(true);
        // Taking the icon out of the pool marks it as in flight until the tween completes.
        if (GameManager.Instance.expFlyList.Contains(this)) {
            GameManager.Instance.expFlyList.Remove(this);
        }
        transform.position = trs;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.expAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=> {
            gameObject.SetActive(false);
            GameManager.Instance.expFlyList.Add(this);
            GameManager.Instance.uIControl.expAnim.Play("scalenhe");
        });
    }
}
